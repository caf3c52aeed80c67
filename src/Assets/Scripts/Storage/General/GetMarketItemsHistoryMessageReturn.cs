/*
 * Holds a list of past market entries, each with a date, game name, item name, price and balance;
 * the list starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace Assets.Storage.General
{
    class GetMarketItemsHistoryMessageReturnType
    {
        public List<MarketItemHistory> items = new List<MarketItemHistory>();

        public class MarketItemHistory
        {
            public DateTime Date;
            public string GameName = string.Empty;
            public string Name = string.Empty;
            public int Price;
            public int Balance;
        }
    }
}
