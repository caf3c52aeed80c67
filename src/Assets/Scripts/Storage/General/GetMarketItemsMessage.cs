/*
 * Carries a game name and a passcode, both empty by default.
 */
namespace Assets.Storage.General
{
    class GetMarketItemsMessageType
    {
        public string GameName = string.Empty;
        public string Passcode = string.Empty;
    }
}
