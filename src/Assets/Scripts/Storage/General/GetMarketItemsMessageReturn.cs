/*
 * Holds a credit count and a list of market items, each with an ID, short and full descriptions, a
 * price, whether it is owned, and whether and when it expires.
 */
using System;
using System.Collections.Generic;

namespace Assets.Storage.General
{
    class GetMarketItemsMessageReturnType
    {
        public int CurrentCredits = 0;
        public List<MarketItem> items = new List<MarketItem>();

        public class MarketItem
        {
            public int ID;
            public string MiniDescription = string.Empty;
            public string FullDescription = string.Empty;
            public int Price;
            public bool Owned;
            public bool Expires;
            public DateTime ExpireDate;
        }
    }
}
