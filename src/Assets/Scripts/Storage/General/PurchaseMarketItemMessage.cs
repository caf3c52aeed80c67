/*
 * Carries a passcode and the ID of one market item.
 */
namespace Assets.Storage.General
{
    class PurchaseMarketItemMessageType
    {
        public string Passcode = string.Empty;
        public int MarketItemID;
    }
}
