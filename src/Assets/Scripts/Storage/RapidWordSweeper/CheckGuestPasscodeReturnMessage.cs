/*
 * An empty type with no fields, only a parameterless constructor.
 */
namespace Assets.Storage.RapidWordSweeper
{
    class CheckGuestPasscodeReturnMessageType
    {
        public CheckGuestPasscodeReturnMessageType() { }
    }
}
