/*
 * Carries only a passcode, which is empty until it is set.
 */
namespace Assets.Storage.General
{
    class GetMarketItemsHistoryMessageType
    {
        public string Passcode = string.Empty;
    }
}
