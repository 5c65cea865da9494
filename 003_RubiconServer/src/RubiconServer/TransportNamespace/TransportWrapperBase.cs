/*
 * Base for device wrappers. It holds connection state shared with the derived classes and routes
 * commands through one queue, so callers of doBaseCommandAsync may be on any thread while a single
 * runner feeds requests to DoCommandSync in order.
 */
using RubiconServer.Utils;
using RunModule;
using static RunModule.Protocol;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
namespace RubiconServer.TransportNamespace
{
	///<summary>
	/// TransportWrapper
	///</summary>
	internal abstract class TransportWrapperBase<Tres, Treq> : IDisposable
		where Tres : BaseResponse
		where Treq : BaseRequest
	{
		protected EventService EventService { get; } = EventService.GetEventService();

		protected object _connectionParams;

		/// <summary>
		/// Minus one until a channel opens, which resets it to 1.
		/// </summary>
		protected int _eventIndex = -1;
		/// <summary>
		/// Флаг для прерывания потока прослушивания состояния
		/// </summary>
		protected bool _listenAlive;

		protected CancellationTokenSource _transportCTS;

		/// <summary>
		/// Поток прослушивания состояния
		/// </summary>
		protected Thread _listenThread;

		#region Properties

		public abstract ITransport Transport { get; protected set; }
		/// <summary>
		/// Переменная для сохранения статуса соединения
		/// </summary>
		public bool Connected { get; protected set; }

		#region PPK

		/// <summary>
		/// Переменная для сохранения PPKResponse
		/// </summary>
		protected Tres Response { get; set; }

		/// <summary>
		/// Переменная для сохранения PPKRequest
		/// </summary>
		protected Treq Request { get; set; }

		/// <summary>
		/// Переменная для серийника подключенного прибора
		/// </summary>
		protected ushort Serial { get; set; }

		/// <summary>
		/// Переменная состояния, возвращаемого прибором
		/// </summary>
		protected StateWord STATE_WORD { get; set; }
		#endregion

		#endregion
		#region SendCommands

		/// <summary>
		/// Отключение от прибора
		/// </summary>
		internal void Disconnect()
		{
			Connected = false;
			stopListen();
			EventService.RaiseDisconnected(Serial, null);
			// Cancelling the source ends the reconnect loop that Init started.
			_transportCTS?.Cancel();
		}

		/// <summary>
		/// Each request travels with the completion source its caller awaits.
		/// </summary>
		private readonly ConcurrentQueue<Tuple<Treq, TaskCompletionSource<Tres>>> _cmdQueue = new ConcurrentQueue<Tuple<Treq, TaskCompletionSource<Tres>>>();
		protected int _cmdCount;

		protected async Task<Tres> doBaseCommandAsync(RunModule.Protocol.Commands command, params byte[] packet)
		{
			Request = CreateRequest(command, packet);
			var cmdTaskSource = new TaskCompletionSource<Tres>();
			_cmdQueue.Enqueue(Tuple.Create(Request, cmdTaskSource));
			// Only the caller that raises _cmdCount from 0 to 1 starts a runner. With three quick
			// calls the count goes 1, 2, 3, one runner serves all three, and its decrements go 2,
			// 1, 0 before it exits.
			if (Interlocked.Increment(ref _cmdCount) == 1)
				startCmdRunner().ContinueWith(t => 
				{
					Trace.TraceError(t.Exception?.Message);
				}, TaskContinuationOptions.OnlyOnFaulted);
			return await cmdTaskSource.Task;
		}

		private async Task startCmdRunner()
		{
			// Moves the runner off the caller's thread before DoCommandSync blocks.
			await Task.Run(() => { }).ConfigureAwait(false);
			do
			{
				if (_cmdQueue.TryDequeue(out var cmd))
				{
					// Cleared first, so a command that throws or times out completes with null.
					Response = null;
                    try
                    {
						DoCommandSync(cmd.Item1);
					}
                    catch (Exception)
                    {
                    }
					// Exceptions are swallowed above, so every queued caller gets a result.
					cmd.Item2.SetResult(Response);
				}
			} while (Interlocked.Decrement(ref _cmdCount) > 0);
		}

		protected abstract Treq CreateRequest(Commands command, params byte[] packet);
		protected abstract void DoCommandSync(Treq request);

		/// <summary>
		/// Получение данных по соединению
		/// </summary>
		protected void onChannelOpened()
		{
			Connected = true;
			_eventIndex = 1;
		}

		protected void onChannelOpened(object sender, EventArgs e)
		{
			Connected = true;
			_eventIndex = 1;
		}

		/// <summary>
		/// Обработка закрытия связи с прибором
		/// </summary> 
		protected void onChannelClosed(object sender, EventArgs e)
		{
			Connected = false;
			EventService.RaiseDisconnected(Serial, "Ошибка подключения. Связь отсутствует");
		}

		protected void onChannelFailed(object sender, EventArgs e)
		{
			Connected = false;
		}

		/// <summary>
		/// Старт прослушивания
		/// </summary> 
		internal void startListen()
		{
			if (_listenAlive)
				return;

			_listenAlive = true;
			_listenThread = new Thread(listen);
			_listenThread.Start();
		}

		protected abstract void listen();

		/// <summary>
		/// Остановка прослушивания
		/// </summary>
		protected void stopListen()
		{
			if (_listenThread != null)
			{
				// The polling loops check this same flag, so stopping listening also ends their
				// paging.
				_listenAlive = false;
			}
			_listenThread = null;
		}

		public void Dispose()
		{
			if (Connected)
			{
				Connected = false;
				stopListen();
			}
			if (Transport != null)
			{
				if (Transport.IsReady)
				{
                    // Transport is dropped through the derived setter. The loop is cancelled only
                    // while the transport reports ready.
                    _transportCTS.Cancel();
				}
				Transport = null;
			}
		}

		#endregion
	}
}
