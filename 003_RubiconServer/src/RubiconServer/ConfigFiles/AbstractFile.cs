using System;
using System.Linq;
using System.Reflection;
using RubiconServer.Configurations;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// Base of the panel config files: the .rcf header fields and the payload of one config object.
    /// The byte[] constructor reads the 10-byte header that Utils.GetFileData writes:
    /// [0x0A][type][u16 payload length][u16 FileID][u16 FileHID][u16 version][payload].
    /// </summary>
    [Serializable]
    public abstract class AbstractFile<T> : IConfigFile<T> where T : ConfigObjectBase
    {
        private byte[] _fileData;
        private ushort? _fileDataSize;
        private ushort? _crc;

        public virtual FileID FileID { get; set; }
        public virtual ushort FileVersion { get; set; }
        public virtual FileType FileType { get; set; }
        public virtual ushort FileHID { get; set; }
        public virtual string Description => ConfigObject?.ToString();

        public T ConfigObject { get; protected set; }

        /// <summary>
        /// Payload length: the value set (header, panel file list, subclass), else the payload's.
        /// </summary>
        public virtual ushort FileDataSize
        {
            get => _fileDataSize ?? (ushort)(FileData?.Length ?? 0);
            set => _fileDataSize = value;
        }

        /// <summary>
        /// CRC-16 of the payload (the value the panel reports in its file list), unless one was set.
        /// </summary>
        public virtual ushort CRC
        {
            get => _crc ?? (FileData == null ? (ushort)0 : RunModule.Utils.CalcCrc(FileData.ToList()));
            set => _crc = value;
        }

        /// <summary>
        /// The object's current bytes; before there is an object, the bytes stored. Setting stores
        /// the bytes and builds T from them when T can be built from a byte[].
        /// </summary>
        public virtual byte[] FileData
        {
            get => ConfigObject?.GetData() ?? _fileData;
            set
            {
                _fileData = value;
                var ctor = typeof(T).IsAbstract ? null : typeof(T).GetConstructor(
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(byte[]) }, null);
                if (ctor != null)
                    ConfigObject = (T)ctor.Invoke(new object[] { value });
            }
        }

        protected AbstractFile() { }

        protected AbstractFile(T configObject)
        {
            ConfigObject = configObject;
        }

        /// <summary>
        /// Reads a whole .rcf file.
        /// </summary>
        protected AbstractFile(byte[] data)
        {
            var length = BitConverter.ToUInt16(data, 2);
            FileType = (FileType)data[1];
            FileID = (FileID)BitConverter.ToUInt16(data, 4);
            FileHID = BitConverter.ToUInt16(data, 6);
            FileVersion = BitConverter.ToUInt16(data, 8);
            FileDataSize = length;
            var payload = new byte[length];
            Array.Copy(data, Utils.Utils.FILEHEADERLEN, payload, 0, length);
            FileData = payload;
        }
    }
}
