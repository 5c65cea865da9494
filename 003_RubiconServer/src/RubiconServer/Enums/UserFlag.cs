/*
 * Combinable user bits that mark which credentials and details are present, plus storage and
 * logging marks. For example, PIN with name gives 0x08 | 0x40 = 0x48.
 */
using System;

namespace RubiconServer.Enums
{
    [Flags]
    public enum UserFlag : ushort
    {
        AC_FLAG_PIN_PRESENT = 0x08,
        AC_FLAG_IBUTTON_PRESENT = 0x10,
        AC_FLAG_WIEGAND_PRESENT = 0x20,
        AC_FLAG_NAME_PRESENT = 0x40,
        AC_FLAG_PHONE_PRESENT = 0x80,
        AC_FLAG_GUARD_CHECK = 0x100,

        AC_FLAG_STORED_LOCALLY = 0x4000,
        AC_FLAG_LOG_IN_CONSOLE = 0x8000,
    }
}
