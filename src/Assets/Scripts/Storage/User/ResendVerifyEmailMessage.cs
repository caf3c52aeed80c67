/*
 * Holds an email and passcode, both starting null, and both set by the two-argument constructor.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class ResentVerifyEmailMessageType
    {
        public string email = null;
        public string passcode = null;
        public ResentVerifyEmailMessageType() { }

        public ResentVerifyEmailMessageType(string email, string passcode)
        {
            this.email = email;
            this.passcode = passcode;
        }
    }
}
