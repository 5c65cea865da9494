/*
 * Returns an SUSerialResponse directly, not as a Task, for an SURequest.
 */
namespace RunModule
{
    internal interface ISUTransport : ITransport
    {
        SUSerialResponse DoCommandSync(SURequest request, bool extendedTimeout = false);
    }
}
