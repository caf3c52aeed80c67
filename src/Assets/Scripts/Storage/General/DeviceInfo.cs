/*
 * Captures the operating system, device model and screen size when an instance is created, through
 * field initializers.
 */
using UnityEngine;

namespace Assets.Storage.General
{
    // What the game is running on.
    public class DeviceInfo
    {
        public string OperatingSystem = SystemInfo.operatingSystem;
        public string DeviceModel = SystemInfo.deviceModel;
        public int ScreenWidth = Screen.width;
        public int ScreenHeight = Screen.height;
    }
}
