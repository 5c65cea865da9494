/*
 * Module type with no settings: both constructors store nothing, and GetData returns an empty
 * array.
 */
using System;

namespace RubiconServer.AUSettings
{
    public class OSZ : AUDeviceBase
    {
        public OSZ()
        {
            
        }
        public OSZ(byte[] data)
        {

        }

        public override byte[] GetData()
        {
            return Array.Empty<byte>();
        }
    }
}
