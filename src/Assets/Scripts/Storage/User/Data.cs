/*
 * Holds user preferences: both flags true, every string empty, and both volumes at 1.0.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    public class Data
    {
        public bool autoReportErrors = true;
        public bool allowMultiDeviceLogin = true;
        public string guestName = string.Empty;
        public string email = string.Empty;
        public string passcode = string.Empty;
        public double audioVolume = 1.0f;
        public double musicVolume = 1.0f;
        public Data()
        {
        }
    }
}
