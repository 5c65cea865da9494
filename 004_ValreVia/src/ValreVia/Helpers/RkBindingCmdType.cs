/*
 * Lists the Read, Delete and Erase command kinds as distinct enum values.
 */
namespace ValreVia.Helpers
{
    public enum RkBindingCmdType
    {
        Read,
        Delete,
        Erase
    }
}
