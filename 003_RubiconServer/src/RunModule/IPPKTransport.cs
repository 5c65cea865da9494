/*
 * Contract for a disposable PPK link. Callers await a PPKResponse for each PPKRequest, and
 * subscribe to events for the channel opening, failing and closing.
 */
using System;
using System.Threading.Tasks;

namespace RunModule
{
    internal interface IPPKTransport : ITransport, IDisposable
    {
        Task<PPKResponse> DoCommandSync(PPKRequest request, bool extendedTimeout = false);
        event EventHandler<EventArgs> OnChannelOpened;
        event EventHandler<EventArgs> OnChannelFailed;
        event EventHandler<EventArgs> OnChannelClosed;
    }
}
