/*
 * Holds an email, password and new username. All three start null, and the three-argument
 * constructor assigns them.
 */
using UnityEngine;

namespace Assets.Storage.User
{
    class ChangeUsernameMessageType
    {
        public string email = null;
        public string password = null;
        public string newUsername = null;
        public ChangeUsernameMessageType() { }

        public ChangeUsernameMessageType(string email, string password, string newUsername)
        {
            this.email = email;
            this.password = password;
            this.newUsername = newUsername;
        }
    }
}
