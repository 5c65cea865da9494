using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.Users;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using RubiconServer.Utils;
using StandIn;
using Xunit;
using CommonSettingsConfig = RubiconServer.Configurations.CommonSettings.CommonSettings;

namespace RubiconServer.Tests
{
    /// <summary>
    /// The device jobs, each through PPKSettings.Connection as the program uses it, against the
    /// panel stand-in on 127.0.0.1 (a free port), connected first as the toolbar does.
    /// </summary>
    public sealed class DeviceJobsTests : IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance: Interlocked.Increment gives each instance its
        /// own serial, 101 for the first, and event handlers filtering by serial number then match
        /// only this instance's panel.
        /// </summary>
        private static int _lastSerial = 100;
        /// <summary>
        /// Upper bound for until(); a condition still false after it fails the test.
        /// </summary>
        private static readonly TimeSpan WAIT = TimeSpan.FromSeconds(5);

        private readonly PanelStandIn _panel = new PanelStandIn { SerialNumber = (ushort)Interlocked.Increment(ref _lastSerial) };
        private readonly PPKSettings _cfg;
        private readonly EventService _events = EventService.GetEventService();

        public DeviceJobsTests()
        {
            _panel.Start(0);
            _cfg = new PPKSettings(_panel.Type)
            {
                SerialNumber = _panel.SerialNumber,
                ConnectionType = ConnectionType.Ethernet,
                HostName = "127.0.0.1",
                HostPort = _panel.Port,
            };
        }

        /// <summary>
        /// Runs after every test, including those that never connected or that pointed HostPort at
        /// another listener.
        /// </summary>
        public void Dispose()
        {
            _cfg.Connection.Disconnect();
            _panel.Stop();
        }

        /// <summary>
        /// Read from _cfg on each use rather than cached, so it reflects the configuration at the
        /// moment of the call.
        /// </summary>
        private IDeviceConnection Connection => _cfg.Connection;
        /// <summary>
        /// The serial number in the panel's own SNID. Tests put it into the SNIDs of objects they
        /// address and use it to pick this panel's statuses out of the shared events.
        /// </summary>
        private uint PanelComplexId => _panel.PanelSNID.SerialNumber;

        /// <summary>
        /// Polls the condition every 20 ms until it holds. The condition is checked before the
        /// clock, so an already true condition returns at once. For example, a condition that turns
        /// true after 130 ms returns after about seven polls.
        /// </summary>
        private static async Task until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < WAIT, "timed out");
                await Task.Delay(20);
            }
        }

        /// <summary>
        /// Connect only starts the link and IsConnected turns true later, so the wait is needed
        /// before any request is sent.
        /// </summary>
        private async Task connect()
        {
            Connection.Connect();
            await until(() => Connection.IsConnected);
        }

        [Fact]
        public async Task ConnectsAndDisconnects()
        {
            var seen = new ConcurrentQueue<string>();
            Action<ulong, string, string> onConnected = (sn, version, time) => { if (sn == _cfg.SerialNumber) seen.Enqueue("connected " + version); };
            Action<ulong, string> onDisconnected = (sn, info) => { if (sn == _cfg.SerialNumber) seen.Enqueue("disconnected " + info); };
            _events.OnConnected += onConnected;
            _events.OnDisconnected += onDisconnected;
            try
            {
                await connect();
                Connection.Disconnect();

                // No wait follows Disconnect, so the test expects both events to be queued once
                // Disconnect returns.
                Assert.False(Connection.IsConnected);
                Assert.Equal(new[] { $"connected {PPKType.PPK_E.GetString()}; с/н {_panel.SerialNumber}; сборка 1", "disconnected " }, seen);
            }
            finally
            {
                _events.OnConnected -= onConnected;
                _events.OnDisconnected -= onDisconnected;
            }
        }

        [Fact]
        public async Task WrongRootPinIsRefused()
        {
            _cfg.RootPin = _panel.RootPin + 1;
            Connection.Connect();
            // The wait is just over one SYNC retry, and the test only checks that the link is
            // still down after it.
            await Task.Delay(1500); // the link retries SYNC once a second

            Assert.False(Connection.IsConnected);
        }

        [Fact]
        public async Task GoesOnToTheHandshakeWhenTheVersionQueryGetsNoReply()
        {
            // A panel that takes requests and answers none, so the version and clock queries time out.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            _cfg.HostPort = ((IPEndPoint)silent.LocalEndpoint).Port;
            try
            {
                Connection.Connect();
                // The test passes once a SYNC request appears, showing the link went past the
                // unanswered queries.
                using var client = await silent.AcceptTcpClientAsync();
                // Cancels a read that waits too long, and the canceled ReadAsync fails the test.
                using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));
                // Bytes from all reads are kept together, so a frame split across reads is still
                // found. The loop scans each start index i for B6 49 with the SYNC command at i+6.
                // The range ends at Count-7, so i+6 stays in bounds: with 10 bytes, i runs from 0
                // to 3.
                var received = new List<byte>();
                var buffer = new byte[256];
                // A request frame is B6 49 type serial(2) length command ...
                while (!Enumerable.Range(0, Math.Max(0, received.Count - 6)).Any(i => received[i] == 0xB6 && received[i + 1] == 0x49 && received[i + 6] == (byte)RunModule.Protocol.Commands.SYNC))
                {
                    var count = await client.GetStream().ReadAsync(buffer, 0, buffer.Length, timeout.Token);
                    // A zero-byte read means the connection closed the socket.
                    Assert.True(count > 0, "the link was dropped before SYNC");
                    received.AddRange(buffer.Take(count));
                }
            }
            finally
            {
                // Stops the listener even when an assertion failed; the accepted client is
                // disposed by its using.
                silent.Stop();
            }
        }

        [Fact]
        public async Task ReadsAndSetsClock()
        {
            await connect();
            var panelTime = (await Connection.GetSystemTime()).Result.Value;
            var newTime = new DateTime(2031, 7, 8, 9, 10, 11);
            var set = await Connection.SetSystemTime(newTime);

            Assert.InRange(panelTime, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
            Assert.True(set.IsSuccessful);
            // The 5-second window allows the clock to run on between setting it and reading it.
            Assert.InRange(_panel.Clock, newTime, newTime.AddSeconds(5));
            Assert.InRange((await Connection.GetSystemTime()).Result.Value, newTime, newTime.AddSeconds(5));
        }

        [Fact]
        public async Task WritesWholeConfigurationAndReadsItBack()
        {
            await connect();
            var written = new RubiconConfigInfo(_cfg)
            {
                CommonSettings = new CommonSettingsConfig(),
                RS485Settings = new RS485Settings(),
                AISettings = new AISettings(),
                RS232Settings = new RS232Settings(),
                SMSCommands = new SMSCommands(),
                WireSettings1 = new WireSettings(1),
                WireSettings2 = new WireSettings(2),
                AreasList = new List<Area> { new Area(0x4001) { Name = "Склад" }, new Area(0x4002) },
                UsersList = new List<User> { new User(1), new User(2) },
                AccessLevels = new List<AccessLevel> { new AccessLevel(0) },
                IPDeviceSettings = new IPDeviceSettings(),
                Scripts = new List<RubiconServer.Configurations.Scripts.Script>(),
                Calendar = new Calendar(),
                PeripheryConf = new PeripheryConf(),
            };

            Assert.True((await Connection.WriteConfiguration(written)).IsSuccessful);
            var read = await Connection.Read.Full();

            // Each configuration becomes a map from FileID to file bytes, so the comparison is
            // byte for byte per file rather than by object equality.
            var expected = files(written);
            var actual = files(read);
            Assert.Equal(expected.Keys.OrderBy(k => k), actual.Keys.OrderBy(k => k));
            foreach (var id in expected.Keys)
                Assert.Equal(expected[id], actual[id]);
            Assert.Equal(expected.Count, _panel.Files.Count);

            // A file that does not parse is left out as a read error; the full read still ends.
            _panel.Files[0x4002] = _panel.Files[0x4002].SkipLast(1).ToArray();
            // Area 0x4002, cut by one byte, is dropped from the second read, leaving only 0x4001.
            Assert.Single((await Connection.Read.Full()).AreasList);
        }

        private static Dictionary<FileID, byte[]> files(RubiconConfigInfo rc) =>
            rc.GetStuffedFilePacks().ToDictionary(f => f.FileID, f => RubiconServer.Utils.Utils.GetFileData(f, out _));

        [Fact]
        public async Task ListsFilesAndRemovesOne()
        {
            await connect();
            var areas = new[] { new Area(0x4001), new Area(0x4002) };
            await Connection.WriteConfiguration(FileID.AREAS, areas);

            // The listing is compared in order with the CRC and data length of each area's own
            // file pack.
            var listed = (await Connection.ReadRubiconFiles(1, ushort.MaxValue)).ToList();
            var removed = await Connection.RemoveConfiguration((FileID)0x4001);

            Assert.Equal(areas.Select(a => a.GetFilePack().CRC), listed.Select(f => f.CRC));
            Assert.Equal(areas.Select(a => (ushort)a.GetFilePack().FileData.Length), listed.Select(f => f.FileDataSize));
            Assert.True(removed.IsSuccessful);
            // Removing by a single file ID removes only that file.
            Assert.Equal(new[] { (FileID)0x4002 }, (await Connection.ReadRubiconFiles(1, ushort.MaxValue)).Select(f => f.FileID));

            // Removing the areas group leaves the panel's fire-alarm settings file (0x4000) alone.
            _panel.Files[(ushort)FileID.ID_ALARM_FIRE_AREA] = new byte[81];
            Assert.True((await Connection.RemoveConfiguration(FileID.AREAS)).IsSuccessful);
            Assert.Equal(new[] { FileID.ID_ALARM_FIRE_AREA }, (await Connection.ReadRubiconFiles(1, ushort.MaxValue)).Select(f => f.FileID));
        }

        [Fact]
        public async Task WritesAndDeletesUser()
        {
            await connect();
            var user = new User(5) { PinCode = 1234 };

            Assert.True((await Connection.WriteUser(user)).IsSuccessful);
            Assert.True((await Connection.WriteUser(new User(6))).IsSuccessful);
            var read = await Connection.Read.OneUser(5);
            Assert.True(read.IsSuccessful);
            // The raw data is compared, so every field written must come back unchanged.
            Assert.Equal(user.GetData(), read.Result.GetData());
            // Users are listed by number, 5 then 6.
            Assert.Equal(new ushort[] { 5, 6 }, (await Connection.Read.Users()).Select(u => u.Number));

            Assert.True((await Connection.DeleteUser(user)).IsSuccessful);
            Assert.Equal(new ushort[] { 6 }, (await Connection.Read.Users()).Select(u => u.Number));
            // Reading a deleted user reports failure rather than an empty user.
            Assert.False((await Connection.Read.OneUser(5)).IsSuccessful);

            // A database write and the one-user read see the same users.
            Assert.True((await Connection.WriteConfiguration(FileID.USERDB_FILE, new[] { new User(1), new User(3) })).IsSuccessful);
            Assert.True((await Connection.Read.OneUser(3)).IsSuccessful);
        }

        [Fact]
        public async Task AreaCommandBringsNewStatusAndLogEvent()
        {
            var statuses = new ConcurrentQueue<RequestedStatus>();
            var logEvents = new ConcurrentQueue<LogEvent>();
            Action<IEnumerable<RequestedStatus>> onStatuses = list => { foreach (var s in list.Where(s => s.ObjSNID.SerialNumber == PanelComplexId)) statuses.Enqueue(s); };
            Action<LogEvent> onLogEvent = e => { if (e.DeviceID == _cfg.SerialNumber) logEvents.Enqueue(e); };
            _events.OnNewStatuses += onStatuses;
            _events.OnNewLogEvent += onLogEvent;
            try
            {
                await connect();
                var area = new Area(0x4003);
                // Addresses the area on this panel, so the status handler's filter keeps its
                // statuses.
                area.ObjSNID.SerialNumber = PanelComplexId;

                // User number 7 is passed here and checked below as the logged event's UserNum.
                Assert.True((await Connection.SendCommand(area, 7, CMDCODE.CMDCODE_ARM)).IsSuccessful);
                // The status and the log event arrive through events after the reply, so the test
                // waits for both.
                await until(() => !statuses.IsEmpty && !logEvents.IsEmpty);

                // Single also checks that the command produced exactly one status and one log
                // event.
                Assert.Equal(0x4003, statuses.Single().ObjSNID.ID);
                Assert.True(statuses.Single().Status.AlarmEnabled);
                var logged = logEvents.Single();
                Assert.Equal(CMDCODE.CMDCODE_ARM, logged.Command);
                Assert.Equal(0x4003, logged.SnidDest.ID);
                Assert.Equal(7, logged.UserNum);
                // An empty area SNID with the area itself as TCO SNID asks for that one object's
                // status.
                var request = new List<RequestStruct> { new RequestStruct { AreaSNID = new SNID(), TcoSNID = area.ObjSNID } };
                Assert.True((await Connection.GetStatuses(request, 0)).Single().Status.AlarmEnabled);

                // Every other command of the area and TCO views changes the status it reports.
                foreach (var (cmd, shows) in new (CMDCODE, Func<ExtendedStatus, bool>)[]
                {
                    (CMDCODE.CMDCODE_DISABLE, s => s.Bypass == BypassState.DISABLE),
                    (CMDCODE.CMDCODE_ENABLE, s => s.Bypass == BypassState.NOT),
                    (CMDCODE.CMDCODE_TURN_ON, s => s.OnOff),
                    (CMDCODE.CMDCODE_TURN_OFF, s => !s.OnOff),
                    (CMDCODE.ACCODE_BLOCK, s => s.APState == AccessPointState.BLOCKED),
                    (CMDCODE.ACCODE_RELEASE, s => s.APState == AccessPointState.DEBLOCKED),
                    (CMDCODE.ACCODE_OPEN_DOOR, s => s.APState == AccessPointState.AUPSUCCESS),
                    (CMDCODE.CMDCODE_RESET, s => s.APState == AccessPointState.NORM),
                })
                {
                    // The commands come in pairs that undo each other, such as DISABLE then
                    // ENABLE, and RESET ends the run of door states by bringing the access point
                    // back to NORM.
                    Assert.True((await Connection.SendCommand(area, 7, cmd)).IsSuccessful);
                    // The command name is the failure message, so a failing case names itself.
                    Assert.True(shows((await Connection.GetStatuses(request, 0)).Single().Status), cmd.ToString());
                }
            }
            finally
            {
                _events.OnNewStatuses -= onStatuses;
                _events.OnNewLogEvent -= onLogEvent;
            }
        }

        [Fact]
        public async Task AddressDeviceSearchDeliversSerials()
        {
            // More serials than one reply holds, so the search takes two pages.
            _panel.AddressDevices[0xA000] = Enumerable.Range(1, 25).Select(i => new SNID((uint)(1000 + i), (ushort)(0xA000 | i << 4))).ToList();
            var found = new ConcurrentQueue<uint>();
            var finished = false;
            Action<ulong, GetSerialsResponce> onSerials = (sn, resp) => { if (sn == _cfg.SerialNumber) foreach (var s in resp.Serials) found.Enqueue(s.SerialNumber); };
            // A false state for this panel marks the end of the search, after the last page.
            Action<bool, ulong> onState = (state, sn) => { if (sn == _cfg.SerialNumber && !state) finished = true; };
            _events.OnNewSerialsFinded += onSerials;
            _events.FindStateChanged += onState;
            try
            {
                await connect();
                Assert.True((await Connection.StartFindSerials(0, 0xA000, PanelComplexId)).IsSuccessful);
                await until(() => finished);

                // All 25 serials must arrive once each and in order across both pages.
                Assert.Equal(Enumerable.Range(1001, 25).Select(i => (uint)i), found);
            }
            finally
            {
                _events.OnNewSerialsFinded -= onSerials;
                _events.FindStateChanged -= onState;
            }
        }

        [Fact]
        public async Task BindsRemovesAndErasesRadioDevices()
        {
            await connect();
            // The receiver's file is written first, so the binding steps and the re-reads find it
            // on the panel.
            var receiver = new RkLadoga { SerialNumber = 9, FileID = 0x5001 };
            await Connection.WriteConfiguration(FileID.NET_DEVICES, receiver);
            var completed = new List<bool>();
            // Collects the success flag of each step; two binds, one removal and one erase give
            // four.
            Action<bool, string> onCompleted = (ok, error) => completed.Add(ok);
            // As RkLadogaVM re-reads the receiver's own file after each step.
            async Task<IEnumerable<(byte, TalraliaType, bool, ushort)>> bound() =>
                ((RkLadoga)(await Connection.Read.OneNetDevice((FileID)receiver.FileID)).Result).Devices.Select(d => (d.Address, d.Type, d.Binded, d.SerialNumber));

            await receiver.StartBindDeviceAsync(3, TalraliaType.PD_RK, Connection, null, onCompleted);
            await receiver.StartBindDeviceAsync(4, TalraliaType.IPR_RK, Connection, null, onCompleted);
            // Each tuple is address, type, bound flag and serial, and the expected serial equals
            // the address.
            Assert.Equal(new[] { ((byte)3, TalraliaType.PD_RK, true, (ushort)3), ((byte)4, TalraliaType.IPR_RK, true, (ushort)4) }, await bound());
            await receiver.RemoveDeviceAsync(3, Connection, null, onCompleted);
            Assert.Equal(new[] { ((byte)4, TalraliaType.IPR_RK, true, (ushort)4) }, await bound());
            await receiver.AsyncErase(Connection, null, onCompleted);

            Assert.Empty(await bound());
            Assert.Equal(new[] { true, true, true, true }, completed);
        }

        [Fact]
        public async Task ReadsNetworkDeviceVersion()
        {
            var version = new SUVersion { Version = 3, Build = 42, Time = new DateTime(2023, 1, 2) };
            // Seeded before connecting, so the version is in place when the connection asks for
            // it.
            _panel.NetDeviceVersions[0x5001] = version;
            await connect();

            var read = await Connection.GetSUVersion(0x5001);

            Assert.True(read.IsSuccessful);
            Assert.Equal(version, read.Result);

            // Writing the devices as RS485VM.writeNetDevices does: the group is removed first, so a
            // device removed in the program is gone from the panel.
            var devices = Enumerable.Range(0x5001, 3).Select(i => new RkLadoga { FileID = (ushort)i }).ToList();
            await Connection.WriteConfiguration(FileID.NET_DEVICES, devices);
            // Drops 0x5003 from the list held by the program.
            devices.RemoveAt(2);
            Assert.True((await Connection.RemoveConfiguration(FileID.NET_DEVICES)).IsSuccessful);
            // Without the removal before it, 0x5003 would stay on the panel, because this write
            // only covers 0x5001 and 0x5002.
            await Connection.WriteConfiguration(FileID.NET_DEVICES, devices);
            await Connection.WriteConfiguration(FileID.RS485_CONF, new RS485Settings());
            // The RS485 read lists its devices by FileID, and only the two rewritten ones remain.
            Assert.Equal(new ushort[] { 0x5001, 0x5002 }, (await Connection.Read.RS485()).Result.Devices.Select(d => d.FileID));
        }
    }
}
