/*
 * Carries an email, password and username, all null until set.
 */
namespace Assets.Storage.User
{
    class CreateUserMessageType
    {
        public string email = null;
        public string password = null;
        public string username = null;
    }
}
