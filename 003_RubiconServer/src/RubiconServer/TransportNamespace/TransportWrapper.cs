/*
 * Keeps a connection to a device over RS485 or Ethernet and polls it. Init cancels the earlier
 * loop and chains a new reconnect loop onto _pollTask, so a new loop starts only after the
 * previous one has ended. Each pass runs work, which connects, subscribes to channel events and
 * runs poll until polling or the transport's WorkTask ends. poll handshakes, then reads the state
 * word and, by its flags, pages through serials, statuses and events. Commands other than the
 * handshake pass through the base class queue into DoCommandSync.
 */
using RubiconServer.Configurations;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using RubiconServer.Utils;
using RunModule;
using static RunModule.Protocol;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SNID = RubiconServer.SNIDs.SNID;

namespace RubiconServer.TransportNamespace
{
	/// <summary>
	/// Обертка для транспорта
	/// </summary>
	internal class TransportWrapper : TransportWrapperBase<PPKResponse, PPKRequest>
	{
		/// <summary>
		/// Starts as an already finished task, so the first Init's loop runs at once. Each later
		/// Init chains after the previous loop, however that loop ended.
		/// </summary>
		private Task _pollTask = Task.Run(() => {});

		/// <summary>
		/// Транспорт
		/// </summary>
		private IPPKTransport _rbcTransport;

		/// <summary>
		/// Конфигурация
		/// </summary>
		private PPKSettings _ppkCfg;

		/// <summary>
		/// свойство INetworkTransport
		/// </summary>
		public override ITransport Transport
		{
			get { return _rbcTransport; }
			protected set { _rbcTransport = value as IPPKTransport; }
		}

		internal ConnectionType ConnectionType => _ppkCfg.ConnectionType;

        /// <summary>
		///  Инициализация параметров
		/// </summary>
		/// <param name="ppkCfg"></param>
		/// <param name="connectionParams"></param>
		public void Init(PPKSettings ppkCfg, object connectionParams)
		{
            // The previous source is cancelled so a loop already running ends, then it is
            // disposed.
            _transportCTS?.Cancel();
            _transportCTS?.Dispose();
            _transportCTS = new CancellationTokenSource();
			var token = _transportCTS.Token;
            // Set before the loop is queued: the loop starts on another thread and reads them.
            _ppkCfg = ppkCfg;
            Serial = (ushort)_ppkCfg.SerialNumber;
            // ContinueWith with an async lambda yields a task of a task. Unwrap makes _pollTask
            // finish only when the whole loop has ended, and that is what the next Init waits on.
            _pollTask = _pollTask.ContinueWith(async t =>
            {
				var localCTS = _transportCTS;
				string lastFatalErrorMessage = String.Empty;
				// Each pass reconnects from scratch. The loop ends only when this source is
				// cancelled, by a later Init, Disconnect or Dispose.
				while (!token.IsCancellationRequested)
				{
					try
					{
						await work(localCTS.Token, connectionParams);
					}
                    catch (Exception e)
					{
						// A fault from the transport's WorkTask arrives as an AggregateException,
						// so the inner message is used.
						string message = e is AggregateException ? e.InnerException.Message : e.Message;
						if (lastFatalErrorMessage != message)
						{
							lastFatalErrorMessage = message;
						}
					}
					// The one-second delay sits outside the try, so a cancelled token makes it
					// throw and ends the loop as cancelled instead of being caught.
					await Task.Delay(1000, localCTS.Token);
				}
			}).Unwrap();
                // Runs on Init's calling thread as soon as the loop is queued. The current
                // transport loses this wrapper's handlers and is disposed, so the old connection
                // stops raising events here.
                if (_rbcTransport != null)
                {
                    _rbcTransport.OnChannelOpened -= onChannelOpened;
                    _rbcTransport.OnChannelClosed -= onChannelClosed;
                    _rbcTransport.OnChannelFailed -= onChannelFailed;

                    if (!_rbcTransport.IsDisposed)
                        _rbcTransport.Dispose();
                    _rbcTransport = null;
                }
        }

		/// <summary>
		/// One connection attempt. It opens a transport of the configured type and keeps it in
		/// _rbcTransport, where queued commands find it. It returns when polling or the transport
		/// stops, and any exception goes back to the loop in Init.
		/// </summary>
		private async Task work(CancellationToken token, object connectionParams)
		{
			// The transport of a failed attempt is not left open when the next one starts.
			_rbcTransport?.Dispose();
			switch (ConnectionType)
			{
				case ConnectionType.RS485:
					// The parameters are cast with as, so parameters of the other type reach
					// Connect as null.
					_rbcTransport = await PPKSerialTransport.Connect(connectionParams as RsParams, token);
					break;
				case ConnectionType.Ethernet:
					_rbcTransport = await PPKNetworkTransport.Connect(connectionParams as EthernetParams, token);
					break;
				default:
					// Thrown on every pass for an unknown type, so the Init loop retries it each
					// second until cancelled.
					throw new ArgumentException("Некорректный тип интерфейса связи");
			}

			// Kept apart from the field, which Init may replace or clear in the meantime, so the
			// finally block disposes the transport this call opened.
			var connectedTransport = _rbcTransport;
			try
			{
				if (_rbcTransport.IsReady)
				{
					var versionResponce = await GetVersion();
					var timeResponce = await GetSystemTime(new byte[] { 5, 1 }); // Specific attributes for clock
					// A query that gets no reply or a refusal announces nothing; polling still goes on
					// to the handshake, which asks for both again.
					if (versionResponce?.ReturnCode == ReturnCodes.OK && timeResponce?.ReturnCode == ReturnCodes.OK)
					{
						var firmwVersion = new FirmwareVersion(versionResponce.Data.ToArray());
						DateTime time = Configurations.CalendarAndTimeZones.Clock.UnpackTime(BitConverter.ToUInt32(timeResponce.Data.ToArray(), 2));

						EventService.RaiseConnected(Serial, firmwVersion.ToString(), time.ToString("G"));
					}
				}
				_rbcTransport.OnChannelOpened += onChannelOpened;
				_rbcTransport.OnChannelClosed += onChannelClosed;
				_rbcTransport.OnChannelFailed += onChannelFailed;

				_connectionParams = connectionParams;

				if (Transport != null)
				{
					// Linked to the loop token, so cancelling the loop stops polling. It is also
					// cancelled below once either task finishes, so poll stops if WorkTask ends
					// first.
					var pollCTS = CancellationTokenSource.CreateLinkedTokenSource(token);
					await Task.WhenAny(
						poll(_rbcTransport, pollCTS.Token),
						_rbcTransport.WorkTask
					);
					pollCTS.Cancel();
					pollCTS.Dispose();
					// A faulted WorkTask is rethrown for the Init loop to report. A normal end of
					// polling just disposes the transport.
					if (_rbcTransport.WorkTask.IsFaulted)
					{
						throw _rbcTransport.WorkTask.Exception;
					}

					_rbcTransport.Dispose();
				}
			}
			finally
			{
				if (connectedTransport != null && !connectedTransport.IsDisposed)
					connectedTransport.Dispose();
			}
        }

        /// <summary>
        /// Talks to the device over one open transport until the token is cancelled or
        /// tryTalkWithPPK returns null. Any exception, including the cancellation thrown by its
        /// delays, is traced and ends the method normally.
        /// </summary>
        private async Task poll(IPPKTransport transport, CancellationToken token)
		{
			bool connected = false;
			bool multiHostInformed = false;
			// getSerials, parseEvents and parseStatuses loop only while this is true, and
			// tryTalkWithPPK clears it on a version mismatch.
			_listenAlive = true;
			try
			{
				while (!token.IsCancellationRequested)
				{
                    if (!connected)
					{
						var result = await tryTalkWithPPK(transport);
						// A null result ends polling. False waits a second and repeats the
						// handshake.
						if (result == null) return;
						if (!result.Value)
						{
							await Task.Delay(1000, token);
							continue;
						}
						connected = true;
						// Marks the wrapper as connected and restarts event reading from index 1
						// after every successful handshake.
						onChannelOpened();
					}

					// Without an OK reply nothing below runs, and the loop asks for the state
					// again at once.
					var getStateResp = await GetState();
					if (getStateResp != null && getStateResp.ReturnCode == ReturnCodes.OK)
					{
						STATE_WORD = getStateResp.State;
						if (STATE_WORD.HasFlag(StateWord.SERIAL_SEARCH_RUNNING))
						{
							// A failed fetch clears connected, so the next pass handshakes again.
							if (!await getSerials())
							{ 
								connected = false;
								continue;
							}
						}

						// While MULTI_IP is set, true is raised on every pass. Once it clears,
						// false is raised a single time, and again only after the flag has been
						// set and cleared once more.
						if (STATE_WORD.HasFlag(StateWord.MULTI_IP))
						{
							EventService.OnMultihost(Serial, true);
							multiHostInformed = false;
						}
						else if (!multiHostInformed)
						{
							multiHostInformed = true;
							EventService.OnMultihost(Serial, false);
						}

						if (STATE_WORD.HasFlag(StateWord.NEW_STATUSES))
						{
							if (!await parseStatuses())
							{ 
								connected = false;
								continue;
							}
						}

						if (STATE_WORD.HasFlag(StateWord.PROTOCOL))
						{
							if (!await parseEvents())
							{ 
								connected = false;
								continue;
							}
						}

						// Raised after each successful state round. The round then repeats every
						// half second.
						EventService.RaiseUpdateStatuses();
						await Task.Delay(500, token);
					}
                    
                }
			}
			catch (Exception e)
			{
				string message = e.InnerException != null ? e.InnerException.Message : e.Message;
				Trace.WriteLine(string.Format("axrbc nTransport: work failed: {0}", message));
			}
		}

		/// <summary>
		/// Sends the sync with data derived from the root pin, then the version and clock queries,
		/// straight to the given transport and not through the queue. Any missing or refused reply
		/// gives false. A firmware base version that differs from the configured one also gives
		/// false.
		/// </summary>
		private async Task<bool?> tryTalkWithPPK(IPPKTransport transport)
		{
			var handShakeResp = await transport.DoCommandSync(new PPKRequest(Serial, Commands.SYNC, RunModule.Utils.CalcHandshakeData(_ppkCfg.RootPin, 0)), false);
			if (handShakeResp == null || handShakeResp.ReturnCode != ReturnCodes.OK)
			{
				return false;
			}

			var versionResponce = await transport.DoCommandSync(new PPKRequest(Serial, Commands.GET_VERSION), false);
			if (versionResponce == null || versionResponce.ReturnCode != ReturnCodes.OK)
			{
				return false;
			}

			var timeResponce = await transport.DoCommandSync(new PPKRequest(Serial, Commands.RTC_WORK, new byte[] { 5, 1 }), false); // Specific attributes for clock
			if (timeResponce == null || timeResponce.ReturnCode != ReturnCodes.OK)
			{
				return false;
			}

			var firmwVersion = new FirmwareVersion(versionResponce.Data.ToArray());

            // Unknown in the settings never matches, so the device type must be configured before
            // polling can proceed.
            if (_ppkCfg.PPKVersion == PPKType.Unknown || _ppkCfg.PPKVersion != firmwVersion.BaseVersion)
			{
				EventService.SystemInfo(Serial, $"Версия прибора {firmwVersion.BaseVersion.GetString()} не совпадает с версией в конфигураторе {_ppkCfg.PPKVersion.GetString()}");
				_listenAlive = false;
				return false;
			}

			return true;
		}

		protected override async void listen()
		{

		}

		/// <summary>
		/// Pages through device serials. The first request sends uint.MaxValue, and each later one
		/// sends the last serial of the previous page. For example, a page ending in serial 1200
		/// with OK leads to a request for 1200, and a later ENDOFOBJECTLIST page is published and
		/// ends the search. A null reply or empty data yields false.
		/// </summary>
		private async Task<bool> getSerials()
		{
			EventService.StartSearchAU(Serial);
			uint serial = uint.MaxValue;
			var code = ReturnCodes.ERROR;
			while (_listenAlive)
			{
				var result = await GetAUSerials(BitConverter.GetBytes(serial));
				if (result == null)
				{
					code = ReturnCodes.ERROR;
					break;
				}
				var ser = result.Data.ToArray();
				if (ser.Length == 0)
				{
					code = ReturnCodes.ERROR;
					break;
				}
				STATE_WORD = result.State;
				code = result.ReturnCode;

				GetSerialsResponce resp = new GetSerialsResponce(ser);
				if (resp.Count == 0)
				{
					break;
				}

				serial = resp.Serials[resp.Serials.Count - 1].SerialNumber;
				EventService.RaiseNewSerials(Serial, resp);
				if (code == ReturnCodes.ENDOFOBJECTLIST)
				{
					break;
				}
			}
			EventService.SearchAUFinished(Serial);
			return code == ReturnCodes.OK || code == ReturnCodes.ENDOFOBJECTLIST;
		}

		/// <summary>
		/// Sends _eventIndex as 4 bytes. An OK reply carries one record, whose EventIndex becomes
		/// the next request. NONEWPROTOCOLRECORDS carries the next index in its first 4 bytes and
		/// ends with true. Any other code, or no reply, gives false.
		/// </summary>
		private async Task<bool> parseEvents()
		{
			while (_listenAlive)
			{
				var result = await GetEvents(BitConverter.GetBytes(_eventIndex));
				if (result == null)
				{
					return false;
				}
				var code = result.ReturnCode;
                if (code == ReturnCodes.NONEWPROTOCOLRECORDS)
                {
					_eventIndex = (int)BitConverter.ToUInt32(result.Data.ToArray(), 0);
					break;
                }

				if (code != ReturnCodes.OK)
				{
					return false;
				}

				LogEventRecord records = new LogEventRecord(result.Data.ToArray());
				_eventIndex = records.EventIndex;
				records.Event.DeviceID = Serial;
				EventService.RaiseNewLogEvent(records.Event);
			}

			return true;
		}

		/// <summary>
		/// The first request sends sequence 0, and each later one echoes the Sequence of the
		/// previous reply. NONEWPROTOCOLRECORDS or ENDOFOBJECTLIST end with true, and no reply or
		/// any other non-OK code ends with false.
		/// </summary>
		private async Task<bool> parseStatuses()
		{
			byte sequence = 0;
			while (_listenAlive)
			{
				var result = await GetNewStatuses(new byte[] { sequence });
				if (result == null)
				{
					return false;
				}

                if (result.ReturnCode == ReturnCodes.NONEWPROTOCOLRECORDS
                    || result.ReturnCode == ReturnCodes.ENDOFOBJECTLIST)
                {
                    return true;
                }

				var status = result.Data.ToArray();
				var code = result.ReturnCode;

				if (code != ReturnCodes.OK)
				{
					return false;
				}

				RequestedStatusReply responce = new RequestedStatusReply(status);
				sequence = responce.Sequence;
				EventService.RaiseNewStatuses(responce.Statuses);
			}

			return true;
		}

		#region DoCommands

		/// <summary>
		/// Запрос версии прибора
		/// </summary>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> GetVersion()
		{
			return doBaseCommandAsync(Commands.GET_VERSION);
		}

		/// <summary>
		/// Запрос даты и времени
		/// </summary>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> GetSystemTime(byte[] packet)
		{
			// SetSystemTime sends the same RTC_WORK command, so the two differ only in the packet
			// passed in.
			return doBaseCommandAsync(Commands.RTC_WORK, packet);
		}

		/// <summary>
		/// Чтение по номеру
		/// </summary>
		/// <param name="packet">номер</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> ReadUser(byte[] packet)
		{
			// ReadUser, WriteUser and DeleteUser all send USER and differ only in the packet the
			// caller builds.
			return doBaseCommandAsync(Commands.USER, packet);
		}

		/// <summary>
		/// Установка даты и времени
		/// </summary>
		/// <param name="packet">дата и время</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> SetSystemTime(byte[] packet)
		{
			return doBaseCommandAsync(Commands.RTC_WORK, packet);
		}

		/// <summary>
		/// Запись по номеру
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> WriteUser(byte[] packet)
		{
			return doBaseCommandAsync(Commands.USER, packet);
		}

		/// <summary>
		/// Запрос событий
		/// </summary>
		/// <param name="packet">номер</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> GetEvents(byte[] packet)
		{
			return doBaseCommandAsync(Commands.GET_EVENTS, packet);
		}

		/// <summary>
		/// Отправка сообщения 
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> SendCommand(byte[] packet)
		{
			return doBaseCommandAsync(Commands.CONTROL, packet);
		}

		/// <summary>
		/// Запросить новые статусы
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		internal Task<PPKResponse> GetNewStatuses(byte[] request)
		{
			return doBaseCommandAsync(Commands.NEW_STATUS, request);
		}         

		/// <summary>
		/// Запросить статусы
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		internal Task<PPKResponse> GetStatuses(byte[] request)
		{
			return doBaseCommandAsync(Commands.GET_STATUS, request);
		}

		/// <summary>
		/// Удаление
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> DeleteUser(byte[] packet)
		{
			return doBaseCommandAsync(Commands.USER, packet);
		}

		/// <summary>
		/// Создание файла
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> CreateFile(byte[] packet)
		{
			return doBaseCommandAsync(Commands.CREATE_FILE, packet);
		}

		/// <summary>
		/// Удаление файла
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> RemoveFile(byte[] packet)
		{
			return doBaseCommandAsync(Commands.REMOVE_FILE, packet);
		}

		/// <summary>
		/// Запрос файла
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> ReadFile(byte[] packet)
		{
			return doBaseCommandAsync(Commands.READ_FILE, packet);
		}

		/// <summary>
		/// Запрос списка файлов
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> ReadFileList(byte[] packet)
		{
			return doBaseCommandAsync(Commands.FILE_LIST, packet);
		}

        /// <summary>
        /// Запрос серийников
        /// </summary>
        /// <param name="packet">дополнение</param>
        /// <returns>ответ</returns>
        internal Task<PPKResponse> GetAUSerials(byte[] packet)
		{
			return doBaseCommandAsync(Commands.AS_REQUEST, packet);
		}

		/// <summary>
		/// Начало привязки РИЭЛТА
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> TalraliaStartBind(byte[] packet)
		{
			// All four wireless methods send WIRELESS and differ only in the packet the caller
			// supplies.
			return doBaseCommandAsync(Commands.WIRELESS, packet);
		}

		/// <summary>
		/// Конец привзяки РИЭЛТА
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> TalraliaStopBind(byte[] packet)
		{
			return doBaseCommandAsync(Commands.WIRELESS, packet);
		}

		/// <summary>
		/// Удаление РИЭЛТА
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> TalraliaRemove(byte[] packet)
		{
			return doBaseCommandAsync(Commands.WIRELESS, packet);
		}

		/// <summary>
		/// Стирание РИЭЛТА
		/// </summary>
		/// <param name="packet">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> TalraliaErase(byte[] packet)
		{
			return doBaseCommandAsync(Commands.WIRELESS, packet);
		}
                
		/// <summary>
		/// Включение или выключение режима поиска
		/// </summary>
		/// <param name="mode">true - включить поиск</param>
		/// <param name="obj">объект</param>
		/// <param name="userId">пользователь</param>
		/// <param name="addition">дополнение</param>
		/// <returns>ответ</returns>
		internal Task<PPKResponse> ChangeFindingMode(bool mode, SNID obj, ushort userId, byte[] addition)
		{
			// The layout is 6 bytes of obj.Data from obj.Index, then the 16-bit command code low
			// byte first, the user id at offset 8 and any addition from offset 10. A 3-byte
			// addition gives a 13-byte buffer.
			var CmdCode = mode ? Data.CMDCODE.FIND_ON : Data.CMDCODE.FIND_OFF;
			byte[] sendData = new byte[10 + (addition == null ? 0 : addition.Length)];
			Array.Copy(obj.Data, obj.Index, sendData, 0, 6);                // Add the AS
			sendData[6] = (byte)CmdCode;                                    // Add the OMPU Command
			sendData[7] = (byte)((int)CmdCode >> 8);
			BitConverter.GetBytes(userId).CopyTo(sendData, 8);				// Add the User Id
			if (addition != null)
			{
				addition.CopyTo(sendData, 10);
			}
			return doBaseCommandAsync(Commands.CONTROL, sendData);
		}

		internal Task<PPKResponse> StartSearchingAU(SNID snid, ushort userId)
		{
			var request = new SendCommandRequest(snid, Data.CMDCODE.FIND_ON, userId, uint.MaxValue);
			return doBaseCommandAsync(Commands.CONTROL, request.RequestData);
		}

		/// <summary>
		/// Запрос состояния компьютера
		/// </summary>
		/// <returns></returns>
		internal Task<PPKResponse> GetState()
		{
			return doBaseCommandAsync(Commands.GET_STATE);
		}

		/// <summary>
		/// Запрос состояния прибора (только для сервера)
		/// </summary>
		/// <returns></returns>
		internal Task<PPKResponse> GetNedDeviceVersion(byte[] packet)
		{
			return doBaseCommandAsync(Commands.KD2_CMD_STORE_ASYNC, packet);
		}

		internal Task<PPKResponse> HandShake(byte[] packet)
		{
			return doBaseCommandAsync(Commands.SYNC, packet);
		}
		#endregion

		protected override PPKRequest CreateRequest(RunModule.Protocol.Commands command, params byte[] packet)
		{
			return new PPKRequest(Serial, command, packet);
		}

		protected override void DoCommandSync(PPKRequest request)
		{
			var t = _rbcTransport.DoCommandSync(request, false);
			// Blocks the runner thread for up to 11 seconds. On timeout Response keeps the null
			// the runner set, so the caller gets null just as when there is no reply.
			if (t.Wait(11000) == false)
			{
				t.Dispose();
				return;
			}

			Response = t.Result;

			// Any reply, whatever the command, refreshes the state word that poll tests.
			if (Response != null)
				STATE_WORD = Response.State;
		}
	}
}
