/*
 * A sender and a background read loop share the receive buffer and the pending reply slot, both
 * guarded by a lock on the buffer. A sender holds the semaphore for its whole exchange, installs a
 * fresh completion source, writes the frame, then races the reply against a timeout. Dispose
 * cancels the linked token, which ends both the waits and the loop.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RunModule
{
    /// <summary>
    /// Panel link over a serial port ("COM" + PortNumber, BaudRate). The line carries one request
    /// at a time: each request clears the receive buffer, and the bytes that follow are parsed
    /// until they hold its reply. WorkTask is the receive loop.
    /// </summary>
    internal sealed class PPKSerialTransport : IPPKTransport
    {
        // Chosen reply waits (ms), within the 11 s TransportWrapper.DoCommandSync waits.
        private const int TIMEOUT = 5000;
        private const int EXTENDED_TIMEOUT = 10000;

        private readonly SerialPort _port;
        private readonly CancellationTokenSource _cts;
        private readonly SemaphoreSlim _oneAtATime = new SemaphoreSlim(1, 1);
        private readonly List<byte> _received = new List<byte>();
        /// <summary>
        /// Set by DoCommandSync and cleared by the read loop when it delivers; while it is null,
        /// incoming bytes pile up unparsed until the next request clears them.
        /// </summary>
        private TaskCompletionSource<PPKResponse> _reply;

        public Task WorkTask { get; }
        public bool IsReady => !IsDisposed && _port.IsOpen;
        public bool IsDisposed { get; private set; }

        public event EventHandler<EventArgs> OnChannelOpened;
        public event EventHandler<EventArgs> OnChannelFailed;
        public event EventHandler<EventArgs> OnChannelClosed;

        private PPKSerialTransport(SerialPort port, CancellationToken token)
        {
            _port = port;
            // Linked, so both the caller's token and Dispose stop the loop and any pending wait.
            _cts = CancellationTokenSource.CreateLinkedTokenSource(token);
            WorkTask = Task.Run(receive);
        }

        /// <summary>
        /// Opens the port; a missing or busy port throws.
        /// </summary>
        internal static Task<PPKSerialTransport> Connect(RsParams connectionParams, CancellationToken token)
        {
            var port = new SerialPort("COM" + connectionParams.PortNumber, connectionParams.BaudRate);
            port.Open();
            return Task.FromResult(new PPKSerialTransport(port, token));
        }

        public async Task<PPKResponse> DoCommandSync(PPKRequest request, bool extendedTimeout = false)
        {
            if (!IsReady)
                return null;
            // Held until the reply or the timeout, so a second caller cannot clear the buffer
            // under a pending request; a cancelled token throws instead of returning null.
            await _oneAtATime.WaitAsync(_cts.Token);
            try
            {
                var reply = new TaskCompletionSource<PPKResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Clearing and installing under one lock keeps the loop from matching leftover
                // bytes to the new request.
                lock (_received)
                {
                    _received.Clear();
                    _reply = reply;
                }
                var bytes = request.GetBytes(true).ToArray();
                await _port.BaseStream.WriteAsync(bytes, 0, bytes.Length, _cts.Token);
                // With extendedTimeout the wait is 10000 ms; if the delay wins or is cancelled,
                // null is returned.
                var done = await Task.WhenAny(reply.Task, Task.Delay(extendedTimeout ? EXTENDED_TIMEOUT : TIMEOUT, _cts.Token));
                return done == reply.Task ? reply.Task.Result : null;
            }
            finally
            {
                _oneAtATime.Release();
            }
        }

        private async Task receive()
        {
            var buffer = new byte[1024];
            try
            {
                while (!_cts.IsCancellationRequested)
                {
                    var count = await _port.BaseStream.ReadAsync(buffer, 0, buffer.Length, _cts.Token);
                    lock (_received)
                    {
                        _received.AddRange(buffer.Take(count));
                        // The whole accumulated buffer is reparsed after each read, since a reply
                        // may arrive split over several reads.
                        if (_reply != null && PPKSerialResponse.TryParse(_received, out var response))
                        {
                            _received.Clear();
                            _reply.TrySetResult(response);
                            _reply = null;
                        }
                    }
                }
            }
            catch (Exception) when (IsDisposed || _cts.IsCancellationRequested)
            {
                return;
            }
            catch (Exception)
            {
                // Any other failure raises OnChannelClosed and faults WorkTask with the same
                // exception.
                OnChannelClosed?.Invoke(this, EventArgs.Empty);
                throw;
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            // Set before cancelling so the loop's exception filter exits quietly without raising
            // OnChannelClosed.
            IsDisposed = true;
            _cts.Cancel();
            _port.Dispose();
        }
    }
}
