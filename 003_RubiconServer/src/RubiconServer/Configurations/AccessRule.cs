/*
 * Defines a base for access rules whose four-byte Data buffer stores a 16-bit ID in bytes 0–1 and
 * a time-zone number in byte 3. The object name lives only in memory and falls back to a fixed
 * placeholder string when empty.
 */
using System;
using System.Xml.Serialization;
using RubiconServer.Enums;
using RubiconServer.SNIDs;

namespace RubiconServer.Configurations
{
    public abstract class AccessRule : ConfigObjectBase
    {
        public const int DATALENGTH = 4;

        private string _objName;

        /// <summary>
        /// Each rule starts with a zero-filled four-byte buffer.
        /// </summary>
        protected AccessRule() : base(new byte[DATALENGTH])
        {
        }

        public ushort ID
        {
            get => BitConverter.ToUInt16(Data, 0);
            set => BitConverter.GetBytes(value).CopyTo(Data, 0);
        }

        public string ObjectName
        {
            get
            {
                if (!string.IsNullOrEmpty(_objName))
                    return _objName;
                return "[область]";
            }
            // Null or empty input stores the placeholder and raises no change notice, while any
            // other value raises PropertyChanged.
            set
            {
                if (string.IsNullOrEmpty(value))
                    _objName = "[область]";
                else
                {
                    _objName = value;
                    OnPropertyChanged(nameof(ObjectName));
                }
            }
        }

        public byte TimeZone
        {
            get => Data[3];
            set => Data[3] = value;
        }
    }
}
