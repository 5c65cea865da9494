using System;

namespace RubiconServer.Enums
{
    [Flags]
    public enum AL_FLAG : byte
    {
        /// <summary>
        /// These flags are bits 0 and 1 of this byte, whatever bit position the comment text gives.
        /// </summary>
        AL_FLAG_DENY = 0x01, //17-й бит Запрет доступа  
        AL_FLAG_NET = 0x02,  //18-й бит запрет из сети  
    }
}
