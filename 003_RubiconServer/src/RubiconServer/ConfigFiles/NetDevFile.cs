/*
 * Builds a network device config object from raw file bytes. The first four bytes are read as a
 * HID, and the device type chosen from that HID selects which concrete device class parses the
 * full byte array. The file id is then copied into the new object.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// Файл Сетевого устройства
    /// </summary>
    [Serializable]
    public class NetDevFile : AbstractFile<NetDevice>
    {
        /// <summary>
        /// This stays unset if the data is null or shorter than four bytes.
        /// </summary>
        public HID HID { get; private set; }
        
        /// <summary>
        /// The id is written in lowercase hex without a 0x prefix, for example 0x1234 gives "Файл
        /// СУ 1234".
        /// </summary>
        public override string Description => "Файл СУ " + ((ushort)FileID).ToString("x");



        public NetDevFile(byte[] data) : base(data)
        {
            parseFileData();
        }

        private void parseFileData()
        {
            // Data shorter than the four HID bytes leaves both HID and ConfigObject as they were.
            if (FileData == null || FileData.Length < 4)
                return;

            // Only the first four bytes form the HID, but each device constructor below receives
            // the whole array, HID included.
            var hidBytes = new byte[4];
            Array.Copy(FileData, 0, hidBytes, 0, 4);
            HID = new HID(hidBytes);

            // Each device type maps to exactly one config class; NetDevType.BIS is parsed as BISR
            // and IBP12 as IBP.
            switch (HID.DeviceType)
            {
                case NetDevType.KA2:
                    ConfigObject = new KA2(FileData);
                    break;
                case NetDevType.KD2:
                    ConfigObject = new KD2(FileData);
                    break;
                case NetDevType.SKIU01:
                    ConfigObject = new SKIU01(FileData);
                    break;
                case NetDevType.SKIU02:
                    ConfigObject = new SKIU02(FileData);
                    break;
                case NetDevType.BIS:
                    ConfigObject = new BISR(FileData);
                    break;
                case NetDevType.BIS_01:
                    ConfigObject = new BIS01(FileData);
                    break;
                case NetDevType.PUO3:
                    ConfigObject = new PU03(FileData);
                    break;
                case NetDevType.PUO3R:
                    ConfigObject = new PUO03r(FileData);
                    break;
                case NetDevType.PPD01:
                    ConfigObject = new PPD(FileData);
                    break;
                case NetDevType.SKSHS01:
                    ConfigObject = new SKSHS01(FileData);
                    break;
                case NetDevType.SKSHS02:
                    ConfigObject = new SKSHS02(FileData);
                    break;
                case NetDevType.SKSHS04:
                    ConfigObject = new SKSHS04(FileData);
                    break;
                case NetDevType.TI:
                    ConfigObject = new TI(FileData);
                    break;
                case NetDevType.RK:
                    ConfigObject = new RkLadoga(FileData);
                    break;
                case NetDevType.SKIU06:
                    ConfigObject = new SKIU06(FileData);
                    break;
                case NetDevType.SKUP:
                    ConfigObject = new SKUP(FileData);
                    break;
                case NetDevType.SKSHS16:
                    ConfigObject = new SKSHS16(FileData);
                    break;
                case NetDevType.IBP12:
                    ConfigObject = new IBP(FileData);
                    break;
                case NetDevType.PPO01:
                    ConfigObject = new PPO(FileData);
                    break;
                case NetDevType.PPK:
                    ConfigObject = new PPK(FileData);
                    break;
                // For an unlisted type, the method returns before the FileID assignment, so no new
                // object is created or stamped.
                default:
                    return;
            }
            // The new object takes the file's id so that device files built from it later report
            // the same FileID.
            ConfigObject.FileID = (ushort)FileID;
        }
    }
}
