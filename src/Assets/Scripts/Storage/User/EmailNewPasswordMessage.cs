/*
 * Holds an email and password, both starting null, and both set by the two-argument constructor.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class EmailNewPasswordMessageType
    {
        public string email = null;
        public string password = null;
        public EmailNewPasswordMessageType() { }
        public EmailNewPasswordMessageType(string email, string password)
        {
            this.email = email;
            this.password = password;
        }
    }
}
