/*
 * Holds an email, passcode, gameVersion and includeStats flag. The strings start null and the flag
 * false, and the four-argument constructor assigns all four fields.
 */
using UnityEngine;
using Assets.Storage.General;

namespace Assets.Storage.RapidWordSweeper
{
    class CheckPasscodeMessageType
    {
        public string email = null;
        public string passcode = null;
        public GameVersion gameVersion;
        public bool includeStats = false;

        public CheckPasscodeMessageType() { }
        
        public CheckPasscodeMessageType(string email, string passcode, GameVersion gameVersion, bool includeStats)
        {
            this.email = email;
            this.passcode = passcode;
            this.gameVersion = gameVersion;
            this.includeStats = includeStats;
        }
    }
}
