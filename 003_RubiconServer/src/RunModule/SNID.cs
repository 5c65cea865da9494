/*
 * Models device identifiers built from a net device type, a serial number and a 16-bit NetID.
 * SNID.Create asks Utils.TryGetNetIDParams which system type a NetID belongs to. It returns a
 * TrainSNID or LadogaSNID for the two types that pack address fields into the NetID, a plain SNID
 * otherwise, and null when the NetID is not recognised. The subclasses add getters that unpack
 * NetID bits; NDID is a separate pair of driver and net IDs.
 */
using System;
using System.Collections.Generic;

namespace RunModule
{
    internal class LadogaSNID : SNID
    {
        /// <summary>
        /// The address getter adds 1 to the stored 5-bit field; the constructor stores address - 1.
        /// </summary>
        internal byte Address => (byte)(((NetID >> 7) & 0b11111) + 1);
        internal byte Element => (byte)((NetID >> 5) & 0b11);
        internal Protocol.LadogaDevTypes LadogaType => (Protocol.LadogaDevTypes)(NetID & 0b11111);

        /// <summary>
        /// Used by Create; the device type here is always RK, whatever type the raw identifier
        /// carried.
        /// </summary>
        internal LadogaSNID(ushort serial, ushort netID)
            : base(Protocol.SystemSNIDTypes.TALRALIA_WIRELESS, 0, Protocol.NetDevTypes.RK, serial, netID)
        { }
        /// <summary>
        /// NetID layout: bits 12 to 15 are set to 0xF, bits 7 to 11 hold the address minus 1, bits
        /// 5 to 6 the element and bits 0 to 4 the type. For example, address 3, element 1 and type
        /// 2 give 0xF122. Address 0 wraps to field 31 and reads back as 32. The type is OR'd
        /// unmasked, so it must fit in 5 bits.
        /// </summary>
        internal LadogaSNID(ushort serial, byte address, byte element, Protocol.LadogaDevTypes ladogaType)
            : base(Protocol.SystemSNIDTypes.TALRALIA_WIRELESS, 0, Protocol.NetDevTypes.RK, serial,
                 (ushort)((ushort)0xF0 << 8 | (((address - 1) & 0b11111) << 7) | ((element & 0b11) << 5) | (byte)ladogaType))
        { }

        public override string ToString()
        {
            return $"Ladoga SNID. Address: {Address:D3}, Elem: {Element:D2}), {LadogaType}";
        }
    }

    /// <summary>
    /// Уникальный идентификатор устройства (сопоставленый с номером устройства и типом)
    /// </summary>
    internal class NDID
    {
        /// <summary>
        /// Устройство, с которым логически (номеру) сопоставлен IP/DevId начальный номер устройства
        /// </summary>
        internal ushort DrvID { get; private set; }
        /// <summary>
        /// IP или DevID в системе и тактовый сетевой номер устройства
        /// </summary>
        internal ushort NetID { get; private set; }
        internal NDID(ushort drvID, ushort netID)
        {
            DrvID = drvID;
            NetID = netID;
        }
    }
    internal class SNID
    {
        internal Protocol.SystemSNIDTypes SystemType { get; private set; }
        /// <summary>
        /// Должен быть всегда = 0!
        /// </summary>
        internal ushort InnerIndex { get; private set; }
        internal Protocol.NetDevTypes NetType { get; private set; }
        /// <summary>
        /// Заводской номер устройства
        /// </summary>
        internal ushort Serial { get; private set; }
        internal ushort NetID { get; private set; }

        protected SNID(Protocol.SystemSNIDTypes systemType, ushort innerIndex, Protocol.NetDevTypes netType, ushort serial, ushort netID)
        {
            SystemType = systemType;
            InnerIndex = innerIndex;
            NetType = netType;
            Serial = serial;
            NetID = netID;
        }

        internal static readonly int RAW_LENGTH = 6;
        internal static SNID Empty = Create(0, 0);

        internal static SNID Create(Protocol.NetDevTypes netType, ushort serial, ushort netID)
        {
            if (!Utils.TryGetNetIDParams(netID, out var sysType, out var index))
            {
                System.Diagnostics.Trace.WriteLine($"Unable to unpack SNID (unknown NetID): {netID:X2} !!!!!");
                return null;
            }
            switch (sysType)
            {
                case Protocol.SystemSNIDTypes.ADDR_DEVICES_P2:
                    return new TrainSNID(netType, serial, netID);
                case Protocol.SystemSNIDTypes.TALRALIA_WIRELESS:
                    return new LadogaSNID(serial, netID);
                default:
                    return new SNID(sysType, index, netType, serial, netID);
            }
        }
        /// <summary>
        /// Unpacks the 32-bit value: bits 24 to 31 give the net type, bits 16 to 23 the high serial
        /// byte and bits 8 to 15 the low serial byte, while bits 0 to 7 are ignored. For example,
        /// 0x12345678 gives type 0x12 and serial 0x3456.
        /// </summary>
        internal static SNID Create(uint snDigit, ushort netID)
        {
            return Create(
                (Protocol.NetDevTypes)((snDigit >> 24) & 0xFF),
                (ushort)((ushort)((snDigit >> 16) & 0xFF) << 8 | (ushort)((snDigit >> 8) & 0xFF)),
                netID);
        }

        /// <summary>
        /// SystemType and InnerIndex are not compared.
        /// </summary>
        internal bool IsEqual(ushort serial, Protocol.NetDevTypes netDevType, ushort netID)
            => NetType == netDevType && Serial == serial && NetID == netID;

        /// <summary>
        /// Writes a 0 in place of InnerIndex, then the serial, the net type and, when full, the
        /// NetID: 4 or 6 bytes, the latter matching RAW_LENGTH. On a little-endian host this
        /// round-trips with Create(uint, ushort): serial 0x3456 with type 0x12 gives 00 56 34 12,
        /// read back as 0x12345600.
        /// </summary>
        internal List<byte> GetBytes(bool full)
        {
            var toSend = new List<byte>(
                new byte[] { 0 /*InnerIndex = 0 */});
            toSend.AddRange(BitConverter.GetBytes(Serial));
            toSend.Add((byte)NetType);
            if (full)
                toSend.AddRange(BitConverter.GetBytes(NetID));
            return toSend;
        }
        public override string ToString()
        {
            return $"Base SNID. [{SystemType} | {NetType}], sn {Serial}, netId {NetID:X4}";
        }
    }
    internal class TrainSNID : SNID
    {
        internal enum Trains : byte
        {
            Invalid = 0,
            A = 0xA,
            B = 0xB,
        }

        internal byte AUAddress => (byte)((NetID >> 4) & 0xFF);
        internal Trains AUTrain => (Trains)((NetID >> 12) & 0xF);
        internal byte AUElement => (byte)(NetID & 0xF);

        internal TrainSNID(Protocol.NetDevTypes netDevType, ushort serial, ushort netID)
            : base(Protocol.SystemSNIDTypes.ADDR_DEVICES_P2, 0, netDevType, serial, netID)
        { }
        /// <summary>
        /// NetID layout: bits 12 to 15 hold the train, bits 4 to 11 the address and bits 0 to 3 the
        /// element. For example, train A, address 5 and element 2 give 0xA052. AUTrain returns a
        /// value outside Trains when that nibble is not 0, 0xA or 0xB.
        /// </summary>
        internal TrainSNID(Protocol.NetDevTypes netType, ushort serial, Trains train, byte address, byte element)
            : base(Protocol.SystemSNIDTypes.ADDR_DEVICES_P2, 0, netType, serial, (ushort)(((byte)train) << 12 | address << 4 | (element & 0xF)))
        { }

        public override string ToString()
        {
            return $"AU Train: {AUTrain} (address: {AUAddress:D3}, elem: {AUElement:D2})";
        }
    }
}
