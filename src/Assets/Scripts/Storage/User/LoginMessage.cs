/*
 * Holds an email, a password and a newPasscode flag. The flag defaults to true, and the
 * three-argument constructor sets all fields.
 */
using UnityEngine;
using Assets.Storage.RapidWordSweeper;

namespace Assets.Storage.User
{
    class LoginMessageType
    {
        public string email = null;
        public string password = null;
        public bool newPasscode = true;
        public LoginMessageType() { }
        public LoginMessageType(string email, string password, bool newPasscode)
        {
            this.email = email;
            this.password = password;
            this.newPasscode = newPasscode;
        }
    }
}
