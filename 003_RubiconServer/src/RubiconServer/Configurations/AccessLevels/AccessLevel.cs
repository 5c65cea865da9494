using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;

namespace RubiconServer.Configurations.AccessLevels
{
    /// <summary>
    /// Уровень доступа.
    /// </summary>
    public sealed class AccessLevel : ConfigObjectBase 
    {
        /// <summary>
        /// Header layout: ushort rule count, name length byte, flags byte. It is followed by 4-byte
        /// rules and then the encoded name.
        /// </summary>
        public const int DATALENGTH = 4;

        /// <summary>
        /// Первый адрес уровней доступа.
        /// </summary>
        public const ushort FIRST_AL = 0x6000;

        /// <summary>
        /// Последний адрес уровней доступа.
        /// </summary>
        public const ushort LAST_AL = 0x60FF;
        
        private string _name;            

        /// <summary>
        /// Идентификатор файла с базовыми данными уровня в общем каталоге конфигурации.
        /// </summary>
        public ushort FileID
        {
            get
            {
                // FileID combines the base with the level number. For example, level 5 gives
                // 0x6005, which stays within FIRST_AL..LAST_AL for every byte ID.
                return (ushort)((FIRST_AL) | ID);
            }
        }

        /// <summary>
        /// Номер уровня доступа (с нулевого).
        /// </summary>
        public byte ID { get; set; }

        /// <summary>
        /// Флаги уровня доступа.
        /// </summary>
        private AL_FLAG Flags { get; set; }

        /// <summary>
        /// Запрещающий уровень доступа
        /// </summary>
        public bool IsDeny
        {
            get
            {
                return (this.Flags & AL_FLAG.AL_FLAG_DENY) == AL_FLAG.AL_FLAG_DENY;
            }
            set
            {
                if (value)
                {
                    this.Flags |= Enums.AL_FLAG.AL_FLAG_DENY;
                }
                else
                {
                    this.Flags &= ~AL_FLAG.AL_FLAG_DENY;
                }
            }
        }

        /// <summary>
        /// Имя УД.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(this._name))
                {
                    this._name = getDefaultName();
                }

                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Правила, ассоциируемые с уровнем доступа.
        /// </summary>
        public List<AccessRule> AccessRules { get; } = new List<AccessRule>();

        #region Конструкторы.

        /// <summary>
        /// Создает экземпляр класса AccessLevel.
        /// </summary>
        /// <param name="id">Идентификатор уровня доступа.</param>
        public AccessLevel(byte id) : base(new byte[DATALENGTH])
        {
            ID = id;
        }

        /// <summary>
        /// Создает экземпляр класса AccessLevel.
        /// </summary>
        /// <param name="data">Массив байт</param>        
        public AccessLevel(byte[] data) : base(data)
        {            
            setData();
        }

        #endregion

        #region Переопределенные методы.

        /// <summary>
        /// Устанавливает данные для данного экземпляра класса AccessLevel.
        /// </summary>
        /// <param name="data">Массив байт</param>
        public override void SetData(byte[] data)
        {
            base.SetData(data);

            setData();
        }

        /// <summary>
        /// Возвращает массив байт полученных из данного экземпляра класса AccessLevel.
        /// </summary>
        /// <returns>Массив байт</returns>
        public override byte[] GetData()
        {
            var name = Utils.Utils.SetName(this.Name, false);

            // A rule count above 65535 or a name longer than 255 bytes would be truncated in the
            // header.
            int rulesCount = AccessRules?.Count ?? 0;
            byte[] returnData = new byte[DATALENGTH + rulesCount * 4 + name.Length];

            int curPointer = 0;

            BitConverter.GetBytes((ushort)rulesCount).CopyTo(returnData, curPointer);
            curPointer += 2;

            returnData[curPointer] = (byte)name.Length;
            curPointer++;

            returnData[curPointer] = (byte)Flags;
            curPointer++;

            for (int i = 0; i < rulesCount; i++)
            {
                AccessRules?[i].GetData().CopyTo(returnData, curPointer + i * 4);
            }

            if (name.Length > 0)
            {
                name.CopyTo(returnData, curPointer + rulesCount * 4);
            }

            return returnData;
        }

        /// <summary>
        /// Возвращает строковое представление данного экземпляра класса AccessLevel.
        /// </summary>
        /// <returns>Строковое представление экземпляра класса AccessLevel</returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Приватные методы.

        /// <summary>
        /// Распаковывает массив байт в параметры текущего экземпляра класса AccessLevel.
        /// </summary>
        private void setData()
        {
            if (this.Data == null || this.Data.Length < DATALENGTH)
            {
                return;
            }

            // The rules are rebuilt from Data each time. Flags and the name are overwritten only
            // when present.
            AccessRules.Clear();

            var rulesCount = BitConverter.ToUInt16(this.Data, 0);
            var nameSize = this.Data[2];
            Flags = (AL_FLAG)this.Data[3];

            // Each rule is four bytes and begins with its target address as a ushort.
            for (int i = DATALENGTH; i < (DATALENGTH + rulesCount * 4); i += 4)
            {
                var tempArr = new byte[4];

                // This guard does not cover a rule cut short at the end of the buffer, so i + 4
                // can still pass Data.Length on the copy below.
                if (this.Data.Length < i)
                {
                    break;
                }

                Array.Copy(this.Data, i, tempArr, 0, tempArr.Length);
                ushort psiAddress = BitConverter.ToUInt16(tempArr, 0);

                // Only area rules (0x4000..0x4FFF) are kept. Rules of any other kind are dropped,
                // so a round trip through GetData removes them.
                if (psiAddress >= 0x4000 && psiAddress <= 0x4FFF) //AccessRule_Area
                {
                    AccessRules.Add(new AccessRule_Area(tempArr));
                    
                    continue;
                }
            }

            if (nameSize != 0)
            { 
                var startName = DATALENGTH + rulesCount * 4;
                // The name is read from after the rules to the end of the buffer, not by the
                // stored length.
                Name = Utils.Utils.GetName(this.Data, startName, this.Data.Length - startName);
            }
        }

        private string getDefaultName()
        {
            // Level 0 is the default level and gets the default name.
            if (ID > 0)
            {
                return "УД " + ID;
            }

            return "УД по умолчанию";
        }
        #endregion
    }
}
