/*
 * Flag set of nine event classes, one bit each from 1 to 256. Because 256 does not fit in a byte,
 * the enum needs a 16-bit base.
 */
using System;

namespace RubiconServer.Enums
{
    [Flags]
    public enum PhoneFilter : ushort
    {
        Fires = 1,
        Alarms = 2,
        Faults = 4,
        Denied = 8,
        Access = 16,
        Arm = 32,
        Disarm = 64,
        APMode = 128,
        Bypass = 256,
    }
}
