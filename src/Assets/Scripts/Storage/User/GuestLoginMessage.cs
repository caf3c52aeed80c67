/*
 * Holds a username and password, both starting null unless passed to the constructor.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class GuestLoginMessageType
    {
        public string username = null;
        public string password = null;
        public GuestLoginMessageType() { }
        public GuestLoginMessageType(string username, string password)
        {
            this.username = username;
            this.password = password;
        }
    }
}
