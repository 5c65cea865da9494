// Stand-in: plays an alarm panel (PPK) on 127.0.0.1 over TCP for runs and tests of the configurator.
// It is not the real panel's firmware: it speaks the frame format RunModule defines (master request
// frames with a transaction number, slave reply frames closed by 0xFF) and answers every command from
// the state it keeps in memory, using the wire definitions written once in 003 (RunModule.Utils and
// the request/reply structs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Configurations.Users;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using static RunModule.Protocol;
using PanelClock = RubiconServer.Configurations.CalendarAndTimeZones.Clock;
using Utils = RunModule.Utils;

namespace StandIn
{
    /// <summary>
    /// A panel in memory: identity, clock, root PIN, files (.rcf bytes by id; the users are the
    /// user-database file, the bound radio devices their receiver's file), event log, object
    /// statuses, address-device serials per loop and network-device versions. Each TCP client is
    /// one session that must log in with SYNC first.
    /// </summary>
    public sealed class PanelStandIn
    {
        private const byte MASTER_FSB = 0xB6, MASTER_SSB = 0x49, SLAVE_FSB = 0xB9, SLAVE_SSB = 0x46, END = 0xFF;
        /// <summary>
        /// Records per reply, chosen so that a reply body stays within 255 bytes.
        /// </summary>
        private const int PAGE_FILES = 30, PAGE_SERIALS = 20, PAGE_STATUSES = 15;

        private readonly object _lock = new object();
        private readonly Queue<RequestedStatus> _changedStatuses = new Queue<RequestedStatus>();
        private readonly Dictionary<ushort, List<byte>> _incomingFiles = new Dictionary<ushort, List<byte>>();
        private List<SNID> _search;
        private bool _eventsUnread;
        private TimeSpan _clockOffset;
        private TcpListener _listener;
        private CancellationTokenSource _cts;

        // Chosen defaults; RootPin is PPKSettings' default.
        public PPKType Type { get; set; } = PPKType.PPK_E;
        public uint Build { get; set; } = 1;
        public DateTime BuildTime { get; set; } = new DateTime(2020, 1, 1);
        public ushort SerialNumber { get; set; } = 1;
        public uint RootPin { get; set; } = 777;
        public DateTime Clock { get => DateTime.Now + _clockOffset; set => _clockOffset = value - DateTime.Now; }
        public Dictionary<ushort, byte[]> Files { get; } = new Dictionary<ushort, byte[]>();
        /// <summary>
        /// Event records as LogEvent reads them; the record at position i has index i + 1.
        /// </summary>
        public List<byte[]> Log { get; } = new List<byte[]>();
        /// <summary>
        /// Status of each object, keyed by its SNID (serial, id).
        /// </summary>
        public Dictionary<(uint, ushort), RequestedStatus> Statuses { get; } = new Dictionary<(uint, ushort), RequestedStatus>();
        /// <summary>
        /// Serials a search finds, per loop (0xA000, 0xB000).
        /// </summary>
        public Dictionary<ushort, List<SNID>> AddressDevices { get; } = new Dictionary<ushort, List<SNID>>();
        /// <summary>
        /// Firmware version of each network device, by its file id.
        /// </summary>
        public Dictionary<ushort, SUVersion> NetDeviceVersions { get; } = new Dictionary<ushort, SUVersion>();

        public int Port { get; private set; }

        /// <summary>
        /// The panel's own SNID: its complex id, object 0.
        /// </summary>
        public SNID PanelSNID => new SNID(new HID(NetDevType.PPK, SerialNumber).ComplexID, 0);

        /// <summary>
        /// Listens on 127.0.0.1:port (0 = any free port, see Port).
        /// </summary>
        public void Start(int port)
        {
            _cts = new CancellationTokenSource();
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _ = Task.Run(acceptLoop);
        }

        public void Stop()
        {
            _cts?.Cancel();
            _listener?.Stop();
        }

        /// <summary>
        /// Appends an event record and raises the PROTOCOL flag.
        /// </summary>
        public void AddEvent(SNID destination, SNID source, CMDCODE command, ushort statusOrUser, ERRORCODE error = ERRORCODE.CODE_NOT_USED)
        {
            lock (_lock)
            {
                Log.Add(BitConverter.GetBytes(PanelClock.PackTime(Clock))
                    .Concat(RequestStruct.GetBytes(destination)).Concat(RequestStruct.GetBytes(source))
                    .Concat(BitConverter.GetBytes((ushort)command)).Concat(BitConverter.GetBytes(statusOrUser))
                    .Concat(BitConverter.GetBytes((ushort)error)).ToArray());
                _eventsUnread = true;
            }
        }

        private async Task acceptLoop()
        {
            while (!_cts.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(_cts.Token); }
                catch (Exception) { return; }
                _ = Task.Run(() => serve(client));
            }
        }

        /// <summary>
        /// One session: takes each request frame from the bytes received and sends its reply.
        /// </summary>
        private async Task serve(TcpClient client)
        {
            var loggedIn = false;
            var received = new List<byte>();
            var buffer = new byte[4096];
            using (client)
            {
                var stream = client.GetStream();
                try
                {
                    int count;
                    while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, _cts.Token)) > 0)
                    {
                        received.AddRange(buffer.Take(count));
                        while (tryTakeRequest(received, out var command, out var data, out var transaction))
                        {
                            byte[] frame;
                            lock (_lock)
                            {
                                var (code, payload) = answer(command, data, ref loggedIn);
                                frame = replyFrame(command, code, payload, transaction);
                            }
                            await stream.WriteAsync(frame, 0, frame.Length, _cts.Token);
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// A request frame (BaseRequest.GetBytes with a transaction number): B6 49 devType serial len
        /// [command data] crc trn, where from the 4th byte on a B6 is followed by an escaping 0.
        /// Takes the first whole frame with a good CRC off the front of received; bytes before it
        /// are dropped.
        /// </summary>
        private static bool tryTakeRequest(List<byte> received, out Commands command, out byte[] data, out ushort transaction)
        {
            command = 0;
            data = null;
            transaction = 0;
            while (received.Count >= 2)
            {
                if (received[0] != MASTER_FSB || received[1] != MASTER_SSB)
                {
                    received.RemoveAt(0);
                    continue;
                }
                var frame = new List<byte>();
                var i = 0;
                var broken = false;
                while (i < received.Count && (frame.Count < 6 || frame.Count < 10 + frame[5]))
                {
                    var b = received[i++];
                    if (frame.Count >= 3 && b == MASTER_FSB)
                    {
                        if (i == received.Count)
                            return false;
                        broken |= received[i++] != 0;
                    }
                    frame.Add(b);
                }
                if (!broken && (frame.Count < 6 || frame.Count < 10 + frame[5]))
                    return false;
                var length = broken ? 0 : frame[5];
                if (length == 0 || BitConverter.ToUInt16(frame.ToArray(), 6 + length) != Utils.CalcCrc(frame.GetRange(0, 6 + length)))
                {
                    received.RemoveAt(0);
                    continue;
                }
                received.RemoveRange(0, i);
                command = (Commands)frame[6];
                data = frame.GetRange(7, length - 1).ToArray();
                transaction = BitConverter.ToUInt16(frame.ToArray(), 8 + length);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A reply frame (what PPKNetworkResponse.TryParse reads): B9 46 devType serial len [state
        /// command code payload] crc trn, both start bytes escaped from the 4th byte on, closed by
        /// 0xFF. The state byte carries the panel's flags.
        /// </summary>
        private byte[] replyFrame(Commands command, ReturnCodes code, byte[] payload, ushort transaction)
        {
            var state = (_eventsUnread ? StateWord.PROTOCOL : 0) | (_changedStatuses.Count > 0 ? StateWord.NEW_STATUSES : 0)
                | (_search != null ? StateWord.SERIAL_SEARCH_RUNNING : 0);
            var frame = new List<byte> { SLAVE_FSB, SLAVE_SSB, (byte)NetDevTypes.PPK };
            frame.AddRange(BitConverter.GetBytes(SerialNumber));
            frame.Add((byte)(4 + payload.Length));
            frame.Add((byte)state);
            frame.Add((byte)command);
            frame.AddRange(BitConverter.GetBytes((ushort)code));
            frame.AddRange(payload);
            frame.AddRange(BitConverter.GetBytes(Utils.CalcCrc(frame)));
            frame.AddRange(BitConverter.GetBytes(transaction));
            var stuffed = new List<byte>();
            for (var i = 0; i < frame.Count; i++)
            {
                stuffed.Add(frame[i]);
                if (i > 2 && (frame[i] == SLAVE_FSB || frame[i] == MASTER_FSB))
                    stuffed.Add(0);
            }
            stuffed.Add(END);
            return stuffed.ToArray();
        }

        /// <summary>
        /// Answers one command from the panel's state. Before a good SYNC only GET_VERSION and
        /// reading the clock are answered.
        /// </summary>
        private (ReturnCodes, byte[]) answer(Commands command, byte[] data, ref bool loggedIn)
        {
            var none = new byte[0];
            if (!loggedIn && command != Commands.SYNC && command != Commands.GET_VERSION
                && !(command == Commands.RTC_WORK && data[1] == Utils.RTC_READ[1]))
                return (ReturnCodes.NEED_LOGIN, none);
            switch (command)
            {
                case Commands.SYNC:
                    loggedIn = data.SequenceEqual(Utils.CalcHandshakeData(RootPin, 0));
                    return (loggedIn ? ReturnCodes.OK : ReturnCodes.NO_RIGHTS, none);
                case Commands.GET_VERSION:
                    // As FirmwareVersion reads it: version (type in the high nibble of the low
                    // byte), build, build time, HID.
                    return (ReturnCodes.OK, new[] { (uint)Type << 4, Build, (uint)(BuildTime - Utils.RUBICON_START_TIME).TotalSeconds,
                        new HID(NetDevType.PPK, SerialNumber).ComplexID }.SelectMany(BitConverter.GetBytes).ToArray());
                case Commands.RTC_WORK:
                    if (data[1] != Utils.RTC_READ[1])
                        Clock = PanelClock.UnpackTime(BitConverter.ToUInt32(data, Utils.RTC_TIME_OFFSET));
                    return (ReturnCodes.OK, new[] { data[0], data[1] }.Concat(BitConverter.GetBytes(PanelClock.PackTime(Clock))).ToArray());
                case Commands.GET_STATE:
                    return (ReturnCodes.OK, none);
                case Commands.GET_EVENTS:
                    // The record's index field is the index to ask for next.
                    var index = Math.Max(1, BitConverter.ToInt32(data, 0));
                    if (index > Log.Count)
                    {
                        _eventsUnread = false;
                        return (ReturnCodes.NONEWPROTOCOLRECORDS, BitConverter.GetBytes(Log.Count + 1));
                    }
                    return (ReturnCodes.OK, BitConverter.GetBytes(index + 1).Concat(Log[index - 1]).ToArray());
                case Commands.NEW_STATUS:
                    if (_changedStatuses.Count == 0)
                        return (ReturnCodes.NONEWPROTOCOLRECORDS, none);
                    var changed = new List<RequestedStatus>();
                    while (_changedStatuses.Count > 0 && changed.Count < PAGE_STATUSES)
                        changed.Add(_changedStatuses.Dequeue());
                    return (ReturnCodes.OK, RequestedStatusReply.GetBytes((byte)(data[0] + 1), changed));
                case Commands.GET_STATUS:
                    var statuses = new List<RequestedStatus>();
                    for (var i = 2; i + RequestStruct.SIZE <= data.Length && statuses.Count < PAGE_STATUSES; i += RequestStruct.SIZE)
                        statuses.Add(status(new SNID(data, i), new SNID(data, i + SNID.DATALENGTH)));
                    return (ReturnCodes.OK, statuses.SelectMany(s => s.GetBytes()).ToArray());
                case Commands.CONTROL:
                    control(new SNID(data, 0), (CMDCODE)BitConverter.ToUInt16(data, 6), BitConverter.ToUInt16(data, 8));
                    return (ReturnCodes.OK, none);
                case Commands.AS_REQUEST:
                    // Pages of serials after the last one received (uint.MaxValue: from the first);
                    // the last page ends the search.
                    var last = BitConverter.ToUInt32(data, 0);
                    var rest = (_search ?? new List<SNID>()).Where(s => last == uint.MaxValue || s.SerialNumber > last).ToList();
                    var serials = rest.Take(PAGE_SERIALS).ToList();
                    if (rest.Count <= PAGE_SERIALS)
                        _search = null;
                    return (rest.Count <= PAGE_SERIALS ? ReturnCodes.ENDOFOBJECTLIST : ReturnCodes.OK,
                        new[] { (byte)serials.Count }.Concat(serials.SelectMany(RequestStruct.GetBytes)).ToArray());
                case Commands.USER:
                    return user(data);
                case Commands.WIRELESS:
                    return wireless(data);
                case Commands.FILE_LIST:
                    var from = BitConverter.ToUInt16(data, 0);
                    var to = BitConverter.ToUInt16(data, 2);
                    return (ReturnCodes.OK, Files.Where(f => f.Key >= from && f.Key <= to).OrderBy(f => f.Key).Take(PAGE_FILES)
                        .SelectMany(f => fileInfo(f.Key, f.Value).GetBytes()).ToArray());
                case Commands.CREATE_FILE:
                    return createFile(data);
                case Commands.READ_FILE:
                    // Request and reply header as FileReadRequest / FileReadResponce: id, reserved,
                    // length, address; EOF with the last piece.
                    var id = BitConverter.ToUInt16(data, 0);
                    var address = BitConverter.ToUInt32(data, 4);
                    if (!Files.TryGetValue(id, out var file))
                        return (ReturnCodes.FILENOTFOUND, none);
                    var piece = file.Skip((int)address).Take(data[3]).ToArray();
                    return (address + piece.Length >= file.Length ? ReturnCodes.EOF : ReturnCodes.OK,
                        data.Take(3).Append((byte)piece.Length).Concat(BitConverter.GetBytes(address)).Concat(piece).ToArray());
                case Commands.REMOVE_FILE:
                    return (Files.Remove(BitConverter.ToUInt16(data, 0)) ? ReturnCodes.OK : ReturnCodes.FILENOTFOUND, none);
                case Commands.GET_SU_VERSION:
                    return NetDeviceVersions.TryGetValue(BitConverter.ToUInt16(data, 0), out var version)
                        ? (ReturnCodes.OK, version.GetBytes())
                        : (ReturnCodes.FILENOTFOUND, none);
                default:
                    return (ReturnCodes.UNKNOWCOMMAND, none);
            }
        }

        /// <summary>
        /// The status record of an object, made (norm) on first use.
        /// </summary>
        private RequestedStatus status(SNID area, SNID obj)
        {
            if (!Statuses.TryGetValue((obj.SerialNumber, obj.ID), out var result))
                Statuses[(obj.SerialNumber, obj.ID)] = result = new RequestedStatus(
                    RequestStruct.GetBytes(area).Concat(RequestStruct.GetBytes(obj)).Concat(new byte[4]).ToArray(), 0);
            return result;
        }

        /// <summary>
        /// FIND_ON/FIND_OFF start and stop the serial search on the loop the SNID names; any other
        /// command acts on the object (ARM/DISARM set and clear its armed flag, DISABLE/ENABLE its
        /// bypass, TURN_ON/TURN_OFF its on flag, BLOCK/RELEASE/OPEN_DOOR its access point state,
        /// RESET clears its alarm states), queues its new status and logs the command.
        /// </summary>
        private void control(SNID target, CMDCODE code, ushort user)
        {
            if (code == CMDCODE.FIND_ON || code == CMDCODE.FIND_OFF)
            {
                _search = code == CMDCODE.FIND_OFF ? null
                    : (AddressDevices.TryGetValue(target.ID, out var found) ? found : new List<SNID>()).OrderBy(s => s.SerialNumber).ToList();
                return;
            }
            var objStatus = status(new SNID(), target);
            if (code == CMDCODE.CMDCODE_ARM || code == CMDCODE.CMDCODE_DISARM)
                objStatus.Status.AlarmEnabled = code == CMDCODE.CMDCODE_ARM;
            if (code == CMDCODE.CMDCODE_DISABLE || code == CMDCODE.CMDCODE_ENABLE)
                objStatus.Status.Bypass = code == CMDCODE.CMDCODE_DISABLE ? BypassState.DISABLE : BypassState.NOT;
            if (code == CMDCODE.CMDCODE_TURN_ON || code == CMDCODE.CMDCODE_TURN_OFF)
                objStatus.Status.OnOff = code == CMDCODE.CMDCODE_TURN_ON;
            if (code == CMDCODE.ACCODE_BLOCK || code == CMDCODE.ACCODE_RELEASE || code == CMDCODE.ACCODE_OPEN_DOOR)
                objStatus.Status.APState = code == CMDCODE.ACCODE_BLOCK ? AccessPointState.BLOCKED
                    : code == CMDCODE.ACCODE_RELEASE ? AccessPointState.DEBLOCKED : AccessPointState.AUPSUCCESS;
            if (code == CMDCODE.CMDCODE_RESET)
                objStatus.Status.Data[0] = 0;
            _changedStatuses.Enqueue(objStatus);
            AddEvent(target, PanelSNID, code, user);
        }

        /// <summary>
        /// USER: read [1][u16 number] -> [1][record]; write [2][record]; delete [3][u16 number]
        /// (RunModule.Utils.GetUserWriteData / GetUserDeleteData). A record starts with its size
        /// byte, then the number. The users read and changed are those of the user-database file,
        /// kept in number order.
        /// </summary>
        private (ReturnCodes, byte[]) user(byte[] data)
        {
            var users = Files.TryGetValue((ushort)FileID.USERDB_FILE, out var db) ? new UserDBFile(db).Users : new List<User>();
            var found = users.FirstOrDefault(u => u.Number == BitConverter.ToUInt16(data, (USER_CMD)data[0] == USER_CMD.WRITE ? 2 : 1));
            switch ((USER_CMD)data[0])
            {
                case USER_CMD.READ:
                    return found != null
                        ? (ReturnCodes.OK, new[] { data[0] }.Concat(found.GetData()).ToArray())
                        : (ReturnCodes.USERNOTFOUND, new byte[0]);
                case USER_CMD.WRITE:
                    users.Remove(found);
                    users.Add(new User(data.Skip(1).ToArray()));
                    break;
                default:
                    if (!users.Remove(found))
                        return (ReturnCodes.USERNOTFOUND, new byte[0]);
                    break;
            }
            Files[(ushort)FileID.USERDB_FILE] = RubiconServer.Utils.Utils.GetFileData(new UserDBFile(users.OrderBy(u => u.Number)), out _);
            return (ReturnCodes.OK, new byte[0]);
        }

        /// <summary>
        /// WIRELESS [command][u32 receiver complex id][address][type] (Utils.GetStartData and its
        /// siblings) change the panel's list of bound devices, the device slots of the receiver's
        /// own file (RkLadoga, in the network-device range): bind puts the device at the address,
        /// bound, with the address as its serial (chosen: the stand-in has no radio device to give
        /// one), delete clears a bound slot, erase clears every slot. Without the receiver's file
        /// the panel answers ERROR.
        /// </summary>
        private (ReturnCodes, byte[]) wireless(byte[] data)
        {
            var (first, last) = RubiconServer.Utils.Utils.GetIds(FileID.NET_DEVICES);
            var id = Files.Keys.FirstOrDefault(k => k >= first && k <= last
                && new NetDevFile(Files[k]).ConfigObject is RkLadoga rk && rk.HID.ComplexID == BitConverter.ToUInt32(data, 1));
            if (id == 0)
                return (ReturnCodes.ERROR, new byte[0]);
            var receiver = (RkLadoga)new NetDevFile(Files[id]).ConfigObject;
            switch ((LadogaBindCommands)data[0])
            {
                case LadogaBindCommands.START_BIND:
                    var device = receiver.Devices.FirstOrDefault(d => d.Address == data[5])
                        ?? receiver.AddDevice(data[5], (TalraliaType)data[6], TimingInterval.INTERVAL_NOT, 0);
                    device.Type = (TalraliaType)data[6];
                    device.SerialNumber = data[5];
                    device.Binded = true;
                    break;
                case LadogaBindCommands.DELETE:
                    var bound = receiver.Devices.FirstOrDefault(d => d.Address == data[5] && d.Binded);
                    if (bound == null)
                        return (ReturnCodes.ERROR, new byte[0]);
                    bound.Erase();
                    break;
                case LadogaBindCommands.ERASE_ALL:
                    foreach (var each in receiver.Devices)
                        each.Erase();
                    break;
            }
            Files[id] = RubiconServer.Utils.Utils.GetFileData(new RkLadogaFile(receiver), out _);
            return (ReturnCodes.OK, new byte[0]);
        }

        /// <summary>
        /// CREATE_FILE pieces as FileWriteRequest sends them: id, EOF flag (0x5B), length, address,
        /// data; the file is stored with the flagged piece. The reply (FileWriteResponce) gives the
        /// address of the next piece.
        /// </summary>
        private (ReturnCodes, byte[]) createFile(byte[] data)
        {
            var id = BitConverter.ToUInt16(data, 0);
            var address = BitConverter.ToUInt32(data, 4);
            if (address == 0 || !_incomingFiles.ContainsKey(id))
                _incomingFiles[id] = new List<byte>();
            _incomingFiles[id].AddRange(data.Skip(8).Take(data[3]));
            if (data[2] == (byte)ReturnCodes.EOF)
            {
                Files[id] = _incomingFiles[id].ToArray();
                _incomingFiles.Remove(id);
            }
            return (ReturnCodes.OK, data.Take(2).Concat(new byte[2]).Concat(BitConverter.GetBytes(address + data[3])).ToArray());
        }

        /// <summary>
        /// File list entry of a stored .rcf file: version and payload length from its header, CRC
        /// over the payload.
        /// </summary>
        private static RubiconFileInfo fileInfo(ushort id, byte[] file)
        {
            var size = BitConverter.ToUInt16(file, 2);
            return new RubiconFileInfo(id, BitConverter.ToUInt16(file, 8), size,
                Utils.CalcCrc(file.Skip((int)RbcFileHeaderSizes.PC).Take(size).ToList()));
        }
    }
}
