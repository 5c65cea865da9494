/*
 * Generic configuration file whose description shows its file id in lowercase hex, for example
 * 0x1a2b.
 */
using System;
using RubiconServer.Configurations;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class CfgFile : AbstractFile<ConfigObjectBase>
    {
        public override string Description => "Файл 0x" + ((ushort)FileID).ToString("x");
    }
}
