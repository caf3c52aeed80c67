/*
 * Holds one passcode, which starts null unless passed to the constructor.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class GuestLoginMessageReturnType
    {
        public string passcode = null;
        public GuestLoginMessageReturnType() { }
        public GuestLoginMessageReturnType(string passcode) { this.passcode = passcode; }
    }
}
