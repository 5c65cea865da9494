/*
 * Implementers build an SNID for a given ushort element number.
 */
namespace RunModule
{
    internal interface ITCOLinkedObject
    {
        SNID CreateLinkedSNID(ushort element);
    }
}
