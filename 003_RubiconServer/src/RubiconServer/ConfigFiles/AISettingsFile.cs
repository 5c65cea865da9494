/*
 * Packages the address-wire settings object as a binary configuration file. The file id and
 * handler id are fixed, and both constructors pass their argument straight to the base
 * constructor.
 */
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class AISettingsFile : AbstractFile<AISettings>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override FileID FileID => FileID.AI_CONF;
        public override ushort FileHID => 0xFFFF;
        public override string Description => "Настройки адресных шлейфов";

        public AISettingsFile(AISettings aiSettings) : base(aiSettings)
        {
        }

        public AISettingsFile(byte[] data) : base(data)
        {

        }


    }
}
