/*
 * Holds an admin flag and a passcode. The one-argument constructor sets only admin.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class LoginMessageReturnType
    {
        public bool admin = false;
        public string passcode = null;
        public LoginMessageReturnType() { }
        public LoginMessageReturnType(bool admin) { this.admin = admin; }
    }
}
