/*
 * Holds an email, passcode and verify code. All three start null, and the three-argument
 * constructor assigns every field.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class VerifyMessageType
    {
        public string email = null;
        public string passcode = null;
        public string verifyCode = null;
        public VerifyMessageType() { }

        public VerifyMessageType(string email, string passcode, string verifyCode)
        {
            this.email = email;
            this.passcode = passcode;
            this.verifyCode = verifyCode;
        }
    }
}
