/*
 * Shared static helpers for the server, with no state besides constants. They pack a config file
 * into a headered byte block and marshal structs to and from bytes. They build short serial-number
 * command payloads, work on bits and little-endian values inside byte arrays, and read and write
 * Windows-1251 names. They also split full serial numbers, decode reader card identifiers into a
 * number and a display string, and convert numbers to and from padded BCD. The TCO builders create
 * each TCO with a type and an ID, then fill every TCO's AdditionParams from
 * TCOManager.GetUsecaseParams(tco.Usecase) as the last step before returning the list.
 */
using RubiconServer.AUSettings;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RubiconServer.Utils
{
    /// <summary>
    /// Static container for extension and helper methods; every method works only on its arguments,
    /// so calls may happen in any order.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Appended to the hex FileID by GetFileData to form a file name.
        /// </summary>
        public const string FILEEXTENTION = ".rcf";
        /// <summary>
        /// Version written into a pack whose FileVersion is still 0 when GetFileData serializes it.
        /// </summary>
        public const ushort FILEVERSION = 1;
        public const int FILEHEADERLEN = 10; // = Protocol.RbcFileHeaderSizes.PC, the header GetFileData writes

        #region Files

        /// <summary>
        /// Формирует массив данных по переданной структуре
        /// </summary>
        /// <param name="pack">Структура с данными</param>
        /// <param name="fileName">Имя файла, формируется на основе FileID</param>
        /// <returns>Массив</returns>
        public static byte[] GetFileData(ICongigFile pack, out string fileName)
        {
            // The block is assembled as marker, type, length, id, HID, version, then payload; the
            // length is inserted after id and HID are added, so list positions shift during the
            // build.
            List<byte> rawList = new List<byte>();

            // FileID is printed as lowercase hex with no leading zeros, so FileID 0x01A2 becomes
            // "1a2.rcf".
            fileName = $"{((ushort)pack.FileID):x}{FILEEXTENTION}";

            // A zero version counts as unset and is replaced with FILEVERSION on the caller's pack
            // object itself, so the pack keeps the new version after this call returns.
            if (pack.FileVersion == 0)
            {
                pack.FileVersion = FILEVERSION;
            }

            // Always the first byte of the block, ahead of the type byte.
            byte blockStartMarker = 0x0A;
            rawList.Add(blockStartMarker); // Индикатор начала блока для диспетчера
            // The length is the payload size only, read before any header byte exists, so the
            // header never counts toward it.
            var dataLength = pack.FileData.Length;
            // FileType is cast to a single byte at index 1.
            rawList.Add((byte)pack.FileType);

            // BitConverter uses the host byte order, which is little-endian on common hosts; the
            // same applies to the HID and version below.
            rawList.AddRange(BitConverter.GetBytes((ushort)pack.FileID)); // 2 бата id
            rawList.AddRange(BitConverter.GetBytes(pack.FileHID)); // 4 батов - crc32
            // The insert at index 2 lands right after the marker and type bytes and pushes the id
            // and HID already in the list two places right. The cast keeps only 16 bits, so a
            // 300-byte payload is stored as 0x2C, 0x01.
            rawList.InsertRange(2, BitConverter.GetBytes((ushort)dataLength)); // на 2 месте будет 2 байта длинны данных (длина без заголовка)
            rawList.AddRange(BitConverter.GetBytes(pack.FileVersion)); // 2 батов - версия
            // The payload follows the fixed header directly, with no trailer or checksum added
            // here.
            rawList.AddRange(pack.FileData); // данные
            return rawList.ToArray();
        }

        #endregion

        #region Convert

        /// <summary>
        /// Сериализует структуру в массив
        /// </summary>
        /// <param name="str">Объект (структура), который будет сериализован</param>
        /// <returns>Массив байтов</returns>
        internal static byte[] StructToByteArray(object str)
        {
            // A null argument yields null instead of throwing, so callers must handle a null
            // array.
            if (str == null)
            {
                return null;
            }

            // Marshal.SizeOf gives the size of the marshalled (unmanaged) layout, which is the
            // size of the byte array returned.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(str);
            IntPtr arrPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure whose fields would need freeing.
            System.Runtime.InteropServices.Marshal.StructureToPtr(str, arrPtr, false);
            byte[] byteArray = new byte[size];
            System.Runtime.InteropServices.Marshal.Copy(arrPtr, byteArray, 0, size);
            // The unmanaged block is released only after its bytes are copied into the managed
            // array.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(arrPtr);
            return byteArray;
        }

        /// <summary>
        /// Десериализация массива в структуру
        /// </summary>
        /// <param name="array">Массив байт</param>
        /// <param name="strType">Тип структуры</param>
        /// <returns>Объект типа</returns>
        internal static object ByteArrayToStruct(byte[] array, Type strType)
        {
            // The read length comes from the type's marshalled layout, not from the array. The
            // array must hold at least that many bytes, otherwise Marshal.Copy throws; extra bytes
            // after that size are ignored.
            var len = System.Runtime.InteropServices.Marshal.SizeOf(strType);

            var structPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);

            try
            {
                // создаем структуру из массива
                System.Runtime.InteropServices.Marshal.Copy(array, 0, structPtr, len);
                // The result is a boxed instance of strType, which callers cast to the struct
                // type.
                return System.Runtime.InteropServices.Marshal.PtrToStructure(structPtr, strType);
            }
            finally
            {
                // Runs after a successful read and after a failing copy alike, so the unmanaged
                // block is released on both paths.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(structPtr);
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Builds a 7-byte payload: command id 1 at byte 0, the four serial bytes at 1 to 4, the
        /// address at 5 and the type at 6.
        /// </summary>
        internal static byte[] GetStartData(uint serial, byte address, TalraliaType type)
        {
            byte[] data = new byte[7];
            data[0] = 1; // id команды

            // Serial bytes come from BitConverter in host byte order and fill indexes 1 to 4.
            BitConverter.GetBytes(serial).CopyTo(data, 1); // серийный номер
            data[5] = address; // Адрес
            // The type enum is truncated to one byte.
            data[6] = (byte)type; // Тип
            return data;
        }

        /// <summary>
        /// Builds a 5-byte payload with command id 2 followed by the four serial bytes and no
        /// address.
        /// </summary>
        internal static byte[] GetStopData(uint serial)
        {
            byte[] data = new byte[5];
            data[0] = 2; // id команды

            BitConverter.GetBytes(serial).CopyTo(data, 1); // серийный номер

            return data;
        }

        /// <summary>
        /// Builds a 6-byte payload with command id 3, the four serial bytes and the address at
        /// index 5.
        /// </summary>
        internal static byte[] GetRemoveData(uint serial, byte address)
        {
            byte[] data = new byte[6];
            data[0] = 3; // id команды
            BitConverter.GetBytes(serial).CopyTo(data, 1); // серийный номер
            data[5] = address;
            return data;
        }

        /// <summary>
        /// Builds a 5-byte payload with command id 4 followed by the four serial bytes, the same
        /// layout as GetStopData with a different command id.
        /// </summary>
        internal static byte[] GetEraseData(uint serial)
        {
            var data = new byte[5];
            data[0] = 4; // id команды

            BitConverter.GetBytes(serial).CopyTo(data, 1); // серийный номер

            return data;
        }

        #region Bits

        /// <summary>
        /// BitArray numbers a byte's bits from the least significant, so 0x05 gives true at index 0
        /// and 2. Index must be 0 to 7, or BitArray.Get throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool GetBit(this byte source, int index)
        {
            var bitarr = new System.Collections.BitArray(new byte[] { source });
            return bitarr.Get(index);
        }

        /// <summary>
        /// Extracts length bits starting at index and packs them from bit 0 upward. For 0xB4 (1011
        /// 0100), index 2 and length 3, bits 2, 3 and 4 are 1, 0, 1, so the result is 5. Index plus
        /// length must not exceed 8, since GetBit throws past bit 7.
        /// </summary>
        public static byte GetBits(this byte source, int index, int length)
        {
            var bits = new bool[length];

            for (var i = 0; i < length; i++)
            {
                bits[i] = GetBit(source, index + i);
            }

            // The bool array becomes a BitArray whose bit 0 is the first extracted bit; CopyTo
            // packs it into the single result byte, leaving higher bits zero.
            var bitarr = new System.Collections.BitArray(bits);
            var ret = new byte[1];
            bitarr.CopyTo(ret, 0);
            return ret[0];
        }

        /// <summary>
        /// Returns a new byte with the one bit changed; the caller's byte is a value and stays as
        /// it was. For example 0x00 with index 3 set to true returns 0x08.
        /// </summary>
        public static byte SetBit(this byte source, int index, bool value)
        {
            var bitarr = new System.Collections.BitArray(new byte[] { source });

            bitarr.Set(index, value);

            var ret = new byte[1];

            bitarr.CopyTo(ret, 0);

            return ret[0];
        }

        /// <summary>
        /// Copies the lowest length bits of value into source starting at bit index; value bits
        /// above length are ignored. For source 0xFF, index 4, value 0x02 and length 2, bit 4
        /// becomes 0 and bit 5 stays 1, giving 0xEF.
        /// </summary>
        public static byte SetBits(this byte source, int index, byte value, int length)
        {
            var ret = source;

            for (var i = index; i < index + length; i++)
            {
                // i - index walks value from its bit 0 while i walks source from bit index.
                ret = SetBit(ret, i, GetBit(value, i - index));
            }

            return ret;
        }
        #endregion

        #region Array helpers

        /// <summary>
        /// Always stores little-endian, low byte first, whatever the host order. Value 0x1234 at
        /// offset 0 gives 0x34, 0x12. If the second byte would fall past the end, nothing is
        /// written and no error is raised.
        /// </summary>
        public static void SetUshort(this byte[] data, int offset, ushort value)
        {
            if (data.Length > offset + 1)
            {
                data[offset] = (byte)(value & 0xFF);
                data[offset + 1] = (byte)((value >> 8) & 0xFF);
            }
        }

        /// <summary>
        /// Reads a little-endian ushort, so bytes 0x34, 0x12 give 0x1234. An offset too close to
        /// the end returns 0, which callers cannot tell apart from a stored zero.
        /// </summary>
        public static ushort GetUshort(this byte[] data, int offset)
        {
            if (data.Length > offset + 1)
            {
                // Shift binds tighter than OR, so the second byte is moved to the high half before
                // being combined with the first.
                return (ushort)(data[offset] | data[offset + 1] << 8);
            }

            return 0;
        }

        /// <summary>
        /// Копирует getLength байт из массива from в массив to
        /// </summary>
        /// <param name="from">Исходный массив</param>
        /// <param name="to">Целевой массив</param>
        /// <param name="fromOffset">С какого байта копировать из исходного</param>
        /// <param name="toOffset">С какого байта копировать сохранять в целевой</param>
        /// <param name="length">Сколько копируем</param>
        /// <returns>Количество скопированных байт</returns>
        public static int CopyArray(this byte[] from, byte[] to, int fromOffset = 0, int toOffset = 0, int? length = null)
        {
            // Returns how many bytes were copied, which may be less than requested; 0 means
            // nothing was copied.
            var copyLength = 0;
            if (from == null || to == null)
            {
                return copyLength;
            }

            if (length == null)
            {
                // With no length given, the default is the shorter array's length, chosen before
                // offsets are considered; the clamps below then trim it.
                copyLength = from.Length >= to.Length ? to.Length : from.Length;
            }
            else
            {
                copyLength = (int)length;
            }


            // Clamps so the read does not run past the source. For a 10-byte source, a 4-byte
            // target and fromOffset 8, the default 4 drops to 2, and 2 is returned.
            if (fromOffset + copyLength > from.Length)
            {
                copyLength = from.Length - fromOffset;
            }

            // Clamps again so the write fits in the target after toOffset. Both offsets must lie
            // within their arrays, or copyLength becomes negative and Array.Copy throws.
            if (toOffset + copyLength > to.Length)
            {
                copyLength = to.Length - toOffset;
            }

            Array.Copy(from, fromOffset, to, toOffset, copyLength);
            return copyLength;
        }


        /// <summary>
        /// Получает строку до символа окончания
        /// </summary>
        /// <param name="data"> Массив данных</param>
        /// <param name="offset"> Смещение</param>
        /// <returns></returns>
        public static string GetNillTerminatedString(byte[] data, int offset)
        {
            // Null data or an offset at or past the end returns an empty string.
            if (data != null && offset < data.Length)
            {
                var lenName = 0;
                // Counts bytes up to the first zero byte or the end of the array, so a string
                // running to the end of the buffer without a terminator is still read whole.
                for (var i = offset; i < data.Length; i++)
                {
                    if (data[i] == '\0') // 0 символ буфера
                    {
                        break;
                    }


                    lenName++;
                }
                // A zero byte right at offset gives length 0 and falls through to the empty
                // string.
                if (lenName > 0)
                {
                    // CodePagesEncodingProvider.Instance hands out the Windows-1251 encoding
                    // directly, without a global registration. Each byte maps to one character.
                    return new string(System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1251).GetChars(data, offset, lenName));
                }
            }

            return "";
        }

        /// <summary>
        /// Reads a length-prefixed name: the byte at offset is the character count and the text
        /// follows. Bytes 3, 'A', 'B', 'C' at offset 0 give "ABC"; this is the layout SetName
        /// writes when getLength is true.
        /// </summary>
        public static string GetName(byte[] data, int offset)
        {
            if (data != null && data.Length > offset)
            {
                var lenName = data[offset];
                // The count is one byte, so a prefixed name holds at most 255 characters; the
                // other overload returns "" when the text runs past the array.
                return GetName(data, offset + 1, lenName);
            }

            return "";
        }

        /// <summary>
        /// Decodes exactly length bytes as Windows-1251. The whole range must fit in the array,
        /// otherwise "" is returned rather than a partial string. Zero bytes inside the range stay
        /// in the string, unlike GetNillTerminatedString.
        /// </summary>
        public static string GetName(byte[] data, int offset, int length)
        {
            if (data != null && data.Length >= length + offset)
            {
                return new string(CodePagesEncodingProvider.Instance.GetEncoding(1251).GetChars(data, offset, length));
            }

            return "";
        }


        /// <summary>
        /// Возвращает массив байт в кодировке 1251. 
        /// Если getLength = false, то длину не пишем, нужно для имен у Областей, потому что это все дело записывается как widthstring имя.
        /// </summary>
        /// <param name="name"> Массив чаров</param>
        /// <param name="getLength"> Надо ли добавлять к выходному массиву байт длину входщей строки</param>
        /// <returns></returns>
        public static byte[] SetName(string name, bool getLength = false)
        {
            // A null or empty name gives either a single zero byte (a prefix saying length 0) or
            // an empty array, so both formats stay readable by the matching GetName call.
            if (string.IsNullOrEmpty(name))
            {
                return getLength ? new byte[1] : new byte[0];
            }

            // isLength is both the size of the prefix and the offset where encoded text starts.
            var isLength = getLength ? 1 : 0;

            // Windows-1251 is a single-byte code page, so one byte per character is enough.
            var buffer = new byte[name.Length + isLength];

            if (getLength)
            {
                // The prefix is the character count cast to one byte.
                buffer[0] = (byte)name.Length;
            }

            // At most 255 characters are encoded, written after the prefix when there is one. For
            // longer names the rest of the buffer stays zero.
            var a = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(name, 0, name.Length < 256 ? name.Length : 255, buffer, isLength);

            return buffer;
        }

        #endregion

        #region SISNet convert

        /// <summary>
        /// The top 8 bits of a full serial number hold the unit type, so 0x0A123456 gives type
        /// 0x0A.
        /// </summary>
        public static AUType GetSisType(this uint fullSN)
        {
            return (AUType)(fullSN >> 24);
        }

        /// <summary>
        /// The low 24 bits are the serial itself, so 0x0A123456 gives 0x123456.
        /// </summary>
        public static uint GetSerialNumber(this uint fullSN)
        {
            return fullSN & 0xFFFFFF;
        }
        #endregion

        #region Ладожские расширения

        /// <summary>
        /// Returns every element whose Address is shared with another, all members of each such
        /// group and not only the extra copies. Addresses 1, 2, 1 yield both elements with address
        /// 1. The query is deferred and runs again on each enumeration.
        /// </summary>
        public static IEnumerable<T> GetDublicates<T>(this IEnumerable<T> rawList) where T : SNElement
        {
            return rawList.GroupBy(au => au.Address).Where(g => g.Count() > 1).SelectMany(g => g);
        }
        #endregion

        #region Подсчет UserId и его преобразования

        /// <summary>
        /// Возвращает UserID в виде числа, и в output string
        /// </summary>
        /// <param name="identifierData">Данные из карты</param>
        /// <param name="idType">Тип ридера</param>
        /// <param name="result">строковое обозначение</param>
        /// <returns></returns>
        internal static ulong GetUserIdentifier(this byte[] identifierData, ReaderType idType, out string result)
        {
            // Unmatched reader types or data lengths leave the id at 0 and the string empty.
            result = string.Empty;
            ulong id = 0;
            switch (idType)
            {
                case ReaderType.Wiegand:
                    {
                        // Three Wiegand bytes are assembled little-endian. Bytes 0x39, 0x30, 0x7B
                        // give 0x7B3039, printed as "123 12345".
                        if (identifierData.Length == 3)
                        {
                            id |= (identifierData[0]);
                            id |= (uint)(identifierData[1] << 8);
                            id |= (uint)(identifierData[2] << 16);
                            result = GetWiegand26String(id);
                        }
                        else if (identifierData.Length == 5)
                        {
                            id |= (identifierData[0]);
                            id |= (uint)(identifierData[1] << 8);
                            id |= (uint)(identifierData[2] << 16);
                            // The int shift can set the sign bit for bytes from 0x80, but the cast
                            // to uint keeps the bit pattern and then widens without sign
                            // extension.
                            id |= (uint)(identifierData[3] << 24);
                            // Widening to ulong before shifting is needed: an int shifted by 32
                            // would not move, because C# masks the count to 5 bits.
                            id |= (ulong)identifierData[4] << 32;
                            result = GetWiegand44String(id);
                        }

                        break;
                    }
                case ReaderType.IButton:
                    {
                        // Eight iButton bytes are read big-endian: byte 0 becomes the top 8 bits
                        // and byte 7 the lowest.
                        if (identifierData.Length == 8)
                        {
                            var j = 0;
                            for (var i = 56; i >= 0; i -= 8)
                            {
                                id = id | ((ulong)identifierData[j] << i);
                                j++;
                            }

                            result = GetIButtonString(id);
                        }

                        break;
                    }
            }

            return id;
        }

        /// <summary>
        /// Lowercase hex without padding, so a leading zero byte vanishes: 0x00AB prints as "ab".
        /// </summary>
        public static string GetIButtonString(this ulong id)
        {
            return $"{id:x}";
        }

        /// <summary>
        /// Prints everything above bit 16 and the low 16 bits as two decimal numbers; 0x7B3039
        /// becomes "123 12345".
        /// </summary>
        public static string GetWiegand26String(this ulong id)
        {
            return $"{id >> 16} {(ushort)id}";
        }

        /// <summary>
        /// Prints everything above bit 32 and the low 32 bits in decimal; 0x0500000064 becomes "5
        /// 100".
        /// </summary>
        public static string GetWiegand44String(this ulong id)
        {
            return $"{id >> 32} {(uint)id}";
        }
        #endregion

        #region Конвертация

        /// <summary>
        /// Convert an <see cref="UInt64"/> to its binary-coded decimal equivalent.
        /// </summary>
        public static byte[] ToBcd(this ulong value)
        {
            // The limit is 16 nines because the eight result bytes hold two decimal digits each.
            if (value < 0 || value > 9999999999999999)
            {
                throw new ArgumentOutOfRangeException($"{nameof(value)}");
            }

            // Unused nibbles keep the value 0xA as padding; FromBcd skips or zeroes them when
            // reading back.
            byte[] ret = { 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA, 0xAA };

            // The digit count from the decimal text decides how many nibbles are written; 0 counts
            // as one digit.
            var digits = value.ToString().Length;

            // Digits are placed from the last byte backward, low nibble first and then high
            // nibble. For 1234 this gives AA AA AA AA AA AA 12 34.
            for (var i = ret.Length - 1; i >= 0; i--)
            {
                if (digits == 0)
                {
                    break;
                }


                // The low nibble takes the next digit while the high nibble is set to padding, so
                // an odd digit count leaves an A on top: 123 ends with A1 23.
                ret[i] = (byte)((value % 10) | 0xA0); // АА выражение
                value = value / 10;
                digits--;

                // Stopping here keeps the A padding in the high nibble of the last, odd-count
                // byte.
                if (digits == 0)
                {
                    break;
                }

                // The padding nibble is cleared before the second digit goes into the high half.
                ret[i] &= 0x0F;
                ret[i] |= (byte)((value % 10) << 4);
                value = value / 10;
                digits--;
            }

            return ret;
        }

        public static ulong FromBcd(this byte[] source)
        {
            // Decimal text is built byte by byte from the first byte, then parsed, so padding
            // bytes ahead of the digits add nothing to the value.
            var sb = new StringBuilder();

            for (var i = 0; i < source.Length; i++)
            {
                var b = source[i];
                var left = b >> 4;
                var right = b & 15;

                // A low nibble of 0xA marks a padding byte, and the whole byte is skipped,
                // including its high nibble.
                if (right == 10)
                {
                    continue;
                }

                // A high nibble of 0xA is the odd-count padding from ToBcd and reads as a leading
                // zero: A1 23 gives "0123", which parses as 123.
                if (left == 10)
                {
                    left = 0;
                }
                else if (left > 10 || right > 10)
                {
                    throw new ArgumentException($"One of the argument bytes was not in binary-coded decimal format: byte[{i}] = 0x{b:X2}.");
                }

                sb.Append($"{left}{right}");
            }

            // An empty array, or one made only of padding, gives "0", so the result is 0 rather
            // than a parse failure.
            if (sb.Length == 0)
            {
                sb.Append(0);
            }

            return ulong.Parse(sb.ToString());
        }

        #endregion

        #region TCO

        public static List<TCO> GetSystemTCOs(this NetDevice device)
        {
            // Only a PPK carries a version and periphery configuration; every other device passes
            // Unknown and null.
            PPKType ppkversion = PPKType.Unknown;
            PeripheryConf peri = null;

            if (device is PPK ppk)
            {
                ppkversion = ppk.PPKVersion;
                peri = ppk.PeripheryConf;
            }

            return getSystemTCOs(device, ppkversion, peri);
        }

        private static List<TCO> getSystemTCOs(NetDevice device, PPKType version = PPKType.Unknown, PeripheryConf periphery = null)
        {
            // The device type from the HID decides almost every block below; the blocks are
            // independent ifs, so one type can collect TCOs from several of them, in block order.
            NetDevType devType = device.HID.DeviceType;
            List<TCO> tcoList = new List<TCO>();

            // The runtime class is checked before the HID type, so an ArcherRrop returns only
            // these 33 inputs: 57344 (0xE000), 57408–57423 (0xE040–0xE04F) and 57472–57487
            // (0xE080–0xE08F).
            if (device is ArcherRrop)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 57344
                });
                for (ushort i = 57408; i <= 57423; i++)
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT)
                    {
                        ID = i
                    });
                }
                for (ushort i = 57472; i <= 57487; i++)
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT)
                    {
                        ID = i
                    });
                }

                // The early return skips the final loop, so AdditionParams must be filled here
                // too.
                foreach (TCO tco in tcoList)
                {
                    tco.AdditionParams = TCOManager.GetUsecaseParams(tco.Usecase);
                }

                return tcoList;
            }

            // KA2, RK and IBP12 get input 0x0020 whatever their version.
            if (devType is NetDevType.KA2 or NetDevType.RK or NetDevType.IBP12)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Есть питание
                {
                    ID = 0x0020
                });
            }

            if ((devType == NetDevType.PPK)
                || (devType == NetDevType.SKASH)
                || (devType == NetDevType.KA2)
                || (devType == NetDevType.PUO3)
                || (devType == NetDevType.PUO3R)
                || (devType == NetDevType.TI)
                || (devType == NetDevType.SKUP)
                || (devType == NetDevType.RK))
            {
                // For a PPK the version decides which of 0x0020 and 0x0160 apply: PPK_M, PPK_E or
                // a zero version get both, PPK_E_9 gets only 0x0160, and other versions get
                // neither.
                if (devType == NetDevType.PPK)
                {
                    if (version == PPKType.PPK_M || version == PPKType.PPK_E || version == 0)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Датчик напряжения
                        {
                            ID = 0x0020
                        });
                    }

                    if (version == PPKType.PPK_M || version == PPKType.PPK_E || version == PPKType.PPK_E_9 || version == 0)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Аккумулятор
                        {
                            ID = 0x0160
                        });
                    }
                }
                else
                {
                    // SKASH, KA2, PUO3, PUO3R, TI, SKUP and RK get input 0x0160, so KA2 and RK end
                    // up with both 0x0020 and 0x0160.
                    tcoList.Add(new TCO(TCOType.SYS_INPUT) // Аккумулятор
                    {
                        ID = 0x0160
                    });
                }
            }

            if (devType == NetDevType.BIS || devType == NetDevType.BIS_01 || devType == NetDevType.PUO3 || devType == NetDevType.PUO3R)
            {
                // BIS and BIS_01 get 64 indicators, 0x2001 to 0x2040; PUO3 and PUO3R get 0x2001
                // and 0x2002.
                int cnt = 64;
                if (devType == NetDevType.PUO3 || devType == NetDevType.PUO3R)
                {
                    cnt = 2;
                }
                for (int i = 1; i <= cnt; i++)
                {
                    tcoList.Add(new TCO(TCOType.SYS_BISINDICATOR) // чтобы определить какая лампочка сейчас светится
                    {
                        ID = (ushort)(0x2000 + i)
                    });
                }
            }


            if (devType == NetDevType.PPK)
            {
                // A PPK_E adds output 0x2101 only with a periphery config in mode 0 or Mode4; with
                // no config it gets no 0x2101 here.
                if (periphery != null)
                {
                    if (version == PPKType.PPK_E)
                    {
                        if (periphery.PeripheryMode == 0 || periphery.PeripheryMode == PeripheryMode.Mode4)
                        {
                            tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                            {
                                ID = 0x2101
                            });
                        }
                    }
                }

                // PPK_M, PPK_E_9 and a zero version get 0x2101 without looking at the periphery,
                // so no version gets it twice.
                if (version == PPKType.PPK_M || version == PPKType.PPK_E_9 || version == 0)
                {

                    tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // Звук
                    {
                        ID = 0x2101
                    });
                }
            }


            // SKASH gets outputs 0x2101 and 0x2102.
            if (devType == NetDevType.SKASH)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2101
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2102
                });
            }

            if (devType == NetDevType.KA2)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2101
                });
            }

            // SKIU01 gets outputs 0x2101 to 0x2104, the same set as SKIU02 and PPO01 below.
            if (devType == NetDevType.SKIU01)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2101
                });

                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2102
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2103
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2104
                });
            }

            if (devType == NetDevType.SKIU02)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 0-й выход
                {
                    ID = 0x2101
                });

                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 1-й выход
                {
                    ID = 0x2102
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 2-й выход
                {
                    ID = 0x2103
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 3-й выход
                {
                    ID = 0x2104
                });
            }

            // SKIU06 gets six outputs 0x2101–0x2106 and eight inputs 0x2801–0x2808.
            if (devType == NetDevType.SKIU06)
            {
                for (int i = 1; i <= 6; i++)
                {
                    tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // Выход
                    {
                        ID = (ushort)(0x2100 + i)
                    });
                }
                for (int i = 1; i <= 8; i++) // Входы Кпу_к1
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT)
                    {
                        ID = (ushort)(0x2800 + i)
                    });
                }
            }

            if (devType == NetDevType.PPO01)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 1-й выход
                {
                    ID = 0x2101
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 2-й выход
                {
                    ID = 0x2102
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 3-й выход
                {
                    ID = 0x2103
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // 4-й выход
                {
                    ID = 0x2104
                });
            }

            // SKUP's single output starts at 0x2100, not 0x2101 as for the other types.
            if (devType == NetDevType.SKUP)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT)
                {
                    ID = 0x2100
                });
            }

            // The 0x28xx inputs that follow depend on type: PPK_E_9, SKUP and KA2 get
            // 0x2801–0x2802, PPO01 gets 0x2801–0x2805, and TI gets 0x2801.
            if (devType == NetDevType.PPK && version == PPKType.PPK_E_9)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2801
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2802
                });
            }

            if (devType == NetDevType.SKUP)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2801
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2802
                });
            }

            if (devType == NetDevType.PPO01)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2801
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2802
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2803
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2804
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2805
                });
            }


            if (devType == NetDevType.PPK && version == PPKType.PPK_E)
            {
                // For PPK_E the periphery mode sets the inputs: mode 0 gives 0x2801–0x2804, Mode4
                // gives 0x2801–0x2802, Mode3 gives only 0x2801, and any other mode or a null
                // config gives none. The literal 0 converts to the enum implicitly.
                if (periphery != null)
                {
                    if (periphery.PeripheryMode == 0 || periphery.PeripheryMode == PeripheryMode.Mode3 || periphery.PeripheryMode == PeripheryMode.Mode4)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_кл-1
                        {
                            ID = 0x2801
                        });
                    }

                    if (periphery.PeripheryMode == 0 || periphery.PeripheryMode == PeripheryMode.Mode4)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_кл-2
                        {
                            ID = 0x2802
                        });
                    }

                    if (periphery.PeripheryMode == 0)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_кл-3
                        {
                            ID = 0x2803
                        });
                        tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_кл-4
                        {
                            ID = 0x2804
                        });
                    }

                }
            }

            if (devType == NetDevType.TI) // для схемы
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2801
                });
            }

            if (devType == NetDevType.KA2)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_к1
                {
                    ID = 0x2801
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_к2
                {
                    ID = 0x2802
                });
            }

            // PPK_E always gets outputs 0x2201 and 0x2202; 0x2203–0x2205 are added only when the
            // periphery mode is 0.
            if (devType == NetDevType.PPK && version == PPKType.PPK_E)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ1
                {
                    ID = 0x2201
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ2
                {
                    ID = 0x2202
                });
                if (version == PPKType.PPK_E && periphery != null)
                {
                    if (periphery.PeripheryMode == 0)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ3
                        {
                            ID = 0x2203
                        });
                        tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ4
                        {
                            ID = 0x2204
                        });
                        tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ5
                        {
                            ID = 0x2205
                        });
                    }
                }
            }

            if (devType == NetDevType.KA2)
            {
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ1
                {
                    ID = 0x2201
                });
                tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // ИУ2
                {
                    ID = 0x2202
                });
            }

            // PPK_M and a zero version get outputs 0x2301 and 0x2302.
            if (devType == NetDevType.PPK)
            {
                if (version == PPKType.PPK_M || version == 0)
                {
                    tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // Выход 1 ППК
                    {
                        ID = 0x2301
                    });
                    tcoList.Add(new TCO(TCOType.SYS_OUTPUT) // Выход 2 ППК
                    {
                        ID = 0x2302
                    });
                }
            }

            // KA2 gets inputs 0xA000 and 0xB000; PPK_E, PPK_M and a zero version get the same two
            // IDs below.
            if (devType == NetDevType.KA2)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход1 КУ2_КДУ
                {
                    ID = 0xA000
                });
                tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход1 КУ2_КДУ
                {
                    ID = 0xB000
                });
            }

            if (devType == NetDevType.PPK) // Дверь и запрос клавиш есть только у прибронированных ППК-М и очень старых ППК-Е
            {
                if (version == PPKType.PPK_E || version == PPKType.PPK_M || version == 0)
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_дв
                    {
                        ID = 0xA000
                    });

                    tcoList.Add(new TCO(TCOType.SYS_INPUT) // Вход Кпу_зксв
                    {
                        ID = 0xB000
                    });
                }
            }

            // PPK_M, PUO3 and PUO3R get one reader at 0x2501.
            if ((devType == NetDevType.PPK && version == PPKType.PPK_M) || (devType == NetDevType.PUO3 || devType == NetDevType.PUO3R))
            {
                // READER
                tcoList.Add(new TCO(TCOType.READER)
                {
                    ID = 0x2501
                });
            }

            // PPK_E with Mode2 or Mode3 gets SYS_AP 0x2411, and Mode3 also gets 0x2412. Mode4
            // instead gets two readers, 0x2501 and 0x2502. With no periphery config PPK_E gets
            // none of these.
            if (devType == NetDevType.PPK && version == PPKType.PPK_E)
            {
                if (periphery != null)
                {
                    if (periphery.PeripheryMode == PeripheryMode.Mode2 || periphery.PeripheryMode == PeripheryMode.Mode3)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_AP) // АО1
                        {
                            ID = 0x2411
                        });
                    }
                }

                if (periphery != null)
                {
                    if (periphery.PeripheryMode == PeripheryMode.Mode4)
                    {
                        // READER and READER
                        tcoList.Add(new TCO(TCOType.READER)
                        {
                            ID = 0x2501
                        });

                        tcoList.Add(new TCO(TCOType.READER)
                        {
                            ID = 0x2502
                        });
                    }

                    if (periphery.PeripheryMode == PeripheryMode.Mode3)
                    {
                        tcoList.Add(new TCO(TCOType.SYS_AP) // АО2
                        {
                            ID = 0x2412
                        });
                    }
                }
            }

            // KD2 gets four SYS_AP entries: 0x2411, 0x2412, 0x2421 and 0x2422.
            if (devType == NetDevType.KD2)
            {
                tcoList.Add(new TCO(TCOType.SYS_AP) // АО1
                {
                    ID = 0x2411
                });
                tcoList.Add(new TCO(TCOType.SYS_AP) // АО2
                {
                    ID = 0x2412
                });
                tcoList.Add(new TCO(TCOType.SYS_AP) // АО_Переносной_обогреватель
                {
                    ID = 0x2421
                });
                tcoList.Add(new TCO(TCOType.SYS_AP) // АО_Стационарный_обогреватель
                {
                    ID = 0x2422
                });
            }

            switch (devType)
            {
                case NetDevType.SKSHS01:
                case NetDevType.SKSHS02:
                case NetDevType.SKSHS04:
                case NetDevType.SKSHS16:
                    {
                        // Input counts: SKSHS01 has 4, SKSHS02 8, and SKSHS04 and SKSHS16 16 each,
                        // numbered from 0x2801; SKSHS16 gets 0x2801 to 0x2810.
                        int count = 0;
                        switch (devType)
                        {
                            case NetDevType.SKSHS01:
                                count = 4;
                                break;

                            case NetDevType.SKSHS02:
                                count = 8;
                                break;

                            case NetDevType.SKSHS04:
                                count = 16;
                                break;

                            case NetDevType.SKSHS16:
                                count = 16;
                                break;
                        }
                        for (int i = 1; i <= count; i++) // СКШС - входы
                        {
                            tcoList.Add(new TCO(TCOType.SYS_INPUT)
                            {
                                ID = (ushort)(0x2800 + i)
                            });
                        }

                        break;
                    }
            }


            // PPD01 gets inputs 0x2701–0x2708, while PPO01 below gets the single input 0x2700.
            if (devType == NetDevType.PPD01)
            {
                for (int i = 1; i <= 8; i++) // ППД-01 - входы
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT)
                    {
                        ID = (ushort)(0x2700 + i)
                    });
                }
            }

            if (devType == NetDevType.PPO01)
            {
                tcoList.Add(new TCO(TCOType.SYS_INPUT)
                {
                    ID = 0x2700
                });
            }


            // PPK_E, PPK_T and PPK_E_9 get input 0x1700.
            if (devType == NetDevType.PPK)
            {
                if (version == PPKType.PPK_E || version == PPKType.PPK_T || version == PPKType.PPK_E_9)
                {
                    tcoList.Add(new TCO(TCOType.SYS_INPUT)
                    {
                        ID = 0x1700
                    });
                }
            }

            // Every TCO built above gets its extra parameters from its Usecase, after all entries
            // have been added.
            foreach (TCO tco in tcoList)
            {
                tco.AdditionParams = TCOManager.GetUsecaseParams(tco.Usecase);
            }

            return tcoList;
        }

        public static IEnumerable<TCO> GetTCOsBySis(SNElement snEl, byte line)
        {
            // Units are handled in two ways: some cases add their TCOs directly, others only set
            // ainOut and ainMask so the loop after the switch adds ainOut TCOs for logical devices
            // 0 to ainOut-1.
            List<TCO> res = new List<TCO>();

            AUType sisAddr = snEl.Type;
            byte address = snEl.Address;
            // Stays 0 for types with no case, so an unknown unit type yields an empty list.
            int ainOut = 0;
            // ADDR_INPUT by default; only OSZ and MPT change it.
            TCOType ainMask = TCOType.ADDR_INPUT;
            switch (sisAddr)
            {
                case AUType.AR1:
                    ainOut = 1;
                    break;

                case AUType.ADPI:
                    ainOut = 1;
                    break;

                // AOPI gets six inputs at logical devices 0–5 from the shared loop; A2RPI gets two
                // and ARMINI four.
                case AUType.AOPI:
                    ainOut = 6;
                    break;

                case AUType.AVI:
                    ainOut = 1;
                    break;

                case AUType.A2DPI:
                    ainOut = 1;
                    break;
                case AUType.A2RPI:
                    ainOut = 2;
                    break;

                case AUType.ARMINI:
                    ainOut = 4;
                    break;
                case AUType.ISM1:
                case AUType.ISM2:
                case AUType.ISM4:
                case AUType.ISM5:
                    ainOut = 0;
                    // ISM1, ISM2, ISM4 and ISM5 get entry 0 as input, 1 and 2 as outputs, 3 as
                    // reader or input, 4–6 as inputs, and 7 as an input except on ISM5. That is 8
                    // TCOs, or 7 for ISM5.
                    res.Add(new TCO(TCOType.ADDR_INPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line),
                        AUType = sisAddr
                    }); // 0 статус ГЗ
                    res.Add(new TCO(TCOType.ADDR_OUTPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line, 1),
                        AUType = sisAddr
                    }); // 1 поправка (выход)
                    res.Add(new TCO(TCOType.ADDR_OUTPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line, 2),
                        AUType = sisAddr
                    }); // 2 выход внешний, этот проброс в СКШС

                    // Preset 9 turns logical device 3 of ISM1/ISM2/ISM4/ISM5 into a reader.
                    if ((snEl.CFG is ISM2 ism2 && ism2.Preset1 == 9) || (snEl.CFG is ISM5 ism5 && ism5.Preset1 == 9) || (snEl.CFG is ISM1 ism1 && ism1.Preset1 == 9) || (snEl.CFG is ISM4 ism4 && ism4.Preset1 == 9))
                    {
                        res.Add(new TCO(TCOType.READER)
                        {
                            ID = address.AddrGetAddressAnalogID(line, 3),
                            AUType = sisAddr
                        }); // 3 выход тревоги
                    }
                    else
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT)
                        {
                            ID = address.AddrGetAddressAnalogID(line, 3),
                            AUType = sisAddr
                        }); // 3 выход тревоги
                    }

                    //ВХОДЫ
                    for (int iel = 4; iel < 7; iel++)
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT)
                        {
                            ID = address.AddrGetAddressAnalogID(line, (byte)iel),
                            AUType = sisAddr
                        }); // 4 и 5 и 6 датчики но 0 является тампером
                    }
                    // ISM5 is the only type in this group without entry 7.
                    if (sisAddr != AUType.ISM5)
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT)
                        {
                            ID = address.AddrGetAddressAnalogID(line, 7),
                            AUType = sisAddr
                        }); // 7 ИКЗ
                    }
                    break;

                case AUType.A2ISM2:
                    ainOut = 0;
                    // A2ISM2 gets three TCOs: an input at entry 0 and outputs at 1 and 2.
                    res.Add(new TCO(TCOType.ADDR_INPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line),
                        AUType = sisAddr
                    }); // 0 статус тампера и геркона
                    res.Add(new TCO(TCOType.ADDR_OUTPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line, 1),
                        AUType = sisAddr
                    }); // 1 поправка (выход)
                    res.Add(new TCO(TCOType.ADDR_OUTPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line, 2),
                        AUType = sisAddr
                    }); // 2 выход внешний, этот проброс в СКШС

                    break;

                case AUType.AR5:
                    ainOut = 0;
                    // AR5 gets 12 TCOs: inputs at 0–8, entry 9 as reader or input, and entries 10
                    // and 11 created as ADDR_INPUT.
                    for (byte iel = 0; iel < 9; iel++)
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT)
                        {
                            ID = address.AddrGetAddressAnalogID(line, iel),
                            AUType = sisAddr
                        }); // 0-8 состояние входов
                    }

                    // This is a direct cast, not a pattern check, so CFG must be an AR5 instance;
                    // null or another class throws here.
                    if (((AR5)snEl.CFG).Preset5 == 9)
                    {
                        res.Add(new TCO(TCOType.READER)   // 9 выход тревоги
                        {
                            ID = address.AddrGetAddressAnalogID(line, 9),
                            AUType = sisAddr
                        });
                    }
                    else
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT) // 9 выход тревоги
                        {
                            ID = address.AddrGetAddressAnalogID(line, 9),
                            AUType = sisAddr
                        });
                    }

                    for (int iel = 10; iel < 12; iel++)
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT) // 10 и 11  выходы
                        {
                            ID = address.AddrGetAddressAnalogID(line, (byte)iel),
                            AUType = sisAddr
                        });
                    }
                    break;

                case AUType.IRS:
                    ainOut = 1;
                    break;

                case AUType.OSZ:
                    // OSZ is the only unit that uses the shared loop to make an output: one
                    // ADDR_OUTPUT at logical device 0.
                    ainMask = TCOType.ADDR_OUTPUT;
                    ainOut = 1;
                    break;

                case AUType.MKZ:
                    ainMask = TCOType.ADDR_INPUT;
                    ainOut = 1;
                    break;


                case AUType.MPT:
                    // Entry 0 is created while ainMask is still ADDR_INPUT; the reassignment right
                    // after it turns entries 1 to 10 into outputs. MPT gets 11 TCOs, and ainOut
                    // stays 0 so the loop adds none.
                    res.Add(new TCO(ainMask)
                    {
                        ID = address.AddrGetAddressAnalogID(line),
                        AUType = sisAddr
                    });
                    ainMask = TCOType.ADDR_OUTPUT;
                    for (int iel = 1; iel < 11; iel++)
                    {
                        res.Add(new TCO(ainMask)
                        {
                            ID = address.AddrGetAddressAnalogID(line, (byte)iel),
                            AUType = sisAddr
                        });
                    }
                    break;


                case AUType.AMK:
                    ainMask = TCOType.ADDR_INPUT;
                    ainOut = 1;
                    break;

                case AUType.ATI:
                    ainMask = TCOType.ADDR_INPUT;
                    ainOut = 1;
                    break;

                case AUType.ISM220:
                    // ISM220 gets six TCOs: an input at 0, an output at 1 and inputs at 2–5.
                    res.Add(new TCO(TCOType.ADDR_INPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line),
                        AUType = sisAddr
                    }); // 0 статус тампера
                    res.Add(new TCO(TCOType.ADDR_OUTPUT)
                    {
                        ID = address.AddrGetAddressAnalogID(line, 1),
                        AUType = sisAddr
                    }); // 1 таблетка
                    for (var iel = 2; iel < 6; iel++)
                    {
                        res.Add(new TCO(TCOType.ADDR_INPUT)
                        {
                            ID = address.AddrGetAddressAnalogID(line, (byte)iel),
                            AUType = sisAddr
                        }); // 2,3,4,5 датчики
                    }
                    break;

            }

            // Each TCO takes its ID from the unit address, the line and the logical device index
            // through AddrGetAddressAnalogID.
            for (var id = 0; id < ainOut; id++)
            {
                res.Add(new TCO(ainMask)
                {
                    AUType = sisAddr,
                    ID = address.AddrGetAddressAnalogID(line, (byte)id)
                });
            }

            // Extra parameters are filled the same way for TCOs from both the direct cases and the
            // shared loop.
            foreach (TCO tco in res)
            {
                tco.AdditionParams = TCOManager.GetUsecaseParams(tco.Usecase);
            }

            return res;
        }
        #endregion

        #region Другие помощники

        public static string GetTCONameByType(AUType sisAddr, ushort snidID)
        {
            StringBuilder tcoName = new StringBuilder();
            string unknowSubuTxt = "Неизв. подустр.";
            // Address, line and logical device are all taken from the packed snidID by extension
            // methods.
            byte mAddr = snidID.GetAddressFromSNID();
            byte lineAddr = snidID.AddrGetLineNumber();
            byte lDevice = snidID.AddrGetLogicalDevice();

            tcoName.Append(sisAddr.GetString());
            tcoName.Append(" ");
            tcoName.Append(mAddr);
            if (lineAddr == 2)
            {
                tcoName.Append("(");
                tcoName.Append(lineAddr);
                tcoName.Append(")");
            }
            switch (sisAddr)
            {
                // AR1, ADPI, MKZ, A2DPI and AVI add nothing after the address, and types with no
                // case here do the same.
                case AUType.AR1:
                    tcoName.Append("");
                    break;

                case AUType.ADPI:
                    tcoName.Append("");
                    break;

                case AUType.AOPI:
                    tcoName.Append(" ");
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Тампер");
                            break;

                        case 1:
                            tcoName.Append("ИК");
                            break;

                        case 2:
                            tcoName.Append("1.1");
                            break;

                        case 3:
                            tcoName.Append("1.2");
                            break;

                        case 4:
                            tcoName.Append("2.1");
                            break;

                        case 5:
                            tcoName.Append("2.2");
                            break;

                        default:
                            tcoName.Append(unknowSubuTxt);
                            tcoName.Append("(");
                            tcoName.Append(lDevice);
                            tcoName.Append(")");
                            break;
                    }
                    break;

                case AUType.A2RPI:
                    tcoName.Append(" ");
                    // A2RPI names only devices 0 and 1; other devices end with just the trailing
                    // space and no unknown-device marker.
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Ручной извещатель");
                            break;

                        case 1:
                            tcoName.Append("Изолятор КЗ");
                            break;
                    }
                    break;


                case AUType.MKZ:
                    tcoName.Append("");
                    break;

                case AUType.A2DPI:
                    tcoName.Append("");
                    break;

                case AUType.AVI:
                    tcoName.Append("");
                    break;

                case AUType.ARMINI:
                    tcoName.Append(" ");
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("1.1");
                            break;

                        case 1:
                            tcoName.Append("1.2");
                            break;

                        case 2:
                            tcoName.Append("2.1");
                            break;

                        case 3:
                            tcoName.Append("2.2");
                            break;

                        default:
                            tcoName.Append(unknowSubuTxt);
                            tcoName.Append("(");
                            tcoName.Append(lDevice);
                            tcoName.Append(")");
                            break;
                    }
                    break;

                case AUType.A2ISM2:
                    tcoName.Append(" ");
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Тампер");
                            break;

                        case 1:
                            tcoName.Append("Реле 1");
                            break;
                        case 2:
                            tcoName.Append("Реле 2");
                            break;

                        case 3:
                            tcoName.Append("Геркон");
                            break;
                        default:
                            tcoName.Append(unknowSubuTxt);
                            tcoName.Append("(");
                            tcoName.Append(lDevice);
                            tcoName.Append(")");
                            break;
                    }
                    break;

                case AUType.ISM1:
                case AUType.ISM2:
                case AUType.ISM4:
                case AUType.ISM5:
                    tcoName.Append(" ");
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Тампер");
                            break;

                        case 1:
                            // On ISM5, devices 1 and 2 are named as outputs; on ISM1, ISM2 and
                            // ISM4 they are named as relays.
                            if (sisAddr == AUType.ISM5)
                            {
                                tcoName.Append("Выход 1");
                            }
                            else
                            {
                                tcoName.Append("Реле 1");
                            }

                            break;

                        case 2:
                            if (sisAddr == AUType.ISM5)
                            {
                                tcoName.Append("Выход 2");
                            }
                            else
                            {
                                tcoName.Append("Реле 2");
                            }

                            break;

                        case 3:
                            tcoName.Append("1.1");
                            break;

                        case 4:
                            tcoName.Append("1.2");
                            break;

                        case 5:
                            tcoName.Append("2.1");
                            break;

                        case 6:
                            tcoName.Append("2.2");
                            break;

                        case 7:
                            tcoName.Append("Изолятор КЗ");
                            break;

                        default:
                            tcoName.Append(unknowSubuTxt);
                            tcoName.Append("(");
                            tcoName.Append(lDevice);
                            tcoName.Append(")");
                            break;
                    }
                    break;

                case AUType.AR5:
                    tcoName.Append(" ");
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Тампер");
                            break;

                        case 1:
                            tcoName.Append("1.1");
                            break;

                        case 2:
                            tcoName.Append("1.2");
                            break;

                        case 3:
                            tcoName.Append("2.1");
                            break;

                        case 4:
                            tcoName.Append("2.2");
                            break;

                        case 5:
                            tcoName.Append("3.1 (акт.)");
                            break;

                        case 6:
                            tcoName.Append("3.2 (акт.)");
                            break;

                        case 7:
                            tcoName.Append("4.1");
                            break;

                        case 8:
                            tcoName.Append("4.2");
                            break;

                        case 9:
                            tcoName.Append("5.1");
                            break;

                        case 10:
                            tcoName.Append("5.2");
                            break;

                        case 11:
                            tcoName.Append("Изолятор КЗ");
                            break;

                        default:
                            tcoName.Append(unknowSubuTxt);
                            tcoName.Append("(");
                            tcoName.Append(lDevice);
                            tcoName.Append(")");
                            break;
                    }
                    break;

                case AUType.IRS:
                    tcoName.Append(" ");
                    // IRS and OSZ add nothing for device 0, leaving a trailing space; any other
                    // device is named with unknowSubuTxt and its number in brackets.
                    if (lDevice != 0)
                    {
                        tcoName.Append(unknowSubuTxt);
                        tcoName.Append("(");
                        tcoName.Append(lDevice);
                        tcoName.Append(")");
                    }
                    break;

                case AUType.OSZ:
                    tcoName.Append(" ");
                    if (lDevice != 0)
                    {
                        tcoName.Append(unknowSubuTxt);
                        tcoName.Append("(");
                        tcoName.Append(lDevice);
                        tcoName.Append(")");
                    }
                    break;

                case AUType.MPT:
                    tcoName.Append(" ");
                    if (lDevice == 0)
                    {
                        tcoName.Append("Тампер");
                    }
                    else
                    {
                        // Every MPT device besides 0 is named by its number, so device 4 becomes
                        // "Выход 4".
                        tcoName.Append("Выход " + lDevice.ToString());
                    }

                    break;

                case AUType.ISM220:
                    tcoName.Append(" ");
                    // ISM220 has no case for device 1, so that device ends with just the trailing
                    // space.
                    switch (lDevice)
                    {
                        case 0:
                            tcoName.Append("Тампер");
                            break;

                        case 2:
                            tcoName.Append("1.1");
                            break;

                        case 3:
                            tcoName.Append("1.2");
                            break;

                        case 4:
                            tcoName.Append("2.1");
                            break;

                        case 5:
                            tcoName.Append("2.2");
                            break;
                    }
                    break;

            }

            return tcoName.ToString();
        }

        internal static string GetNameFromFileId(FileID fileId)
        {
            // Values outside the enum get a generic name with uppercase hex, so 0x1A2 gives "Файл
            // 1A2.rcf" while GetFileData writes the file as "1a2.rcf".
            if (!Enum.IsDefined(typeof(FileID), fileId))
            {
                return $"Файл {fileId:X}.rcf";
            }

            return fileId.GetString();
        }

        /// <summary>
        /// Returns the first and last ID for the six file kinds that hold numbered objects; any
        /// other FileID gives null, which callers must check.
        /// </summary>
        public static Tuple<ushort, ushort> GetIds(FileID request)
        {
            switch (request)
            {
                case FileID.AREAS:
                    return Tuple.Create(Area.FIRST_AREA_ID, Area.LAST_AREA_ID);
                case FileID.ACCESSLEVELS:
                    return Tuple.Create(AccessLevel.FIRST_AL, AccessLevel.LAST_AL);
                case FileID.SCRIPTS:
                    return Tuple.Create(Script.FIRST_FILE_ID, Script.LAST_FILE_ID);
                case FileID.TIMEZONES:
                    return Tuple.Create(Configurations.CalendarAndTimeZones.TimeZone.FIRST_TZ, Configurations.CalendarAndTimeZones.TimeZone.LAST_TZ);
                case FileID.IP_DEVICES:
                    return Tuple.Create(IpDeviceBase.FIRST_FILE_ID, IpDeviceBase.LAST_FILE_ID);
                case FileID.NET_DEVICES:
                    return Tuple.Create(NetDevice.FIRST_DEVICE_ID, NetDevice.LAST_DEVICE_ID);
            }
            return null;
        }

        /// <summary>
        /// Create a typed File from a byte array
        /// </summary>
        /// <typeparam name="T">Type of File - must implement IConfigFile&lt;ConfigObjectBase&gt; and contain default constructor</typeparam>
        /// <param name="data">File data</param>
        /// <param name="file">new typed instance</param>
        public static void CreateFile<T>(this byte[] data, out T file) where T : IConfigFile<ConfigObjectBase>
        {
            // Activator receives the byte array as a single constructor argument, so T needs a
            // public constructor that takes a byte[].
            try
            {
                file = (T)Activator.CreateInstance(typeof(T), data);
            }
            catch
            {
                file = default;
            }
        }
        #endregion
        #endregion
    }
}
