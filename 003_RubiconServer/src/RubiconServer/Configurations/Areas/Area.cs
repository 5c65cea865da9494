using System;
using System.Collections.Generic;
using System.Text;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Utils;
using System.Linq;

namespace RubiconServer.Configurations.Areas
{
    /// <summary>
    /// Sixteen-byte record: offsets 0 to 13 hold seven little-endian ushort timing fields, byte 14
    /// holds console and restore flags, and byte 15 is not read or written here.
    /// </summary>
    public sealed class Area : ConfigObjectBase
    {
        /// <summary>
        /// минимальное количество байт, необходимое для хранения информации об области
        /// </summary>
        public static readonly int DATALENGTH = 16;

        /// <summary>
        /// первый идентификатор области
        /// </summary>
        public const ushort FIRST_AREA_ID = 0x4001;

        /// <summary>
        /// первое смещение до идентификатора области в файле
        /// </summary>
        public const ushort FIRST_INDEX = 0x4000;

        /// <summary>
        /// последний идентификатор области
        /// </summary>
        public const ushort LAST_AREA_ID = 0x4FFF;

        /// <summary>
        /// создает область на основе массива байт
        /// </summary>
        /// <param name="data">информация об области</param>
        public Area(byte[] data) : base(data)
        {
            // The SNID is read from the start of the same buffer that the timing properties read
            // at offset 0, so both views share those bytes.
            _snid = new SNID(data, 0);
        }

        /// <summary>
        /// создает область с заданным идентификатором
        /// </summary>
        /// <param name="areaID">идентификатор области</param>
        public Area(ushort areaID) : base(new byte[DATALENGTH])
        {
            // Defaults must be written before AreaID, because setDefaultProperties replaces _snid
            // and would discard an ID set earlier.
            setDefaultProperties();
            AreaID = areaID;
        }

        private SNID _snid;

        /// <summary>
        /// A SNID whose Data is null is ignored, so the current identifier stays in place.
        /// </summary>
        public override SNID ObjSNID
        {
            get => _snid;
            set
            {
                if (value.Data != null)
                    _snid = value;
            }
        }

        /// <summary>
        /// устанавливает абонентские ТСО области
        /// </summary>
        public IEnumerable<TCO> TCOs
        {
            get => _tcos;
            // The sequence is copied into a new list, so later changes to the caller's sequence do
            // not reach this area.
            internal set => _tcos = value.ToList();
        }


        /// <summary>
        /// получает количество абонентских ТСО области
        /// </summary>
        public int TcoCount => _tcos.Count;

        protected override ConfigType ConfigType => ConfigType.ZONE;

        public TCUsecase UCase => TCUsecase.AREA_LINK;
        /// <summary>
        /// устанавливаает список идентификаторов родительских областей, которые были считаны из файла
        /// </summary>
        public List<ushort> ParentsIds { get; } = new List<ushort>();

        #region Свойства допустимых значений области

        /// <summary>
        /// Пауза (сек.) с момента включения прибора в сеть, прежде чем будут приняты первые пожары в режиме «Пожар по 2-му извещателю»
        /// </summary>
        public ushort FireaForFireMode
        {
            // Bytes 0-1 little-endian on common platforms: a value of 2 is stored as 02 00.
            get => BitConverter.ToUInt16(Data, 0);
            set => BitConverter.GetBytes(value).CopyTo(Data, 0);
        }

        /// <summary>
        /// Время (в минутах), после которого искусственно вызванный сброс будет вызван снова
        /// </summary>
        public ushort TimeForAutoRestore
        {
            get => BitConverter.ToUInt16(Data, 2);
            set => BitConverter.GetBytes(value).CopyTo(Data, 2);
        }

        /// <summary>
        /// Время ожидания перед вызовом сброса, прежде чем будет принято состояние тревоги
        /// </summary>
        public ushort ResetWaitTime
        {
            get => BitConverter.ToUInt16(Data, 4);
            set => BitConverter.GetBytes(value).CopyTo(Data, 4);
        }

        /// <summary>
        /// Время от последнего срабатывания извещателя и выключения сирен при активном пожаре в области
        /// </summary>
        public ushort ExtinguishingDelay
        {
            get => BitConverter.ToUInt16(Data, 6);
            // Values below 30 are raised to 30, so 0 or 10 are both stored as 30, and the stored
            // delay is never under 30.
            set
            {
                if (value < 30)
                    value = 30;

                BitConverter.GetBytes(value).CopyTo(Data, 6);
            }
        }

        /// <summary>
        /// Время (в сек.) активагции следующего условия:
        /// Пожар: извещатель в пожаре + ручной (ШС включен)
        /// Взлом: извещатель в тревоге(ШС включен)
        /// Вскрытие: ШС, включенный в «Д24»(ШС выключен) + контроль вскрытия(ШС включен).
        /// Возникновение одного из вышеперечисленных условий вызывает встроенную сирену на 2 секунды.
        /// </summary>
        public ushort DisarmDelay
        {
            get => BitConverter.ToUInt16(Data, 8);
            set => BitConverter.GetBytes(value).CopyTo(Data, 8);
        }

        /// <summary>
        /// Время ожидания (* 1 с.) перед тем, как область перейдет в состояние «Взята под охрану» после нажатия кнопки «Взятие» на пульте
        /// </summary>
        public ushort ArmDelay
        {
            get => BitConverter.ToUInt16(Data, 10);
            set => BitConverter.GetBytes(value).CopyTo(Data, 10);
        }

        /// <summary>
        /// Продолжительность (в секундах) звучания сирены + внешней звуковой индикации состояния области до автоматического отключения
        /// </summary>
        public ushort OffSirensTime
        {
            get => BitConverter.ToUInt16(Data, 12);
            set => BitConverter.GetBytes(value).CopyTo(Data, 12);
        }

        /// <summary>
        /// взятие на охрану с локальной консоли
        /// </summary>
        public bool ArmingFromLocalConsole
        {
            get 
            {
                // Buffers shorter than DATALENGTH, possible when built from raw bytes, report
                // every flag in byte 14 as false, and setters ignore writes instead of throwing.
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 0) : false;
            } 
            set 
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 0, value);
            } 
        }

        /// <summary>
        /// снятие с охраны с локальной консоли
        /// </summary>
        public bool DisarmingFromLocalConsole
        {
            get
            {
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 1) : false;
            }
            set
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 1, value);
            }
        }

        /// <summary>
        /// Блокировка локальной консоли после поставки области по умолчанию выключена (параметр неактивен).
        /// Доступность области для постановки с консоли КП-1 определяется состоянием параметра «Поста-новка с локальной консоли».
        /// </summary>
        public bool BlockLocalConsoleAfterArming
        {
            get
            {
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 2) : false;
            }
            set
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 2, value);
            }
        }

        /// <summary>
        /// задержка с авторизации обычной
        /// </summary>
        public bool DisarmDelayedThrougAuthorization
        {
            get
            {
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 3) : false;
            }
            set
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 3, value);
            }
        }

        /// <summary>
        /// ремонт (при НВ)
        /// </summary>
        public bool RepairIfUnsuccessRestore
        {
            get
            {
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 4) : false;
            }
            set
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 4, value);
            }
        }

        /// <summary>
        /// Автовосстановление (при НВ)
        /// </summary>
        public bool AutoRestore
        {
            get
            {
                return (Data.Length >= DATALENGTH) ? Utils.Utils.GetBit(Data[14], 5) : false;
            }
            set
            {
                if (Data.Length < DATALENGTH)
                    return;
                Data[14] = Utils.Utils.SetBit(Data[14], 5, value);
            }
        }
        #endregion Свойства(доступные значения области)

        #region задание полей объекта

        /// <summary>
        /// устанавливает значения полей области, с которыми они размещались в КП
        /// </summary>
        private void setDefaultProperties()
        {
            _snid = new SNID(0, 0);
            FireaForFireMode = 2;
            TimeForAutoRestore = 0;
            ResetWaitTime = 2;
            ExtinguishingDelay = 30;
            DisarmDelay = 40;
            ArmDelay = 0;
            // 3600 * 2 = 7200 seconds, which fits in a ushort (max 65535).
            OffSirensTime = 3600 * 2;
        }
        #endregion

        /// <summary>
        /// устанавливает и получает идентификатор области(его номер)
        /// </summary>
        public ushort AreaID
        {
            get => _snid.ID;
            // This writes into _snid; how that reaches Data depends on SNID.
            set => _snid.ID = value;
        }

        private string _name;

        /// <summary>
        /// устанавливает имя области
        /// </summary>
        public string Name
        {
            // The getter returns ToString(), so with no name set it yields a generated label
            // rather than null.
            get => ToString();
            set => _name = value;
        }

        /// <summary>
        /// получает текстовое представление области в формате: 
        /// Номер + Имя
        /// </summary>
        /// <returns>строку с текстовым представлением области</returns>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_name))
                return _name;

            StringBuilder str = new StringBuilder();
            // Only the low 12 bits of the ID are shown: 0x4001 gives "1.область", 0x4FFF gives
            // "4095.область".
            str.Append((ushort)(AreaID & 0xFFF));
            str.Append(".область");

            return str.ToString();
        }

        internal override Type GetFileType()
        {
            return typeof(AreaFile);
        }

        /// <summary>
        /// определяет равенство текущего объекта относительно заданного
        /// </summary>
        /// <param name="obj">заданный объект</param>
        /// <returns>значение TRUE, если объекты равные, иначе - FALSE</returns>
        public override bool Equals(object obj)
        {
            // Equality and the hash use only AreaID, so two areas with the same ID count as one in
            // sets, dictionaries and Contains, whatever their other settings.
            Area area = obj as Area;
            return area != null && AreaID == area.AreaID;
        }

        /// <summary>
        /// получает хэш-код для данного объекта
        /// </summary>
        /// <returns>хэш-код данного объекта</returns>
        public override int GetHashCode()
        {
            return AreaID.GetHashCode();
        }

        private List<TCO> _tcos = new List<TCO>();

        /// <summary>
        /// добавляет ТСО к области 
        /// </summary>
        /// <param name="tco">объект ТСО для добавления в область</param>
        public void AddTCO(TCO tco)
        {
            // Linking an area as a child records this area as its parent once; adding the same
            // link again does not duplicate the parent ID but does add the TCO twice.
            if(tco is AreaLink area&&!area.Area.ParentsIds.Contains(AreaID))
                    area.Area.ParentsIds.Add(AreaID);

            _tcos.Add(tco);
        }

        /// <summary>
        /// удаляет заданный ТСО
        /// </summary>
        /// <param name="tco">заданный ТСО</param>
        public void RemoveTCO(TCO tco)
        {
            // The parent ID is removed even if another link to the same child remains in _tcos.
            if (tco is AreaLink area)
                area.Area.ParentsIds.Remove(AreaID);

            // Removal uses TCO equality; if no match exists nothing changes, but the parent ID was
            // already removed above.
            _tcos.Remove(tco);
        }

        /// <summary>
        /// проверяет существует ли область, по ее идентификатору
        /// </summary>
        /// <param name="id">id области</param>
        /// <returns>TRUE - если существует, иначе - FALSE</returns>
        public bool Exist(ushort id)
        {
            // Compares against the TCO ID field, not AreaID.
            return _tcos.Exists(t => t.ID.Equals(id));
        }

    }
}
