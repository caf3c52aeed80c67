/*
 * Names three game versions; Demo is the default value, 0.
 */
namespace Assets.Storage.General
{
    public enum GameVersion
    {
        Demo,
        Guest,
        User
    }
}
