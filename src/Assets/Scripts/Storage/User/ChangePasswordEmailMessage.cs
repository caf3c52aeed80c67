/*
 * Holds a single email, settable through the one-argument constructor.
 */
namespace Assets.Storage.User
{
    class ChangePasswordEmailMessageType
    {
        public string email;
        public ChangePasswordEmailMessageType() { }
        public ChangePasswordEmailMessageType(string email) { this.email = email; }
    }
}
