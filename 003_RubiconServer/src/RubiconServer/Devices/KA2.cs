/*
 * Holds a KA2 device's configuration. After the header come an 8-byte AISettings block, a 2-byte
 * version, a 2-byte offset field, and then the serialized settings of wire 1 followed by those of
 * wire 2. Building from bytes first installs empty settings and then load parses the buffer;
 * SaveWireSettings goes the other way and rebuilds Data from the current objects. The offset field
 * stores where wire 2's bytes begin in the whole buffer, or 0 when there are none, and load uses
 * it to split the tail between the two wires.
 */
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.Text;

namespace RubiconServer.Devices
{
    public sealed class KA2 : NetDevice
    {
        private const int DATALENGTH = 12;

        /// <summary>
        /// Written into the version field on save; load reads that field but does not act on its
        /// value.
        /// </summary>
        private const ushort _wires_version = 1;

        public AISettings AISettings { get; set; }
        public WireSettings WireSetting1 { get; set; }
        public WireSettings WireSetting2 { get; set; }


        public KA2()
            : base(DATALENGTH)
        {
            setDefault();
        }

        public KA2(byte[] data)
            : base(data)
        {
            // Defaults come first, so a wire setting that load does not reach (on an early return)
            // stays an empty object instead of null.
            setDefault();

            load();
        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.KA2;
            }
        }

        private void setDefault()
        {
            AISettings = new AISettings();
            WireSetting1 = new WireSettings();
            WireSetting2 = new WireSettings();
        }

        private void load()
        {
            int curInd = 4;
            byte[] temp_data = new byte[8];
            Array.Copy(Data, curInd, temp_data, 0, temp_data.Length);
            AISettings = new AISettings(temp_data);

            curInd += temp_data.Length;
            // If the buffer ends right after the AI block, or right after the version and offset
            // fields, both wires keep their default settings.
            if (Data.Length <= curInd) return;
            BitConverter.ToUInt16(Data, curInd);
            curInd += 2;

            ushort dataCount = BitConverter.ToUInt16(Data, curInd);
            curInd += 2;

            if (Data.Length <= curInd) return;

            if (dataCount != 0)
            {
                // The offset is an absolute index into Data, so wire 2 takes every byte from that
                // index to the end.
                temp_data = new byte[Data.Length - dataCount];
                Array.Copy(Data, dataCount, temp_data, 0, temp_data.Length);

                WireSetting2 = new WireSettings(temp_data);
                WireSetting2.WireNumber = 2;
            }
            else
                temp_data = new byte[0];

            // Example: with Data.Length 32 and offset 26, wire 2 gets bytes 26..31 (6 bytes), and
            // wire 1 gets 32 − 16 − 6 = 10 bytes starting at index 16.
            temp_data = new byte[Data.Length - curInd - temp_data.Length];
            Array.Copy(Data, curInd, temp_data, 0, temp_data.Length);

            WireSetting1 = new WireSettings(temp_data);
            WireSetting1.WireNumber = 1;
        }

        public void SaveWireSettings()
        {
            // Assigning the AI or wire objects does not touch Data, so this method must run before
            // Data reflects those changes.
            var dataL = getDataLength();
            byte[] data = new byte[dataL];

            int curInd = 0;
            Array.Copy(Data, 0, data, curInd, HeaderSize);
            curInd += HeaderSize;

            Array.Copy(AISettings.GetData(), 0, data, curInd, 8);
            curInd += 8;

            BitConverter.GetBytes(_wires_version).CopyTo(data, curInd);

            curInd += 2; // Версия

            curInd += 2; //длина конфигурации второго провода 

            ushort conf2Len = 0;
            if (WireSetting2?.GetData() != null)
            {
                // Wire 2 starts after the header, the AI block, both 2-byte fields and wire 1's
                // bytes. When wire 2 has no data, the field stays 0, which load reads as no wire
                // 2.
                conf2Len = (ushort)(curInd + (WireSetting1?.GetData().Length ?? 0));
            }
            BitConverter.GetBytes(conf2Len).CopyTo(data, curInd - 2);

            if (WireSetting1?.GetData() != null)
            {
                Array.Copy(WireSetting1.GetData(), 0, data, curInd, WireSetting1.GetData().Length);
                curInd += WireSetting1.GetData().Length;
            }

            if (WireSetting2 != null && WireSetting2.GetData() != null)
            {
                Array.Copy(WireSetting2.GetData(), 0, data, curInd, WireSetting2.GetData().Length);
                curInd += (WireSetting2.GetData().Length);
            }

            // Data is replaced with a new array of exactly getDataLength bytes.
            Data = data;
        }

        private int getDataLength()
        {
            return NetDevice.HeaderSize + 
                8 +
                2 + //Версия
                2 + //Длина доп конфига
                (WireSetting1?.GetData()?.Length ?? 0) +
                (WireSetting2?.GetData()?.Length ?? 0);
        }
    }
}
