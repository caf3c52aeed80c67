/*
 * Holds a username, passcode, gameVersion and includeStats flag. The strings start null and the
 * flag false. gameVersion has no initializer, and the four-argument constructor sets every field.
 */
using UnityEngine;
using Assets.Storage.General;

namespace Assets.Storage.RapidWordSweeper
{
    class CheckGuestPasscodeMessageType
    {
        public string username = null;
        public string passcode = null;
        public GameVersion gameVersion;
        public bool includeStats = false;
        public CheckGuestPasscodeMessageType() { }

        public CheckGuestPasscodeMessageType(string username, string passcode, GameVersion gameVersion, bool includeStats)
        {
            this.username = username;
            this.passcode = passcode;
            this.gameVersion = gameVersion;
            this.includeStats = includeStats;
        }
    }
}
