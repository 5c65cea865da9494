using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace RunModule
{
    /// <summary>
    /// Panel link over TCP to HostName:HostPort. Each request goes out as a network frame with its
    /// own transaction number, and a reply is handed to the request with the same number. WorkTask
    /// is the receive loop: it ends when the link is disposed and faults when the panel drops it.
    /// </summary>
    internal sealed class PPKNetworkTransport : IPPKTransport
    {
        // Chosen reply waits (ms), within the 11 s TransportWrapper.DoCommandSync waits.
        private const int TIMEOUT = 5000;
        private const int EXTENDED_TIMEOUT = 10000;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly CancellationTokenSource _cts;
        private readonly SemaphoreSlim _sending = new SemaphoreSlim(1, 1);
        private readonly ConcurrentDictionary<ushort, TaskCompletionSource<PPKResponse>> _waiting = new ConcurrentDictionary<ushort, TaskCompletionSource<PPKResponse>>();
        /// <summary>
        /// Bytes received and not yet taken as a reply; touched only by the receive loop.
        /// </summary>
        private readonly List<byte> _received = new List<byte>();
        private int _transactionNumber;

        public Task WorkTask { get; }
        public bool IsReady => !IsDisposed && _client.Connected;
        public bool IsDisposed { get; private set; }

        public event EventHandler<EventArgs> OnChannelOpened;
        public event EventHandler<EventArgs> OnChannelFailed;
        public event EventHandler<EventArgs> OnChannelClosed;

        private PPKNetworkTransport(TcpClient client, CancellationToken token)
        {
            _client = client;
            _stream = client.GetStream();
            _cts = CancellationTokenSource.CreateLinkedTokenSource(token);
            WorkTask = Task.Run(receive);
        }

        /// <summary>
        /// Opens the TCP connection; a refused or cancelled connection throws.
        /// </summary>
        internal static async Task<PPKNetworkTransport> Connect(EthernetParams connectionParams, CancellationToken token)
        {
            var client = new TcpClient();
            try
            {
                await client.ConnectAsync(connectionParams.HostName, connectionParams.HostPort, token);
            }
            catch
            {
                client.Dispose();
                throw;
            }
            return new PPKNetworkTransport(client, token);
        }

        /// <summary>
        /// Sends the request and waits for its reply; null when the link is down or the reply does
        /// not come in time.
        /// </summary>
        public async Task<PPKResponse> DoCommandSync(PPKRequest request, bool extendedTimeout = false)
        {
            if (!IsReady)
                return null;
            var number = (ushort)Interlocked.Increment(ref _transactionNumber);
            var reply = new TaskCompletionSource<PPKResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            _waiting[number] = reply;
            try
            {
                var bytes = request.GetBytes(number).ToArray();
                await _sending.WaitAsync(_cts.Token);
                try
                {
                    await _stream.WriteAsync(bytes, 0, bytes.Length, _cts.Token);
                }
                finally
                {
                    _sending.Release();
                }
                var done = await Task.WhenAny(reply.Task, Task.Delay(extendedTimeout ? EXTENDED_TIMEOUT : TIMEOUT, _cts.Token));
                return done == reply.Task ? reply.Task.Result : null;
            }
            finally
            {
                _waiting.TryRemove(number, out _);
            }
        }

        private async Task receive()
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = await _stream.ReadAsync(buffer, 0, buffer.Length, _cts.Token)) > 0)
                {
                    _received.AddRange(buffer.Take(count));
                    takeReplies();
                }
            }
            catch (Exception) when (IsDisposed || _cts.IsCancellationRequested)
            {
                return;
            }
            catch (IOException)
            {
            }
            // The panel closed the connection or it broke.
            OnChannelClosed?.Invoke(this, EventArgs.Empty);
            throw new FatalTransportException();
        }

        /// <summary>
        /// TryParse does not say how many bytes a frame took, and a network reply ends with its
        /// closing byte (0xFF or 0x55): so a reply is looked for in each run of received bytes that
        /// ends on such a byte, and the bytes up to there are dropped once one is found.
        /// </summary>
        private void takeReplies()
        {
            for (var end = 0; end < _received.Count; end++)
            {
                if (_received[end] != 0xFF && _received[end] != 0x55)
                    continue;
                if (!PPKNetworkResponse.TryParse(_received.GetRange(0, end + 1), out var response))
                    continue;
                _received.RemoveRange(0, end + 1);
                end = -1;
                if (_waiting.TryGetValue(response.TransactionNumber, out var reply))
                    reply.TrySetResult(response);
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            _cts.Cancel();
            _client.Dispose();
        }
    }
}
