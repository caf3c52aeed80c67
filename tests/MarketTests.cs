/*
 * Drives the market screens by clicking buttons by their text. Covers items bought with credits
 * that the test server grants, purchase history paging back, a logged-out user being sent to log
 * in, and Google billing credits arriving only once a purchase sits in the billing inventory.
 */
using Xunit;
using static Harness;

public class MarketTests
{
	[Fact]
	public void TheMarketSellsItemsForCreditsAndPagesTheHistory()
	{
		SignUp("fay@example.com");
		Click("Return to main menut");
		Click("Market");
		Click("Earn Credits");
		Assert.True(Shows("Coming Soon"));
		Click("Back");
		Click("Purchase Items");
		Assert.True(Shows("No ads and offline") && Shows("300"));
		Click("No ads and offline");
		Assert.True(Shows("No more ads, and play without a connection."));
		Assert.True(Shows("Buy Credits") && !Shows("Purchase"));
		// The credits are granted on the server only after the item page offered Buy Credits, and
		// the market is then left and opened again before anything is bought.
		server.AddCredits("fay@example.com", 600);
		Click("Back");
		Click("Back");
		Click("Back");
		Click("Market");
		Click("Purchase Items");
		foreach (string item in new[] { "No ads and offline", "Bronze supporter", "Silver supporter", "Gold supporter" })
		{
			Click(item);
			Click("Purchase");
			Assert.True(Shows("Owned"));
			Click("Back");
		}
		// The expected date is read from the local clock and the current culture's short date
		// format, seven days after today.
		Assert.True(Shows("Expires " + System.DateTime.Now.AddDays(7).ToShortDateString()));
		Click("Next");
		Click("Word lover");
		Assert.True(Shows("Purchase"));
		Click("Purchase");
		Click("Back");
		Click("Back");
		Click("View Purchase History");
		// The list and the history page together: the history opens on its second page, the first purchase.
		Assert.True(Shows("Rapid Word Sweeper No ads and offline") && Shows("300") && Shows("Previous"));
		Click("Previous");
		Assert.True(Shows("Rapid Word Sweeper Word lover") && Shows("30") && Shows("0") && Shows("Next"));
		Assert.True(GameData.rapidWordSweeperServices.ItemOwned("No ads and offline"));
		// The owned items are cleared again, so later tests, which share this process and run one
		// at a time, start without them.
		GameData.rapidWordSweeperServices.SetOwnedItems(new System.Collections.Generic.List<Assets.Storage.General.OwnedItem>());
	}

	[Fact]
	public void TheMarketAsksToLogInWhenLoggedOut()
	{
		GameData.userLocalServices.passcode = string.Empty;
		Load("MainMenu");
		Click("Market");
		Click("Login to use market");
		Assert.True(Shows("Login") && Shows("Create New Account"));
	}

	[Fact]
	public void GoogleBillingAnswersUnpaidAndOnlyAPurchaseItReportsAddsCredits()
	{
		SignUp("gus@example.com");
		Click("Return to main menut");
		Click("Market");
		Click("Buy Credits");
		Click("USD $0.99");
		Assert.True(Shows("Current Credits: 0"));
		Assert.Empty(Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases);
		// The purchase is put into the inventory by hand; once the game settles, 100 credits
		// appear and the purchase is taken out of the inventory.
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = "100_credits";
		purchase.orderId = "order-1";
		Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases.Add(purchase);
		Player.Settle();
		Assert.True(Shows("Current Credits: 100"));
		Assert.Empty(Singletone<AndroidInAppPurchaseManager>.instance.inventory.purchases);
	}
}
