/*
 * Reads configuration files from the device through the connection's transport, turns them into
 * config objects and reports progress along the way. Every read ends in readData, which fetches
 * 240-byte chunks until EOF; readFile builds a typed file from the bytes, readConfiguration takes
 * its config object, and read wraps that in a CmdResponce. readConfigs lists a range of file IDs
 * and reads each one through read, while the public methods choose the file ID and types. Full
 * calls them in a fixed order with _fullRead set, so the shared _percent counter drives progress
 * and per-file completion and error messages are suppressed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.CommonSettings;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.UDP;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Properties;
using RubiconServer.Utils;
using static RunModule.Protocol;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace RubiconServer.Structs
{
	public class Read
	{
		private readonly PPKConnection _connection;
		/// <summary>
		/// Set only while Full runs; it blocks a nested Full and switches every reader from its own
		/// 0–100 progress to the shared _percent counter.
		/// </summary>
		private bool _fullRead;
		/// <summary>
		/// Running progress during Full: read adds its delta (DELTA by default, 0 when called from
		/// readConfigs), and readConfigs adds DELTA once at the end, so a group of files counts as
		/// one step.
		/// </summary>
		private int _percent;
		private const int DELTA = 5;

		internal Read(PPKConnection connection)
		{
			_connection = connection;
		}



		public async Task<ICmdResponce<CommonSettings>> CommonSettings() =>
			await read<CommonSettings, CommonSettingsFile>(FileID.CommonSettings);

		public async Task<ICmdResponce<IPDeviceSettings>> EthernetSettings() =>
			await read<IPDeviceSettings, IPDeviceSettingsFile>(FileID.IP_CONF);

		public async Task<ICmdResponce<UDPServerSettings>> UDP() =>
			await read<UDPServerSettings, UDPServerSettingsFile>(FileID.UDP_CONF);

		public async Task<ICmdResponce<RS232Settings>> RS232() =>
			await read<RS232Settings, RS232SettingsFile>(FileID.RS232CONF);

		public async Task<ICmdResponce<RS485Settings>> RS485()
		{
			// These 0 and 100 progress messages are sent whether or not a full read is running,
			// unlike the checks in read.
			_connection.ShowProgress($"{Resources.Reading} {FileID.RS485_CONF.GetString()}", 0, MsgType.Info);

			var rs485Responce = await read<RS485Settings, RS485SettingsFile>(FileID.RS485_CONF);

			if (!rs485Responce.IsSuccessful || rs485Responce.Result == null)
			{
				_connection.ShowProgress($"{Resources.ReadingError} {FileID.RS485_CONF.GetString()}", 100, MsgType.Error);
				return rs485Responce;
			}

			var rs485 = rs485Responce.Result;
			// Devices parsed from the RS485 file are replaced by the list read from the net-device
			// files, and a device file that fails to read is simply left out.
			rs485.Devices.Clear();

			var devices = await NetDevices();
			rs485.Devices.AddRange(devices);

			_connection.ShowProgress($"{Resources.ReadCompleted} {FileID.RS485_CONF.GetString()}", 100, MsgType.Info);
			return rs485Responce;
		}
			

		public async Task<ICmdResponce<AISettings>> AISettings() =>
			await read<AISettings, AISettingsFile>(FileID.AI_CONF);

		public async Task<ICmdResponce<WireSettings>> Wire1() =>
			await read<WireSettings, WireSettingsFile>(FileID.WIRE1);

		public async Task<ICmdResponce<WireSettings>> Wire2() =>
			await read<WireSettings, WireSettingsFile>(FileID.WIRE2);

		public async Task<System.Collections.Generic.IEnumerable<User>> Users()
		{
			// Users reads one database file through readFile rather than read, so during Full it
			// shows the current _percent without advancing it; on any error it returns an empty
			// list, never null.
			var name = getDescription(FileID.USERDB_FILE);
			_connection.ShowProgress($"{Resources.Reading} {name}", _fullRead? _percent : DELTA, MsgType.Info);

			var (file, err) = await readFile<User, UserDBFile>(FileID.USERDB_FILE);
			if (!string.IsNullOrEmpty(err) || file == null)
			{
				if (!_fullRead)
					_connection.ShowProgress($"{name} : {Resources.ReadingError} : {err}", 100, MsgType.Error);
				return new System.Collections.Generic.List<User>();
			}

			if (!_fullRead)
				_connection.ShowProgress($"{name} : {Resources.ReadCompleted}", 100, MsgType.Info);
			return file.Users;
		}

		public async Task<ICmdResponce<Calendar>> Calendar()
		{
			var calendarResponce = await read<Calendar, CalendarFile>(FileID.CALENDAR_FILE);

			if (!calendarResponce.IsSuccessful || calendarResponce.Result == null)
				return calendarResponce;

			var calendar = calendarResponce.Result;
			// Time zones are replaced by those read from the separate time-zone files; if the
			// calendar read fails, they are not read at all.
			calendar.TimeZones.Clear();

			var tzs = await TimeZones();
			calendar.TimeZones.AddRange(tzs);

			return calendarResponce;
		}

		public async Task<ICmdResponce<SMSCommands>> SMSCommands() =>
			await read<SMSCommands, SMSCommandsFile>(FileID.SMS_FILE);

		public async Task<ICmdResponce<PeripheryConf>> Periphery() =>
			await read<PeripheryConf, PeripheryConfFile>(FileID.PERIPHERY_CONF);

		public async Task<ICmdResponce<Area>> OneArea(FileID fileId) =>
			await read<Area, AreaFile>(fileId);

		public async Task<ICmdResponce<NetDevice>> OneNetDevice(FileID fileId) =>
			await read<NetDevice, NetDevFile>(fileId);

		public async Task<ICmdResponce<User>> OneUser(ushort number)
		{
			// The request is three bytes: a leading 1, then the user number as two BitConverter
			// bytes, e.g. user 5 on a little-endian host gives 01 05 00.
			var packet = new byte[3];
			packet[0] = 1;
			BitConverter.GetBytes(number).CopyTo(packet, 1);

			var name = $"Пользователь {number}";
			_connection.ShowProgress($"{name} - {Resources.Reading}", 0, MsgType.Info);

			var resp = await _connection.Transport.ReadUser(packet);
			if (resp == null)
			{
				_connection.ShowProgress($"{name} - {Resources.ReadingError}", 0, MsgType.Info);
				return new CmdResponce<User>(false, null, Resources.ReadUserError);
			}

			if (resp.ReturnCode != ReturnCodes.OK)
			{
				_connection.ShowProgress($"{name} - {Resources.ReadingError} : {resp.ReturnCode.GetString()}", 100, MsgType.Error);
				return new CmdResponce<User>(false, null, resp.ReturnCode.GetString());
			}

			_connection.ShowProgress($"{name} - {Resources.ReadCompleted}", 100, MsgType.Info);
			// The first data byte of the reply is dropped, and the rest is parsed as the user.
			var user = new User(resp.Data.Skip(1).ToArray());
			return new CmdResponce<User>(true, user, resp.ReturnCode.GetString());
		}
		public async Task<ICmdResponce<Script>> OneScript(FileID fileId) =>
			await read<Script, ScriptFile>(fileId);

		public async Task<ICmdResponce<AccessLevel>> OneAccessLevel(FileID fileId) =>
			await read<AccessLevel, AccessLevelFile>(fileId);

		public async Task<ICmdResponce<TimeZone>> OneTimeZone(FileID fileId) =>
			await read<TimeZone, TimeZoneFile>(fileId);



		public Task<System.Collections.Generic.IEnumerable<Area>> Areas() =>
			readConfigs<Area, AreaFile>(FileID.AREAS);

		public Task<System.Collections.Generic.IEnumerable<AccessLevel>> AccessLevels() =>
			readConfigs<AccessLevel, AccessLevelFile>(FileID.ACCESSLEVELS);

		public Task<System.Collections.Generic.IEnumerable<TimeZone>> TimeZones() =>
			readConfigs<TimeZone, TimeZoneFile>(FileID.TIMEZONES);

		public Task<System.Collections.Generic.IEnumerable<Script>> Scripts() =>
			readConfigs<Script, ScriptFile>(FileID.SCRIPTS);

		public async Task<System.Collections.Generic.IEnumerable<IpPpk>> IPDevices() =>
			await readConfigs<IpPpk, ConfigFiles.IpPpkFile>(FileID.IP_DEVICES);

		public async Task<ICmdResponce<IpPpk>> IPDevice(ushort id) =>
			 await read<IpPpk, ConfigFiles.IpPpkFile>((FileID)id);

		public Task<System.Collections.Generic.IEnumerable<NetDevice>> NetDevices() =>
			readConfigs<NetDevice, NetDevFile>(FileID.NET_DEVICES);

		public async Task<RubiconConfigInfo> Full()
		{
			// A second call while a full read is in progress returns null at once, so the shared
			// progress counters are not interleaved.
			if (_fullRead) return null;

			_percent = 0;
			_fullRead = true;
			try
			{
				// In this order _percent climbs by 5 per step: CommonSettings 5, RS485 10, its net
				// devices 15, and so on up to 90 after the last NetDevices; Users adds nothing,
				// and the closing message jumps to 100. A failed single read leaves its property
				// null and failed files inside a group are left out, but the object is still
				// returned.
				RubiconConfigInfo ppk = new RubiconConfigInfo(_connection.CFG)
				{
					CommonSettings = (await CommonSettings()).Result,
					RS485Settings = (await RS485()).Result,
					AISettings = (await AISettings()).Result,
					RS232Settings = (await RS232()).Result,
					SMSCommands = (await SMSCommands()).Result,
					WireSettings1 = (await Wire1()).Result,
					WireSettings2 = (await Wire2()).Result,
					AreasList = (await Areas()).ToList(),
					UsersList = (await Users()).ToList(),
					AccessLevels = (await AccessLevels()).ToList(),
					IPDeviceSettings = (await EthernetSettings()).Result,
					Scripts = (await Scripts()).ToList(),
					Calendar = (await Calendar()).Result,
					PeripheryConf = (await Periphery()).Result,
					UdpSettings = (await UDP()).Result,
					IpDevices = (await IPDevices()).ToList(),
					NDevices = (await NetDevices()).ToList()
				};

				// The flags are reset when every read completes; if a read throws, the finally block
				// below clears _fullRead.
				_fullRead = false;
				_percent = 0;
				_connection.ShowProgress("Чтение конфигурации завершено", 100, MsgType.Info);
				return ppk;
			}
			finally
			{
				_fullRead = false;
			}
		}

		private async Task<System.Collections.Generic.IEnumerable<T>> readConfigs<T, TFile>(FileID fileId)
			where T : ConfigObjectBase
			where TFile : IConfigFile<T>
		{
			var name = getDescription(fileId);
			var result = new System.Collections.Generic.List<T>();

			_connection.ShowProgress($"{Resources.Reading} {name}", _fullRead ? _percent : DELTA, MsgType.Info);

			// GetIds gives the file-ID range for the group, and ReadFiles lists the files the
			// device holds in that range; the listed IDs, not the range bounds, are then read one
			// by one.
			var (minid, maxid) = Utils.Utils.GetIds(fileId);
			var files = await _connection.ReadFiles(minid, maxid);
			var cnt = files.Count;
			if (cnt > 0)
			{
				// Outside Full, each file advances progress by 100 / count with integer division,
				// e.g. 3 files show 33, 66 and 99; during Full the delta is 0 and the item reads
				// pass 0, so _percent stays put until the DELTA added below.
				var delta = _fullRead ? 0 : 100 / cnt;
				var percent = 0;
				foreach (var file in files)
				{
					var realFileId = file.ID;
					percent += delta;
					var fileResponse = await read<T, TFile>((FileID)realFileId, percent, 0);
					// Failed files are skipped, so the result holds only successfully parsed
					// objects and can be shorter than the listing, or empty.
					if (fileResponse.IsSuccessful)
						result.Add(fileResponse.Result);
				}
			}				

			// The += runs only on the Full branch of the conditional, so a standalone group read
			// leaves _percent untouched.
			_connection.ShowProgress($"{Resources.ReadCompleted} {name}", _fullRead? _percent += DELTA : 100, MsgType.Info);
			return result;
		}

		private async Task<CmdResponce<T>> read<T, TFile>(FileID fileId, int percent = 0, int delta = DELTA)
			where T : ConfigObjectBase
			where TFile : IConfigFile<T>
		{
			var name = getDescription(fileId);

			// During Full the shared counter is advanced before the message is shown; otherwise
			// the caller's percent is shown unchanged.
			_connection.ShowProgress($"{Resources.Reading} {name}", _fullRead ? _percent += delta: percent, MsgType.Info);

			var (config, err) = await readConfiguration<T, TFile>(fileId);
			if (!string.IsNullOrEmpty(err))
			{
				if (!_fullRead)
					_connection.ShowProgress($"{name} : {Resources.ReadingError} : {err}", 100, MsgType.Error);
				return new CmdResponce<T>(false, null, err);
			}

			if (!_fullRead)
				_connection.ShowProgress($"{name} : {Resources.ReadCompleted}", 100, MsgType.Info);
			return new CmdResponce<T>(true, config, null);
		}

		protected async Task<Tuple<T, string>> readConfiguration<T, TFile>(FileID fileID)
			where T : ConfigObjectBase
			where TFile : IConfigFile<T>
		{
			var (file, err) = await readFile<T, TFile>(fileID);
			// A missing file without error text still becomes a failure carrying the generic
			// reading-error message, so read sees a non-empty error whenever the file is absent.
			return !string.IsNullOrEmpty(err) || file == null
				? Tuple.Create<T, string>(null, string.IsNullOrEmpty(err) ? Resources.ReadingError : err)
				: Tuple.Create(file.ConfigObject, string.Empty);
		}

		protected async Task<Tuple<TFile, string>> readFile<T, TFile>(FileID fileID)
			where T : ConfigObjectBase
			where TFile : IConfigFile<T>
		{
			var (data, err) = await readData(fileID);
			if (!string.IsNullOrEmpty(err))
				return Tuple.Create<TFile, string>(default, err);

			// CreateFile builds the typed file from the whole byte array; its result is returned
			// as is, and readConfiguration deals with a null file.
			data.CreateFile<TFile>(out var file);
			return Tuple.Create(file, string.Empty);
		}

		private async Task<Tuple<byte[], string>> readData(FileID fileID)
		{
			// ret starts as ERROR so that the loop runs at least once.
			var ret = ReturnCodes.ERROR;
			var result = new System.Collections.Generic.List<byte>();
			var request = new FileReadRequest
			{
				ID = fileID,
				Length = 240,
				AddrRead = 0
			};

			while (ret != ReturnCodes.EOF)
			{
				// The packet is rebuilt from the request on each pass, so it carries the AddrRead
				// updated by the previous reply.
				var resp = await _connection.Transport.ReadFile(request.Packet);
				if (resp == null)
					return Tuple.Create<byte[], string>(null, $"Ошибка при чтении данных");

				ret = resp.ReturnCode;
				if (resp.ReturnCode == ReturnCodes.OK || resp.ReturnCode == ReturnCodes.EOF)
				{
					var returnedData = new FileReadResponce(resp.Data.ToArray());
					// The next request starts at the reply's AddrNextRead plus its Length, e.g. 0
					// and 240 give 240; data from OK and EOF replies is appended in order, and an
					// EOF reply ends the loop after its data is kept.
					request.AddrRead = returnedData.AddrNextRead + returnedData.Length;
					result.AddRange(returnedData.Data);
					continue;
				}

				// Any other return code stops the read, drops the bytes gathered so far and
				// returns the code's text as the error.
				return Tuple.Create<byte[], string>(null, resp.ReturnCode.GetString());
			}

			return Tuple.Create(result.ToArray(), string.Empty);
		}

		/// <summary>
		/// IDs outside the enum are shown as their hex value followed by .rcf, e.g. 0x1A2 gives
		/// 1A2.rcf.
		/// </summary>
		private string getDescription(FileID fileId) => Enum.IsDefined(typeof(FileID), fileId) ? fileId.GetString() : $"{(ushort)fileId:X}.rcf";
	}
}
