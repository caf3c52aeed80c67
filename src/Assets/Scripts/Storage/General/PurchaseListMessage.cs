/*
 * Carries a passcode and a list of purchases, each a set of strings (order ID, package, SKU,
 * state, token, signature, developer payload); the list starts empty.
 */
using System.Collections.Generic;

namespace Assets.Storage.General
{
    class PurchaseListMessageType
    {
        public string Passcode = string.Empty;
        public List<Purchase> Purchases = new List<Purchase>();

        public class Purchase
        {
            public string DeveloperPayload;
            public string OrderID;
            public string PackageName;
            public string Signature;
            public string SKU;
            public string State;
            public string Token;
        }
    }
}
