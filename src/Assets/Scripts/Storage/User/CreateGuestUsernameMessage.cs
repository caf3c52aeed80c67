/*
 * An empty type with only a parameterless constructor and no fields.
 */
namespace Assets.Storage.User
{
    class CreateGuestUsernameMessageType
    {
        public CreateGuestUsernameMessageType() { }
    }
}
