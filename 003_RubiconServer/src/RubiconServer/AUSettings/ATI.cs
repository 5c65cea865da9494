/*
 * Exposes fields of one settings byte through bit helpers: Temp through GetBits and SetBits at
 * position 0, and Disabled as the inverse of bit 7. Only that settings byte is serialized.
 */
using RubiconServer.Utils;

namespace RubiconServer.AUSettings
{
    public class ATI: AUDeviceBase
    {
        byte _b_1;
       
        byte _ati_settings;

        
        public byte Temp { get => _ati_settings.GetBits(0, 3); set => _ati_settings = _ati_settings.SetBits(0, value, 3); }

        /// <summary>
        /// Disabled is inverted, so a set bit 7 means the device is enabled.
        /// </summary>
        public bool Disabled { get => !_ati_settings.GetBit(7); set => _ati_settings = _ati_settings.SetBit(7, !value); }
        public ATI() { }
        public ATI(byte settings)
        {
            _ati_settings = settings;
        }

        public override byte[] GetData()
        {
            return new[] { _ati_settings };
        }
    }
}
