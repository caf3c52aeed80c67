/*
 * Pairs a game name with a DeviceInfo; the parameterless constructor leaves the name empty and
 * DeviceInfo null.
 */
namespace Assets.Storage.General
{
    class DeviceInfoMessageType
    {
        public string GameName = string.Empty;
        public DeviceInfo DeviceInfo = null;

        public DeviceInfoMessageType() { }

        public DeviceInfoMessageType(string GameName, DeviceInfo DeviceInfo)
        {
            this.GameName = GameName;
            this.DeviceInfo = DeviceInfo;
        }
    }
}
