/*
 * Holds an email, change code and new password. All three start null, and the three-argument
 * constructor sets all of them.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class ChangePasswordMessageType
    {
        public string email = null;
        public string changeCode = null;
        public string newPassword = null;
        public ChangePasswordMessageType() { }
        public ChangePasswordMessageType(string email, string changeCode, string newPassword)
        {
            this.email = email;
            this.changeCode = changeCode;
            this.newPassword = newPassword;
        }
    }
}
