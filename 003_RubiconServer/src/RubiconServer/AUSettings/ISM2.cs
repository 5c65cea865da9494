using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Utils;

namespace RubiconServer.AUSettings
{
    /// <summary>
    /// Settings block of an ISM2 module (6 bytes, Extensions.GetSize): the four relay timing bytes,
    /// then the presets byte (Preset1 in its low nibble, as ISM5); the bytes after it are kept as read.
    /// </summary>
    public class ISM2 : ISMBase
    {
        private readonly byte[] _data;

        public byte Preset1
        {
            get => _data[4].GetBits(0, 4);
            set => _data[4] = _data[4].SetBits(0, value, 4);
        }

        /// <summary>
        /// Presets default to 0b10001000 as in ISM5.
        /// </summary>
        public ISM2() : this(AUType.ISM2) { }

        protected ISM2(AUType type) : this(new byte[type.GetSize()])
        {
            _data[4] = 0b10001000;
        }

        public ISM2(byte[] data)
        {
            _data = data;
            Relay1On = data[0];
            Relay1Off = data[1];
            Relay2On = data[2];
            Relay2Off = data[3];
        }

        public override byte[] GetData()
        {
            _data[0] = Relay1On;
            _data[1] = Relay1Off;
            _data[2] = Relay2On;
            _data[3] = Relay2Off;
            return _data;
        }
    }

    /// <summary>
    /// ISM1: the ISM2 layout (6 bytes).
    /// </summary>
    public class ISM1 : ISM2
    {
        public ISM1() : base(AUType.ISM1) { }
        public ISM1(byte[] data) : base(data) { }
    }

    /// <summary>
    /// ISM4: the ISM2 layout plus one byte kept as read (7 bytes).
    /// </summary>
    public class ISM4 : ISM2
    {
        public ISM4() : base(AUType.ISM4) { }
        public ISM4(byte[] data) : base(data) { }
    }
}
