/*
 * Builds one panel configuration with an object of each kind, packs it into .rcf files, and checks
 * that each file read back through Read gives the same bytes, the same name and the values put in.
 * Read takes the file ID from the header and picks the reading class by it. The other tests pin
 * the 10-byte header layout, the CRC over the payload, and the refusal of a file one byte short.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.Users;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using RubiconServer.Extensions;
using RubiconServer.Structs;
using Xunit;
using CommonSettings = RubiconServer.Configurations.CommonSettings.CommonSettings;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;
using FileUtils = RubiconServer.Utils.Utils;

namespace RubiconServer.Tests
{
    public class ConfigFilesTests
    {
        /// <summary>
        /// A PPK_E panel with one of each kind of configuration object.
        /// </summary>
        internal static RubiconConfigInfo Panel()
        {
            // 0x4001 is 16385, inside Read's AreaFile range, and the round-trip test looks this
            // area up as 4001.rcf.
            var area = new Area(0x4001) { Name = "Склад" };
            area.AddTCO(new TCO(TCOType.SYS_INPUT) { ID = 0x2801 });
            area.AddTCO(new TCO(TCOType.SYS_OUTPUT) { ID = 0x2201, Usecase = TCUsecase.RELAY_AVT });
            var script = new Script(1) { Name = "Пуск" };
            script.Instructions.Add(new Instruction { Type = InstructionType.Command, Evcode = 0x21 });
            var sms = new SMSCommands();
            sms.Commands.Add(new SMSCommand { Pattern = "ARM", EvCode = (Data.CMDCODE)0x21 });
            sms.SaveData();
            var rs485 = new RS485Settings();
            // FileID 0x5001 is 20481, the first ID of Read's NetDevFile range; the round-trip test
            // expects an SKIU02 with this serial number back.
            rs485.Devices.Add(new SKIU02 { SerialNumber = 1234, FileID = 0x5001 });
            return new RubiconConfigInfo(new PPKSettings(PPKType.PPK_E) { HostName = "127.0.0.1" })
            {
                CommonSettings = new CommonSettings { BlockingTime = 300, RootPin = 4321, LogOnSDCard = true },
                RS485Settings = rs485,
                AreasList = new List<Area> { area },
                UsersList = new List<User> { new User(1) { Name = "Иванов" }, new User(2) { Name = "Петров" } },
                AccessLevels = new List<AccessLevel> { new AccessLevel(1) { Name = "Охрана" } },
                Calendar = new Calendar { TimeZones = new List<TimeZone> { new TimeZone(1) { Name = "День" } } },
                Scripts = new List<Script> { script },
                SMSCommands = sms,
                AISettings = new AISettings(),
                WireSettings1 = new WireSettings(1),
                WireSettings2 = new WireSettings(2),
                PeripheryConf = new PeripheryConf(),
                RS232Settings = new RS232Settings(),
                IPDeviceSettings = new IPDeviceSettings(),
            };
        }

        /// <summary>
        /// Picks the reading class by file ID, as the program does when it loads a panel folder.
        /// </summary>
        internal static ICongigFile Read(byte[] rcf)
        {
            // The ID is the 16-bit value at offset 4, in the machine's byte order (little-endian
            // on usual platforms): the common settings header has 0x10, 0x10 there, giving 0x1010.
            // An array shorter than 6 bytes makes BitConverter throw an ArgumentException.
            var id = (FileID)BitConverter.ToUInt16(rcf, 4);
            switch (id)
            {
                case FileID.CommonSettings: return new CommonSettingsFile(rcf);
                case FileID.RS485_CONF: return new RS485SettingsFile(rcf);
                case FileID.RS232CONF: return new RS232SettingsFile(rcf);
                case FileID.IP_CONF: return new IPDeviceSettingsFile(rcf);
                case FileID.USERDB_FILE: return new UserDBFile(rcf);
                case FileID.CALENDAR_FILE: return new CalendarFile(rcf);
                case FileID.SMS_FILE: return new SMSCommandsFile(rcf);
                case FileID.WIRE1:
                case FileID.WIRE2: return new WireSettingsFile(rcf);
                case FileID.AI_CONF: return new AISettingsFile(rcf);
                case FileID.PERIPHERY_CONF: return new PeripheryConfFile(rcf);
            }
            // IDs with no named case are matched by range, and a named case always wins. The
            // ranges do not overlap, so their order does not matter; in hex they are
            // 0x6000–0x60FF, 0x3001–0x37FF, 0x5001–0x5FFF, 0x6201–0x6210 and 0x4001–0x4FFF.
            var n = (ushort)id;
            if (n >= 24576 && n <= 24831) return new AccessLevelFile(rcf);
            if (n >= 12289 && n <= 14335) return new ScriptFile(rcf);
            if (n >= 20481 && n <= 24575) return new NetDevFile(rcf);
            if (n >= 25089 && n <= 25104) return new TimeZoneFile(rcf);
            if (n >= 16385 && n <= 20479) return new AreaFile(rcf);
            // Any other ID fails with its hex value, e.g. "6100" for 0x6100, which lies between
            // the access level and time zone ranges.
            throw new InvalidDataException(id.ToString("x"));
        }

        [Fact]
        public void Panel_configuration_saved_as_rcf_files_reads_back_equal()
        {
            var files = Panel().GetStuffedFilePacks()
                .Select(f => (bytes: FileUtils.GetFileData(f, out var name), name)).ToList();

            Assert.Equal(16, files.Count);
            var read = new Dictionary<string, ICongigFile>();
            foreach (var (bytes, name) in files)
            {
                var back = Read(bytes);
                read[name] = back;
                // Writing the read file again must reproduce every byte, header and CRC included,
                // so reading loses or reorders nothing.
                Assert.Equal(bytes, FileUtils.GetFileData(back, out var backName));
                Assert.Equal(name, backName);
            }

            var common = ((CommonSettingsFile)read["1010.rcf"]).ConfigObject;
            Assert.Equal((300, 4321u, true), (common.BlockingTime, common.RootPin, common.LogOnSDCard));
            var area = ((AreaFile)read["4001.rcf"]).ConfigObject;
            Assert.Equal("Склад", area.Name);
            Assert.Equal(new ushort[] { 0x2801, 0x2201 }, area.TCOs.Select(t => t.ID));
            Assert.Equal(TCUsecase.RELAY_AVT, area.TCOs.Last().Usecase); // a use case the TCO editor offers
            Assert.Equal(new[] { "Иванов", "Петров" }, ((UserDBFile)read["1040.rcf"]).Users.Select(u => u.Name));
            var device = ((NetDevFile)read["5001.rcf"]).ConfigObject;
            Assert.IsType<SKIU02>(device);
            Assert.Equal(1234, device.SerialNumber);
            Assert.Equal("ARM", ((SMSCommandsFile)read["1300.rcf"]).ConfigObject.Commands.Single().Pattern);
        }

        [Fact]
        public void Header_is_marker_type_length_id_hid_version_then_payload()
        {
            var file = new CommonSettingsFile(new CommonSettings());

            var bytes = FileUtils.GetFileData(file, out var name);

            Assert.Equal("1010.rcf", name);
            Assert.Equal(FileUtils.FILEHEADERLEN + file.FileData.Length, bytes.Length);
            // Marker 0x0A, file type, payload length in byte 2 with byte 3 zero, file ID 0x1010
            // low byte first (hence the name 1010.rcf), HID 0xFFFF, version 2. These 10 bytes are
            // the whole header.
            Assert.Equal(new byte[] { 0x0A, (byte)FileType.FILE_TYPE_BIN, (byte)file.FileData.Length, 0, 0x10, 0x10, 0xFF, 0xFF, 2, 0 },
                bytes.Take(FileUtils.FILEHEADERLEN));
            var back = new CommonSettingsFile(bytes);
            Assert.Equal((file.FileDataSize, file.FileHID, file.FileVersion), (back.FileDataSize, back.FileHID, back.FileVersion));
        }

        [Fact]
        public void CRC_is_the_panel_CRC16_of_the_payload_and_follows_its_changes()
        {
            var settings = new CommonSettings();
            var file = new CommonSettingsFile(settings);
            var back = new CommonSettingsFile(FileUtils.GetFileData(file, out _));

            // The CRC covers the payload bytes only, not the header.
            Assert.Equal(RunModule.Utils.CalcCrc(file.FileData.ToList()), file.CRC);
            Assert.Equal(file.CRC, back.CRC);
            // The change lands after file was built: file's CRC must follow it, while back, read
            // from the old bytes, keeps the old CRC. This relies on 10 not being the default
            // BlockingTime.
            settings.BlockingTime = 10;
            Assert.NotEqual(back.CRC, file.CRC);
        }

        [Fact]
        public void Truncated_file_is_refused()
        {
            var rcf = FileUtils.GetFileData(new CommonSettingsFile(new CommonSettings()), out _);

            // Losing the last byte must make the constructor throw ArgumentException or a type
            // derived from it.
            Assert.ThrowsAny<ArgumentException>(() => new CommonSettingsFile(rcf.Take(rcf.Length - 1).ToArray()));
        }
    }
}
