/*
 * Four object types with explicit values 0 through 3.
 */
namespace ResourceLibrary.Utils
{
    public enum RubiconObjType
    {
        PPK_E = 0,
        PPK_M = 1,
        PPK_T = 2,
        KD2 = 3,
    }
}
