/*
 * Holds the configuration of an addressable loop. AISettings keeps topology and power mode in an
 * 8-byte block, SNElement describes one device placed at a loop address, and WireSettings converts
 * a list of SNElement objects to and from one byte block. That block starts with a table of 2-byte
 * offsets indexed by address. Each non-zero offset points to a record made of a 4-byte header,
 * holding a 24-bit serial number with the device type in the top byte, followed by type-specific
 * settings. Save writes the list into Data, and the byte-array constructor and SetData rebuild the
 * list from Data, so edits to AUDevices reach Data only after Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RubiconServer.AUSettings;
using RubiconServer.Configurations.Areas;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Utils;

namespace RubiconServer.Configurations.AddressWires
{
    /// <summary>
    /// Настройки АЛС
    /// </summary>
    public sealed class AISettings : ConfigObjectBase
    {
        /// <summary>
        /// Тип ConfigObject
        /// </summary>
        protected override ConfigType ConfigType => ConfigType.PPK;

        /// <summary>
        /// Only the first two bytes are given meaning here: byte 0 is the topology and byte 1 the
        /// power mode.
        /// </summary>
        public const int DATALENGTH = 8;

        private readonly byte rzrv1;
        private readonly byte rzrv2;
        private readonly byte rzrv3;
        private readonly byte rzrv4;
        private readonly byte rzrv5;
        private readonly byte rzrv6;

        /// <summary>
        /// Топология подключения
        /// </summary>
        public Topology Topology
        {
            // Reads and writes go straight to Data, so the property and the serialized bytes
            // always agree.
            get => (Topology)Data[0];
            set => Data[0] = (byte)value;
        }

        /// <summary>
        /// Режим работы ППК
        /// </summary>
        public BusterMode BusterMode
        {
            get => (BusterMode)Data[1];
            set => Data[1] = (byte)value;
        }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        public AISettings() : base(new byte[DATALENGTH])
        {
            // Only the parameterless constructor applies defaults; the byte-array constructor
            // keeps whatever bytes it was given.
            setDefaultProperties();
        }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="data"></param>
        public AISettings(byte[] data) : base(data)
        {
        }

        /// <summary>
        /// Задает значения настроек по умолчанию
        /// </summary>
        private void setDefaultProperties()
        {
            Topology = Topology.RING_BY_VOLTAGE;
            BusterMode = BusterMode.POWER_20V100MA;
        }
    }

    /// <summary>
    /// One device at a loop address, with change notifications for binding; its DeviceCFG carries
    /// the type-specific settings that WireSettings serializes.
    /// </summary>
    public class SNElement : ObservableObject
    {
        private AUType _type;
        private AUSTATE _status;
        private bool _isDoubler;
        private byte _address;
        private bool _isSelected;

        public byte Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Reports false for ADPI, AMK and OSZ and true for every other type.
        /// </summary>
        public bool HasSettings
        {
            get
            {
                switch (Type)
                {
                    case AUType.ADPI:
                    case AUType.AMK:
                    case AUType.OSZ:
                        return false;
                    default:
                        return true;
                }
            }
        }

        internal AW2DeviceConfig DeviceCFG { get; private set; }

        /// <summary>
        /// Depends on DeviceCFG having been built by the Type setter or by the byte-array
        /// constructor.
        /// </summary>
        public object CFG => DeviceCFG.AUDeviceConfig;

        public bool IsHidden { get; set; }

        public bool IsDoubler
        {
            get => _isDoubler;
            set
            {
                _isDoubler = value;
                OnPropertyChanged(nameof(IsDoubler));
            }
        }

        public AUSTATE Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public AUType Type
        {
            get => _type;
            set
            {
                _type = value;
                // Changing the type discards the previous settings and builds a fresh config from
                // the current SerialNumber. In the AUType constructor SerialNumber is still 0 at
                // this point, because object initializers run after the constructor.
                DeviceCFG = new AW2DeviceConfig(_type, SerialNumber);
                // HasSettings and CFG are derived from Type, so their notifications are raised
                // here as well.
                OnPropertyChanged(nameof(HasSettings));
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(CFG));
            }
        }

        public uint SerialNumber { get; set; }

        public string Description { get; set; }

        public SNElement(AUType auType)
        {
            Type = auType;
        }

        /// <summary>
        /// Used when parsing a saved block: the backing field is set directly so the Type setter
        /// does not replace the parsed settings, and no change notifications are raised.
        /// </summary>
        public SNElement(AUType auType, byte[] data)
        {
            _type = auType;
            DeviceCFG = new AW2DeviceConfig(Type, data);
        }
    }

    /// <summary>
    /// Настройки адресного шлейфа
    /// </summary>
    public sealed class WireSettings : ConfigObjectBase
    {
        /// <summary>
        /// Size of the offset table alone: 256 entries of 2 bytes, one per address 0-255, with
        /// entry 0 never used for a device.
        /// </summary>
        public const int DATALENGTH = 512;

        /// <summary>
        /// Номер адресного шлейфа
        /// </summary>
        public byte WireNumber { get; set; }

        public uint ComplexID { get; set; }

        /// <summary>
        /// Принадлежность серийных номеров адресам этого шлейфа
        /// </summary>
        public List<SNElement> AUDevices { get; set; } = new List<SNElement>();

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        public WireSettings() : base(new byte[DATALENGTH])
        {
        }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="wireNumber"></param>
        public WireSettings(byte wireNumber) : base(new byte[DATALENGTH])
        {
            WireNumber = wireNumber;
        }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="data"></param>
        public WireSettings(byte[] data) : base(data)
        {
            getSerialNumbers();
        }

        /// <summary>
        /// Инициализация экземпляра
        /// </summary>
        /// <param name="serialNumbers"></param>
        public WireSettings(List<SNElement> serialNumbers) : base(new byte[DATALENGTH])
        {
            // Only the list is stored; Data stays a zeroed 512-byte block until Save is called.
            AUDevices = serialNumbers;
        }

        /// <summary>
        /// Формирует массив данных и сохраняет его.
        /// </summary>        
        /// <returns>Параметр, была ли успешно сохранена конфигурация.</returns>
        public bool Save()
        {
            var pntrArr = new List<byte>();
            var serialNmbrArr = new List<byte>();

            // Records are placed right after the offset table, so the first device record starts
            // at offset 512.
            var curPntr = (ushort)DATALENGTH;

            // Address 0 never holds a device, so its table entry is always written as zero.
            pntrArr.AddRange(BitConverter.GetBytes((ushort)0));

            // If GetDublicates finds anything, Save returns false before building anything, and
            // Data keeps its previous content.
            if (AUDevices.GetDublicates().Any())
            {
                return false;
            }

            int tryCount = 0;

            // Walks addresses 1-255 in order so the table index always equals the address; an
            // address without a device gets a zero offset.
            for (var i = 1; i < 256; i++)
            {
                var au = AUDevices.Find(e => e.Address == i);

                if (au == null)
                {
                    pntrArr.AddRange(BitConverter.GetBytes((ushort)0));
                    tryCount++;
                }
                else
                {
                    // A device with serial number 0 and type value 0 is treated as empty and gets
                    // a zero offset instead of a record.
                    if (au.SerialNumber == 0 && au.Type == byte.MinValue)
                    {
                        pntrArr.AddRange(BitConverter.GetBytes((ushort)0));
                        tryCount++;
                    }
                    else
                    {
                        pntrArr.AddRange(BitConverter.GetBytes(curPntr));
                        tryCount++;

                        // The header packs the low 24 bits of the serial number with the type in
                        // the top byte; for example serial 0x123456 with type value 5 gives
                        // 0x05123456.
                        au.DeviceCFG.SerialNumber = ((au.SerialNumber & 0xFFFFFF) | (uint)(byte)au.Type << 24);
                        var cfg = au.DeviceCFG.GetData();
                        serialNmbrArr.AddRange(cfg.Take(cfg.Length));

                        // The next record starts right after this one; for example if the first
                        // record is 12 bytes long, the second gets offset 524.
                        curPntr += (ushort)cfg.Length;
                    }
                }
            }

            var tempData = new byte[pntrArr.Count + serialNmbrArr.Count];

            if (tempData.Length > 0)
            {
                pntrArr.CopyTo(tempData, 0);
                serialNmbrArr.CopyTo(tempData, pntrArr.Count);
            }

            Data = new byte[tempData.Length];
            tempData.CopyTo(Data, 0);

            return true;
        }

        /// <summary>
        /// Устанавливает данные для этого массива байтов
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(byte[] data)
        {
            // Data is replaced and the device list is rebuilt from it, discarding any unsaved
            // edits to AUDevices.
            Data = data;
            getSerialNumbers();
        }

        /// <summary>
        /// Возвращает тип аналогово-адресного устройства
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public AUType GetAddressAnalogTCOType(byte address)
        {
            var el = AUDevices.Where(el => el.Address == address).FirstOrDefault();
            if (el != null)
            {
                return el.Type;
            }
            // Addresses with no device fall back to AUType.TCO.
            return AUType.TCO;
        }

        private void clearSerialNumbers()
        {
            AUDevices = new List<SNElement>();
        }

        private void getSerialNumbers()
        {
            // Starts from a new empty list, so parsing never merges with the previous devices.
            clearSerialNumbers();

            if (Data.Length == 0)
            {
                return;
            }

            // Reads the table entries for addresses 1-255; the address is the entry offset divided
            // by two, so offset 30 is address 15.
            for (var i = 2; i < DATALENGTH; i += 2)
            {
                var pointer = BitConverter.ToUInt16(Data, i);

                if (pointer == 0)
                {
                    continue;
                }

                var snData = new byte[4];

                // If the remaining bytes cannot hold a 4-byte header, the scan stops for all later
                // addresses, not just this one.
                if (Data.Length - pointer < 4)
                {
                    break;
                }

                Array.Copy(Data, pointer, snData, 0, 4);

                var serial = BitConverter.ToUInt32(snData, 0);
                // The top byte of the header selects the device type, and that type's size tells
                // how many settings bytes follow the header.
                var size = ((AUType)(serial >> 24)).GetSize();

                var destData = new byte[4 + size];

                // A record running past the end of Data is skipped, and the scan continues with
                // the next address.
                if (pointer + 4 + size > Data.Length)
                {
                    continue;
                }

                Array.Copy(Data, pointer, destData, 0, 4 + size);
                var addr = (byte)(i / 2);

                // The full record, header included, goes to the SNElement constructor that parses
                // it; Address and SerialNumber are then set from the table index and the header.
                AUDevices.Add(new SNElement(serial.GetSisType(), destData)
                {
                    Address = addr,
                    SerialNumber = serial.GetSerialNumber()
                });
            }
        }
    }
}
