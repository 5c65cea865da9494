/*
 * Switch for global sections: HIDE is 0 and SHOW is 1.
 */
namespace RubiconServer.Enums
{
    public enum GLOBALSECTIONS
    {
        HIDE = 0,
        SHOW = 1,
    }
}
