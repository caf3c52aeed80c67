// Stand-in for the game's web server, service "general": bug reports and device info (kept and
// printed), the market's items, purchases with credits and their history, and Google purchases
// that add the credits an "N_credits" product names.
using System;
using System.Collections.Generic;
using Assets.Storage.General;

public partial class GameServer
{
	class Item
	{
		public int ID;
		public string Name;
		public string FullDescription;
		public int Price;
		public int Days;

		public Item(int ID, string Name, string FullDescription, int Price, int Days)
		{
			this.ID = ID;
			this.Name = Name;
			this.FullDescription = FullDescription;
			this.Price = Price;
			this.Days = Days;
		}
	}

	readonly List<Item> items = new List<Item>
	{
		new Item(1, "No ads and offline", "No more ads, and play without a connection.", 300, 0),
		new Item(2, "Bronze supporter", "A bronze badge for a week.", 20, 7),
		new Item(3, "Silver supporter", "A silver badge for a month.", 50, 30),
		new Item(4, "Gold supporter", "A gold badge for a year.", 200, 365),
		new Item(5, "Word lover", "A badge for word lovers, for good.", 30, 0)
	};
	public readonly List<BugReport> bugReports = new List<BugReport>();
	public readonly List<DeviceInfo> devices = new List<DeviceInfo>();
	readonly HashSet<string> orders = new HashSet<string>();

	void AddGeneralHandlers()
	{
		On<BugReport>("general", "reportbug", m =>
		{
			bugReports.Add(m);
			Console.WriteLine("Bug report from " + m.GameName + " (" + m.Context + "): " + m.Message);
			foreach (BugReport.DebugInfo error in m.errors)
				Console.WriteLine("  " + error.LogType + ": " + error.Condition);
			return true;
		});
		On<DeviceInfoMessageType>("general", "deviceinfo", m =>
		{
			devices.Add(m.DeviceInfo);
			Console.WriteLine("Device: " + m.GameName + " on " + m.DeviceInfo.DeviceModel + ", " + m.DeviceInfo.OperatingSystem + ", " + m.DeviceInfo.ScreenWidth + "x" + m.DeviceInfo.ScreenHeight);
			return true;
		});
		On<GetMarketItemsMessageType>("general", "getmarketitems", m =>
		{
			Account account = Optional(m.Passcode);
			GetMarketItemsMessageReturnType reply = new GetMarketItemsMessageReturnType();
			reply.CurrentCredits = account == null ? 0 : account.credits;
			foreach (Item item in items)
			{
				GetMarketItemsMessageReturnType.MarketItem marketItem = new GetMarketItemsMessageReturnType.MarketItem();
				marketItem.ID = item.ID;
				marketItem.MiniDescription = item.Name;
				marketItem.FullDescription = item.FullDescription;
				marketItem.Price = item.Price;
				OwnedItem owned = account == null ? null : account.owned.FindLast(o => o.Name == item.Name && (!o.Expires || o.ExpireDate > DateTime.Now));
				marketItem.Owned = owned != null;
				marketItem.Expires = owned != null && owned.Expires;
				marketItem.ExpireDate = owned == null ? DateTime.MinValue : owned.ExpireDate;
				reply.items.Add(marketItem);
			}
			return reply;
		});
		On<PurchaseMarketItemMessageType>("general", "purchasemarketitem", m =>
		{
			Account account = ByPasscode(m.Passcode);
			Item item = items.Find(i => i.ID == m.MarketItemID);
			if (item == null)
				throw new Refused("No such item.");
			if (account.credits < item.Price)
				throw new Refused("Not enough credits.");
			account.credits -= item.Price;
			OwnedItem owned = new OwnedItem();
			owned.Name = item.Name;
			owned.Expires = item.Days > 0;
			owned.ExpireDate = DateTime.Now.AddDays(item.Days);
			account.owned.Add(owned);
			GetMarketItemsHistoryMessageReturnType.MarketItemHistory history = new GetMarketItemsHistoryMessageReturnType.MarketItemHistory();
			history.Date = DateTime.Now;
			history.GameName = "Rapid Word Sweeper";
			history.Name = item.Name;
			history.Price = item.Price;
			history.Balance = account.credits;
			account.history.Insert(0, history);
			return account.credits;
		});
		On<GetMarketItemsHistoryMessageType>("general", "getmarketitemshistory", m =>
		{
			GetMarketItemsHistoryMessageReturnType reply = new GetMarketItemsHistoryMessageReturnType();
			reply.items = ByPasscode(m.Passcode).history;
			return reply;
		});
		On<PurchaseListMessageType>("general", "purchaselist", m =>
		{
			Account account = ByPasscode(m.Passcode);
			foreach (PurchaseListMessageType.Purchase purchase in m.Purchases)
			{
				int credits;
				if (purchase.SKU != null && purchase.SKU.EndsWith("_credits") && int.TryParse(purchase.SKU.Split('_')[0], out credits) && orders.Add(purchase.OrderID ?? string.Empty))
					account.credits += credits;
			}
			return account.credits;
		});
	}
}
