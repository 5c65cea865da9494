/*
 * Represents a TCO that points to a script, built either from a raw byte record or from a script
 * ID and device serial number. Its display name is given or derived from the ID, and bytes 8 to 11
 * of its data are exposed as an additional parameter block.
 */
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using System.Collections.Generic;

namespace RubiconServer.Configurations.Areas
{
    public sealed class ScriptLink : TCO
    {
        /// <summary>
        /// создание новой ссылки на скрипт
        /// </summary>
        /// <param name="data">информация о ТСО (ссылке на скрипт)</param>
        public ScriptLink(byte[] data, string name = "") : base(data)
        {
            // Reads the identifier from the start of the data buffer.
            ObjSNID = new SNID(Data, 0);
            initName(name);
        }

        public ScriptLink(ushort scriptFullID, uint deviceID, string name = "") : base(TCOType.TCO_SCRIPT)
        {
            ID = scriptFullID;
            ObjSNID.SerialNumber = deviceID;
            initName(name);

            Usecase = TCUsecase.UNIVERSAL_OUTPUT;
        }

        private void initName(string name)
        {
            // The fallback uses the low 12 bits of ID: for example, 0x2003 becomes "Скрипт 3".
            _name = !string.IsNullOrEmpty(name) ? name : $"Скрипт {ID & 0xFFF}";
        }

        /// <summary>
        /// Rebuilt on each read, so the list holds exactly the current Usecase.
        /// </summary>
        public override IEnumerable<TCUsecase> AllowUseCases => new List<TCUsecase>() { Usecase };

        public override string ToString()
        {
            return _name;
        }

        public override string GetFirstName()
        {
            return ToString();
        }

        /// <summary>
        /// Дополнительные параметры (Смещение: 8, размер: 4)
        /// </summary>
        public override byte[] AdditionParams
        {
            get
            {
                var param = new byte[4];

                // Needs at least 12 bytes to reach offset 8 plus 4; shorter data yields four zero
                // bytes.
                if (Data.Length > 11)
                    System.Array.Copy(Data, 8, param, 0,4);

                return param;
            }
            set
            {
                // The write is skipped if either array is too short, and only the first four bytes
                // of value are copied.
                if (Data.Length > 11 && value.Length > 3)
                    System.Array.Copy(value, 0, Data, 8, 4);
            }
        }
    }
}
