/*
 * Checks the main menu and the screens it leads to. Covers what a first start sets up, menu
 * options that survive a restart through the PlayerPrefs file, how the high score views filter the
 * server's records, the P key screenshot, and owning the no-ads item stopping interstitials. Tests
 * reset shared GameData, since all tests run in one process.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Storage.General;
using UnityEngine;
using Xunit;
using static Assets.Storage.RapidWordSweeper.Data;
using static Harness;

public class MenuTests
{
	[Fact]
	public void StartOpensTheMainMenuWithAGuestLoggedInAndAds()
	{
		// Clearing the passcode, guest name and owned items makes this load behave like a first
		// start, so a new guest is made.
		GameData.userLocalServices.passcode = string.Empty;
		GameData.userLocalServices.guestName = string.Empty;
		Common.currentGuestPasscode = string.Empty;
		GameData.rapidWordSweeperServices.SetOwnedItems(new List<OwnedItem>());
		Load("MainMenu");
		Assert.True(Shows("Play"));
		Assert.StartsWith("Guest", GameData.userLocalServices.guestName);
		Assert.NotEqual(string.Empty, Common.currentGuestPasscode);
		Assert.Equal(GameVersion.Guest, BuildInfo.currentVersion);
		// The server is shared by every test, so a device registered by an earlier test also
		// satisfies this check.
		Assert.NotEmpty(server.devices);
		Assert.True(Singletone<AndroidAdMobController>.instance.IsInited);
	}

	[Fact]
	public void MainMenuOptionsAreStillSetAfterARestart()
	{
		GameData.rapidWordSweeperServices.cheatMode = CheatMode.None;
		GameData.rapidWordSweeperServices.hotTile = false;
		Load("MainMenu");
		// Each click moves the cheat mode on by one, from None to Complete and then to Mostly,
		// which is what the restart must read back.
		Click("Cheat Mode: None");
		Click("Cheat Mode: Complete");
		Player.Slide("Board Size", 6);
		Player.Slide("Game Time", 0);
		Click("Hot Tile: Off");
		Assert.True(Shows("Dictionary: english common"));
		// ReadBack builds the settings from a copy of the PlayerPrefs file, so this checks what
		// was saved rather than the fields in memory.
		Assets.Storage.RapidWordSweeper.LocalServices restarted = ReadBack(() => new Assets.Storage.RapidWordSweeper.LocalServices());
		Assert.Equal(new object[] { CheatMode.Mostly, 6, 0, true }, new object[] { restarted.cheatMode, restarted.size, restarted.time, restarted.hotTile });
	}

	[Fact]
	public void HighScoresListTheServersRecordsForTheCurrentOptions()
	{
		GameData.userLocalServices.passcode = string.Empty;
		Play(CheatMode.None, false, 45);
		SetBoard("qqqq/qqqq/qqqq/dogq");
		Player.Drag(new[] { At(0, 0), At(1, 0), At(2, 0) });
		Click("GUI_Button_Quit");
		Click("Exit Game");
		Click("Play Again");
		SetBoard("qqqq/qqqq/qqqq/adqq");
		Player.Drag(new[] { At(0, 0), At(1, 0) });
		Click("GUI_Button_Quit");
		Click("Exit Game");
		Click("Main Menu");
		Click("High Scores");
		Assert.True(Shows(GameData.userLocalServices.guestName));
		// dog scores 3 squared, 9, and ad 2 squared, 4. The first view lists only 9, and Average
		// gives (9 + 4) / 2 = 6.5.
		Assert.True(Shows("9") && !Shows("4"));
		Click("All");
		Assert.True(Shows("9") && Shows("4"));
		Click("Average");
		Assert.True(Shows("6.5") && !Shows("9"));
		Click("Personal");
		Assert.True(Shows("9") && Shows("4"));
	}

	[Fact]
	public void KeyPSavesAScreenshot()
	{
		Load("MainMenu");
		Player.Key(KeyCode.P);
		// The harness made this folder Application.dataPath, and the screenshot stub writes an
		// empty file there.
		Assert.NotEmpty(Directory.GetFiles(folder, "screen_*.jpg"));
	}

	[Fact]
	public void OwningNoAdsAndOfflineStopsTheAds()
	{
		AndroidAdMobController ads = Singletone<AndroidAdMobController>.instance;
		GameData.rapidWordSweeperServices.SetOwnedItems(new List<OwnedItem>());
		int shown = ads.interstitialsShown;
		Load("ReportScore");
		Assert.Equal(shown + 1, ads.interstitialsShown);
		Assert.True(Object.FindObjectOfType<GameSpecific>().InterstisialsClosed);
		OwnedItem noAds = new OwnedItem();
		noAds.Name = "No ads and offline";
		GameData.rapidWordSweeperServices.SetOwnedItems(new List<OwnedItem> { noAds });
		Load("ReportScore");
		Assert.Equal(shown + 1, ads.interstitialsShown);
		GameData.rapidWordSweeperServices.SetOwnedItems(new List<OwnedItem>());
	}
}
