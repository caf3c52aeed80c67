/*
 * Holds one username, which starts null unless passed to the constructor.
 */
namespace Assets.Storage.User
{
class CreateGuestUsernameMessageReturnType
{
    public string username = null;
    public CreateGuestUsernameMessageReturnType() { }
    public CreateGuestUsernameMessageReturnType(string username) { this.username = username; }
}}
