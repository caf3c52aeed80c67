/*
 * Checks three storage behaviours: a word list saved to disk and reloaded, first without its words
 * and then with them; account settings read back into a new instance; and owned items that count
 * only until their expiry date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Storage.General;
using Xunit;

public class StorageTests
{
	[Fact]
	public void DictionaryIsSavedThenLoadedFastWithoutWordsAndWholeWithThem()
	{
		string before = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(Harness.folder);
		try
		{
			LanguageList list = new LanguageList("test", "tiny");
			list.AddWord("zoo");
			list.AddWord("ad");
			list.Save();
			// The file is named from the two constructor arguments, and LoadFast fills only
			// summary fields, so the words stay empty until LoadWords.
			LanguageList fast = LanguageList.LoadFast(File.ReadAllText("test-tiny.json"));
			Assert.Empty(fast.words);
			Assert.Equal("tiny", fast.dictionaryName);
			// "zoo" gives three letters and "ad" two.
			Assert.Equal(5, fast.totalLetters);
			// The words come back sorted, although "zoo" was added first.
			Assert.Equal(new[] { "ad", "zoo" }, fast.LoadWords().words);
			// a, d, o, o, z: each letter as often as the words hold it.
			Assert.Equal("adooz", new string(new[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f }.Select(fast.GetRandomCharacter).ToArray()));
		}
		finally
		{
			// The working directory is shared by the whole process, so it is put back even when an
			// assertion fails.
			Directory.SetCurrentDirectory(before);
		}
	}

	[Fact]
	public void AccountIsReadBackFromThePlayerPrefsFile()
	{
		Assets.Storage.User.LocalServices account = new Assets.Storage.User.LocalServices();
		account.email = "kept@example.com";
		account.passcode = "p1";
		account.guestName = "Guest1";
		account.allowMultiDeviceLogin = false;
		account.audioVolume = 0.25;
		account.musicVolume = 0.5;
		Assets.Storage.User.LocalServices restarted = Harness.ReadBack(() => new Assets.Storage.User.LocalServices());
		Assert.Equal(new object[] { "kept@example.com", "p1", "Guest1", false, 0.25, 0.5 },
			new object[] { restarted.email, restarted.passcode, restarted.guestName, restarted.allowMultiDeviceLogin, restarted.audioVolume, restarted.musicVolume });
	}

	[Fact]
	public void AnOwnedItemCountsUntilItsExpiryDate()
	{
		Assets.Storage.RapidWordSweeper.LocalServices options = new Assets.Storage.RapidWordSweeper.LocalServices();
		// "Forever" has a past date but does not expire, so the date must be ignored when Expires
		// is false.
		options.SetOwnedItems(new List<OwnedItem> { Item("Expired", true, -1), Item("Live", true, 1), Item("Forever", false, -1) });
		Assert.False(options.ItemOwned("Expired"));
		Assert.True(options.ItemOwned("Live"));
		Assert.True(options.ItemOwned("Forever"));
		Assert.False(options.ItemOwned("Never bought"));
	}

	static OwnedItem Item(string name, bool expires, int days)
	{
		OwnedItem item = new OwnedItem();
		item.Name = name;
		item.Expires = expires;
		// A whole day's offset keeps each date clearly in the past or the future while the test
		// runs.
		item.ExpireDate = DateTime.Now.AddDays(days);
		return item;
	}
}
