/*
 * Members every transport exposes: its running task, plus ready and disposed flags.
 */
using System.Threading.Tasks;

namespace RunModule
{
    internal interface ITransport
    {
        Task WorkTask { get; }
        bool IsReady { get; }
        bool IsDisposed { get; }
    }
}
