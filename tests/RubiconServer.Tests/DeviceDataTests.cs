/*
 * Checks that device and status data keep their values through their byte forms. The cases covered
 * are SKIU06 relay flags over save and reload, ExtendedStatus fields packed into two bytes, a
 * network device file holding PPK data, and a Ladoga SNID's address. Two more tests check derived
 * settings: the TCOs built for an ISM1 or ISM4 with preset 9, and a KD2 access point's reader
 * interface after its log flag changes.
 */
using System.Linq;
using RubiconServer.AUSettings;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Structs;
using Xunit;
using FileUtils = RubiconServer.Utils.Utils;

namespace RubiconServer.Tests
{
    public class DeviceDataTests
    {
        [Fact]
        public void SKIU06_relay_control_flags_survive_save_and_load()
        {
            var device = new SKIU06();
            device.SKIURelays[0].ShortControl = true;
            device.SKIURelays[0].BreakControl = false;

            // Two rounds, so a flag lost only when reloaded data is saved again also fails the
            // test.
            for (var i = 0; i < 2; i++)
            {
                device.SaveRelays();
                device = new SKIU06(device.GetData());
            }

            Assert.True(device.SKIURelays[0].ShortControl);
            Assert.False(device.SKIURelays[0].BreakControl);
        }

        [Fact]
        public void ExtendedStatus_setters_write_and_clear_their_own_bits()
        {
            // All five fields are set on a zeroed buffer, then FireState is set again. This checks
            // that a setter clears its old bits and leaves the other fields alone, as the expected
            // bytes pin.
            var status = new ExtendedStatus(new byte[2])
            {
                FireState = FireState.FIRE,
                AlarmState = AlarmState.ALARM,
                TroubleState = (TroubleState)1,
                ExtinguichingState = ExtinguishingState.END_OF_EXTINGUICHING,
                Bypass = (BypassState)2,
            };
            status.FireState = FireState.ATTENTION;

            Assert.Equal(FireState.ATTENTION, status.FireState);
            Assert.Equal(AlarmState.ALARM, status.AlarmState);
            Assert.Equal((TroubleState)1, status.TroubleState);
            Assert.Equal(ExtinguishingState.END_OF_EXTINGUICHING, status.ExtinguichingState);
            Assert.Equal((BypassState)2, status.Bypass);
            Assert.Equal(new byte[] { 0b11_01_10_01, 2 }, status.Data);
        }

        [Theory]
        [InlineData(AUType.ISM1)]
        [InlineData(AUType.ISM4)]
        public void ISM1_and_ISM4_with_preset_9_get_a_reader(AUType type)
        {
            // The cast below needs the CFG of both ISM1 and ISM4 elements to be an ISM2, or it
            // throws.
            var device = new SNElement(type) { Address = 5 };
            ((ISM2)device.CFG).Preset1 = 9;

            var tcos = FileUtils.GetTCOsBySis(device, 1).ToList();

            // Single fails unless exactly one TCO has logical device 3 in its ID.
            Assert.Equal(TCOType.READER, tcos.Single(t => t.ID.AddrGetLogicalDevice() == 3).TCOType);
        }

        [Fact]
        public void Network_device_file_of_a_PPK_gives_a_PPK()
        {
            var ppk = new PPK(PPKType.PPK_E);
            // 0x5002 lies in the range ConfigFilesTests.Read sends to NetDevFile.
            var bytes = FileUtils.GetFileData(new CfgFile { FileID = (FileID)0x5002, FileData = ppk.GetData() }, out _);

            var file = new NetDevFile(bytes);

            Assert.IsType<PPK>(file.ConfigObject);
            Assert.Equal(0x5002, file.ConfigObject.FileID);
        }

        [Fact]
        public void KD2_read_logs_flag_leaves_the_Wiegand_reader_alone()
        {
            var accessPoint = new KD2().AP1;

            // Setting and then clearing ReadLogs must leave the reader interface of a new access
            // point at Wiegand26.
            accessPoint.ReadLogs = true;
            accessPoint.ReadLogs = false;

            Assert.Equal(ReaderInterface.Wiegand26, accessPoint.ReaderInterface);
        }

        [Fact]
        public void Ladoga_SNID_gives_back_the_address_it_was_built_with()
        {
            // Only address 5 and element 2 are checked here; the first argument and the device
            // type are not.
            var snid = new RunModule.LadogaSNID(7, 5, 2, RunModule.Protocol.LadogaDevTypes.PD_RK);

            Assert.Equal(5, snid.Address);
            Assert.Equal(2, snid.Element);
        }
    }
}
