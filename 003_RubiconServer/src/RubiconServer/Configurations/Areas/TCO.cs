/*
 * Models one configured control object as a 12-byte block. Bytes 0-5 hold the SNID with the object
 * ID and device serial number, bytes 6-7 hold the usecase, of which only the low byte is used, and
 * bytes 8-11 hold four extra parameters. The ObjSNID and DeviceID setters rebuild the cached SNID
 * and HID over Data, and the ID and AUType setters also call setDefaultUsecase, which fills in a
 * usecase only while none is stored. GetFirstName derives a display name from ID ranges, the
 * device type and the serial number. Name caches that text, and ToString appends the device name
 * to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using RubiconServer.Utils;

namespace RubiconServer.Configurations.Areas
{
    public class TCO : ConfigObjectBase
    {
        public const int USECASEPARAM_LENGTH = 4; // Количество байт для передачи ассоциированных параматров.
        /// <summary>
        /// 6 bytes for the SNID, 2 for the usecase and 4 for the extra parameters, 12 in all; new
        /// hides the base member of the same name.
        /// </summary>
        public new const int DATALENGTH = 6 + 2 + 4;

        #region Private members

        private AUType _sisAddr;
        /// <summary>
        /// Only read by ToString, where a non-empty value replaces the whole generated text.
        /// </summary>
        protected string _name;
        private string _tcoName;
        private HID _deviceID;

        /// <summary>
        /// Уникальный серийный номер устройства.
        /// </summary>
        private SNID _snid;

        #endregion

        /// <inheritdoc />
        protected override ConfigType ConfigType => ConfigType.TCO;

        /// <inheritdoc />
        public override SNID ObjSNID
        {
            get => _snid;
            set
            {
                // The new SNID's bytes go to SetData first, then both the SNID and the HID are
                // rebuilt over Data from offset 0, so the cached views follow the stored bytes
                // rather than the passed instance.
                SetData(value.Data);
                _snid = new SNID(Data, 0);
                _deviceID = new HID(_snid.Data);
            }
        }

        /// <summary>
        /// Символьный идентификатор адреса.
        /// </summary>
        public ushort ID
        {
            get => ObjSNID.ID;
            set
            {
                var oldValue = ObjSNID.ID;

                ObjSNID.ID = value;

                // A default usecase is chosen only on the first change from 0 to a real ID; later
                // ID changes keep the current usecase.
                if (oldValue == 0 && value != oldValue)
                {
                    setDefaultUsecase();
                }
            }
        }

        /// <summary>
        /// Идентификатор физического устройства адреса.
        /// </summary>
        public HID DeviceID
        {
            get => _deviceID;
            set
            {
                // Only the ComplexID of the passed value is kept, written as the serial number;
                // the stored HID is then rebuilt from the SNID bytes instead of keeping the passed
                // object.
                ObjSNID.SerialNumber = value.ComplexID;
                _deviceID = new HID(ObjSNID.Data);
            }
        }

        /// <summary>
        /// Тип адресного устройства, закрепленного за адресом.
        /// </summary>
        public AUType AUType
        {
            get => _sisAddr;
            set
            {
                _sisAddr = value;
                // Changing the device type re-runs the default choice, which has no effect once a
                // non-zero usecase is stored.
                setDefaultUsecase();
            }
        }

        /// <summary>
        /// Допустимые варианты использования объекта.
        /// </summary>
        public virtual IEnumerable<TCUsecase> AllowUseCases => TCOType.GetUsecaseByType(ID, AUType);

        /// <summary>
        /// Тип объекта.
        /// </summary>
        public TCOType TCOType { get; }

        /// <summary>
        /// Варианты использования объекта.
        /// </summary>
        public virtual TCUsecase Usecase
        {
            // The usecase occupies two bytes at offset 6, but the value is truncated to its low
            // byte.
            get => (TCUsecase)(byte)BitConverter.ToUInt16(GetData(), 6);
            set
            {
                // Zero is ignored, so this setter cannot clear a stored usecase; any other value
                // is widened to two bytes and written at offset 6.
                if ((byte)value != 0)
                {
                    BitConverter.GetBytes((ushort)((byte)value)).CopyTo(GetData(), 6);
                }
            }
        }

        /// <summary>
        /// Дополнительные нефиксированные параметры объекта.
        /// </summary>
        public virtual byte[] AdditionParams
        {
            get
            {
                var returnData = new byte[USECASEPARAM_LENGTH];

                // Needs at least 12 bytes of data; shorter data yields four zero bytes.
                if (GetData().Length > 11)
                {
                    Array.Copy(GetData(), 8, returnData, 0, USECASEPARAM_LENGTH);
                }

                return returnData;
            }

            set
            {
                // Writes nothing when the data is shorter than 12 bytes or the value has fewer
                // than 4 bytes; only the first 4 bytes of a longer value are used.
                if (GetData().Length > 11 && value.Length > 3)
                {
                    Array.Copy(value, 0, GetData(), 8, USECASEPARAM_LENGTH);
                }
            }
        }

        /// <summary>
        /// Имя типа адресного устройства, закрепленного за адресом.
        /// </summary>
        public string DeviceName
        {
            get
            {
                var sb = new StringBuilder();

                // The top byte of the serial number selects the device type name and bits 8-23
                // give its number; for example serial 0x05001234 gives the name for type 5
                // followed by 18.
                var netType = (NetDevType)(byte)(ObjSNID.SerialNumber >> 24);
                sb.Append(netType.GetString());

                sb.Append(" ");
                sb.Append((int)(ObjSNID.SerialNumber >> 8) & 0xFFFF);

                return sb.ToString();
            }
        }

        /// <summary>
        /// Полное имя объекта. Для изменения полного имени объекта и его одновременного сохранения в XML-файл,
        /// необходимо стереть его вручную за пределами класса.
        /// </summary>
        public virtual string Name
        {
            get
            {
                // The generated name is cached on first read; assigning null or an empty string
                // makes the next read regenerate it from the current ID and types.
                if (string.IsNullOrEmpty(_tcoName))
                {
                    _tcoName = GetFirstName();
                }

                return _tcoName;
            }
            set => _tcoName = value;
        }

        /// <summary>
        /// Создает экземпляр класса TCO с заданным типом объекта.
        /// </summary>
        /// <param name="type">Тип объекта</param>
        public TCO(TCOType type) : base(new byte[6 + 2 + 4])
        {
            // The SNID is built over the zeroed data, and assigning DeviceID then writes the HID's
            // ComplexID back into the serial number.
            _snid = new SNID(Data, 0);
            DeviceID = new HID(_snid.Data);

            TCOType = type;
            // The type is assigned before the default usecase is chosen, because setDefaultUsecase
            // branches on TCOType.
            setDefaultUsecase();
        }

        /// <summary>
        /// Создает экземпляр класса TCO.
        /// </summary>
        public TCO() : base(new byte[6 + 2 + 4])
        {
            // No default usecase is chosen here; one is picked later when ID first becomes
            // non-zero or AUType is assigned.
            TCOType = TCOType.UNDEFINED;
            _snid = new SNID(Data, 0);
            DeviceID = new HID(_snid.Data);
        }

        /// <summary>
        /// Создает экземпляр класса TCO на основе массива данных.
        /// </summary>
        /// <param name="data">Массив данных объекта</param>
        public TCO(byte[] data) : base(data)
        {
            _snid = new SNID(Data, 0);
            DeviceID = new HID(_snid.Data);
            // The object type is inferred from the stored usecase and ID rather than read from the
            // data.
            TCOType = Usecase.GetTypeByUsecase(ID);
        }

        /// <summary>
        /// Создает экземпляр класса TCO на основе массива данных и имени объекта.
        /// </summary>
        /// <param name="data">Массив данных объекта</param>
        /// <param name="name">Имя объекта</param>
        public TCO(byte[] data, string name) : this(data)
        {
            // An explicit name replaces the generated one until it is cleared.
            Name = name;
        }

        /// <summary>
        /// Возвращает полное имя объекта
        /// </summary>
        /// <returns>Полное имя объекта</returns>
        public virtual string GetFirstName()
        {
            var name = new StringBuilder();

            // Three naming schemes are used, in this order: analog addressable loop points, Talralia
            // RS-232 devices, then fixed system IDs grouped by their high byte.
            if (ID.IsAddrAnalogTCO())
            {
                // Loop point without a device type: the object type in brackets, an optional (2)
                // for the second line, then address and logical device, for example "[X](2) 15.3 "
                // with a trailing space.
                if (AUType == AUType.TCO) // Таблица адресных шлейфов РК "Ладога". Назначение на адресе.
                {
                    name.Append("[");
                    name.Append(TCOType.GetString());
                    name.Append("]");

                    if (ID.AddrGetLineNumber() == 2)
                    {
                        name.Append("(");
                        name.Append("2");
                        name.Append(")");
                    }

                    name.Append(" ");
                    name.Append(ID.GetAddressFromSNID());
                    name.Append(".");
                    name.Append(ID.AddrGetLogicalDevice());
                    name.Append(" ");
                }
                else if (TCOType == TCOType.READER && AUType == AUType.AR5)
                {
                    // A reader on an AR5 device puts the line marker after the address instead, as
                    // in "<device> 15(2).<type>".
                    name.Append(AUType.GetString());
                    name.Append(" ");
                    name.Append(ID.GetAddressFromSNID());

                    if (ID.AddrGetLineNumber() == 2)
                    {
                        name.Append("(");
                        name.Append(2);
                        name.Append(")");
                    }

                    name.Append(".");
                    name.Append(TCOType.GetString());
                }
                else // Таблица адресных шлейфов. Назначение на адресе устройства.
                {
                    name.Append(Utils.Utils.GetTCONameByType(AUType, ID));
                }
            }
            else if (RkDevice.IsRiletaId(ID)) // RS-232 устройство Ладога
            {
                name.Append(RkDevice.GetTCOName(ID));
            }
            else
            {
                // Other IDs are named by their high byte; most kinds append the low byte only when
                // it is non-zero, so 0x2105 gives "Реле 5" and 0x2100 just "Реле ".
                switch (ID >> 8)
                {
                    case 0x20:
                        name.Append("Индикатор ");
                        var number1 = (byte)ID;
                        if (number1 > 0)
                        {
                            name.Append(number1);
                        }
                        break;
                    case 0x21:
                        name.Append("Реле ");
                        var number2 = (byte)ID;
                        if (number2 > 0)
                        {
                            name.Append(number2);
                        }

                        break;
                    case 0x22:
                        name.Append("Выход ");
                        var number3 = (byte)ID;
                        if (number3 > 0)
                        {
                            name.Append(number3);
                        }
                        break;
                    case 0x23:
                        // Unlike the other kinds, the number is always shown, even when it is 0.
                        name.Append("ПЦН ");
                        name.Append((byte)ID);
                        break;
                    case 0x24:
                        name.Append("ТД ");
                        // The low byte is split into two nibbles, so 0x2435 gives "ТД 3.5".
                        name.Append((ID >> 4) & 0xF);
                        name.Append(".");
                        name.Append(ID & 0xF);
                        break;
                    case 0x27:
                        name.Append("Направление ");
                        var number4 = (byte)ID;
                        if (number4 > 0)
                        {
                            name.Append(number4);
                        }
                        break;
                    case 0x28:
                        // For inputs, the top byte of the serial number chooses between paired
                        // numbering and a plain number.
                        var buster = (byte)(ObjSNID.SerialNumber >> 24);

                        name.Append("Вход ");

                        if (buster == 54)
                        {
                            // When that byte is 54, low nibbles 1-8 become the pairs 1.1, 1.2, 2.1
                            // up to 4.2, so nibble 5 gives "Вход 3.1"; any other nibble leaves
                            // just "Вход ".
                            switch (ID & 0xF)
                            {
                                case 1:
                                    name.Append("1.1");
                                    break;
                                case 2:
                                    name.Append("1.2");
                                    break;
                                case 3:
                                    name.Append("2.1");
                                    break;
                                case 4:
                                    name.Append("2.2");
                                    break;
                                case 5:
                                    name.Append("3.1");
                                    break;
                                case 6:
                                    name.Append("3.2");
                                    break;
                                case 7:
                                    name.Append("4.1");
                                    break;
                                case 8:
                                    name.Append("4.2");
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            name.Append((byte)ID);
                        }

                        break;
                    case 0x30:
                        name.Append("Скрипт ");
                        // The byte cast keeps only the low 8 bits, so 0x3005 gives "Скрипт 5".
                        name.Append((byte)(ID & 0xFFF));
                        break;
                    default:
                        {
                            // Under high byte 0xE0, low byte 0 gives "РРОП", upper nibble 4 a
                            // global and 8 a local section numbered from 1, so 0xE043 gives
                            // "Глобальный раздел 4"; other values show the ID in hex.
                            if ((ID >> 8) == 0xE0)
                            {
                                if ((byte)ID == 0)
                                {
                                    name.Append("РРОП");
                                }
                                else if ((byte)((ID & 0xF0) >> 4) == 0x04)
                                {
                                    name.Append("Глобальный раздел ");
                                    name.Append((ID & 0xF) + 1);
                                }
                                else if ((byte)((ID & 0xF0) >> 4) == 0x08)
                                {
                                    name.Append("Локальный раздел ");
                                    name.Append((ID & 0xF) + 1);
                                }
                                else
                                {
                                    name.Append("Неизвестное устройство РРОП [0x");
                                    name.Append(ID.ToString("x"));
                                    name.Append("]");
                                }
                            }
                            else
                            {
                                // Remaining IDs must match a SystemTcoID value; unmatched ones are
                                // shown in hex inside brackets.
                                switch ((SystemTcoID)ID)
                                {
                                    case SystemTcoID.ID_BEEPER:
                                        name.Append("Динамик");
                                        break;
                                    case SystemTcoID.ID_RELAY:
                                        name.Append("Реле");
                                        break;
                                    case SystemTcoID.ID_PCN1:
                                        name.Append("ПЦН 1");
                                        break;
                                    case SystemTcoID.ID_PCN2:
                                        name.Append("ПЦН 2");
                                        break;
                                    case SystemTcoID.ID_INPUT_TAMPER:
                                        name.Append("Тампер");
                                        break;
                                    case SystemTcoID.ID_UPS:
                                        name.Append("Источник питания");
                                        break;
                                    case SystemTcoID.ID_WIRE1:
                                    case SystemTcoID.ID_WIRE2:
                                        name.Append("Адресный шлейф ");
                                        // The wire number is bits 12-14 of the ID minus one; the
                                        // top bit is masked off before shifting.
                                        name.Append(((ID & 0x7FFF) >> 12) - 1);
                                        break;
                                    case SystemTcoID.ID_GLOBAL_OUT1:
                                        name.Append("Выход на оповещатель 1");
                                        break;
                                    case SystemTcoID.ID_GLOBAL_OUT2:
                                        name.Append("Выход на оповещатель 2");
                                        break;
                                    case SystemTcoID.ID_SD_CARD:
                                        name.Append("SD карта");
                                        break;
                                    case SystemTcoID.ID_READER:
                                    case SystemTcoID.ID_READER2:
                                        name.Append("УСК ");
                                        // Both reader IDs are numbered by their low byte.
                                        name.Append((byte)ID);
                                        break;
                                    case SystemTcoID.ID_RS232:
                                        name.Append("RS-232 устройство");
                                        break;
                                    default:
                                        name.Append("[Неизвестное системное устройство:" + ID.ToString("x") + "]");
                                        break;
                                }
                            }
                            break;
                        }
                }
            }

            return name.ToString();
        }

        /// <summary>
        /// Возвращает строковое представление объекта.
        /// </summary>
        /// <returns>Строковое представление объекта</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            if (!string.IsNullOrEmpty(_name))
            {
                return _name;
            }

            // Uses GetFirstName directly, so a name assigned through Name does not appear here.
            sb.Append(GetFirstName());

            if (string.IsNullOrEmpty(DeviceName))
            {
                return sb.ToString();
            }

            // Appends the device name after a slash, as in "<name> / <device> 18".
            sb.Append(" / ");
            sb.Append(DeviceName);

            return sb.ToString();
        }

        #region private methods

        /// <summary>
        /// Устанавливает вариант использования объекта "по умолчанию".
        /// </summary>
        private void setDefaultUsecase()
        {
            // A stored non-zero usecase is kept, so defaults only fill an empty slot.
            if (Usecase != TCUsecase.TC_UNDEFINED)
            {
                return;
            }
            // Defaults by object type apply to loop points without a device type and to every ID
            // that is not a loop address.
            if (AUType == AUType.TCO || !ID.IsAddrAnalogTCO())
            {
                switch (TCOType)
                {
                    case TCOType.AREA_LINK:
                        Usecase = TCUsecase.AREA_LINK;
                        break;
                    case TCOType.SYS_OUTPUT:
                    case TCOType.ADDR_OUTPUT:
                    case TCOType.TCO_SCRIPT:
                    case TCOType.TALRALIA_OUTPUT:
                        Usecase = TCUsecase.UNIVERSAL_OUTPUT;
                        break;
                    case TCOType.SYS_INPUT:
                    case TCOType.ADDR_INPUT:
                    case TCOType.TALRALIA_INPUT:
                        {
                            // Among inputs, the two satellite failure IDs come first, ID 0 is left
                            // undefined, high byte 0x27 is a direction, and the two Talralia
                            // device types get the manual fire and fire usecases; every other
                            // input is an alarm input.
                            if (ID == (ushort)SystemTcoID.ID_INPUT_SATELLITE_FAILTURE1 ||
                                ID == (ushort)SystemTcoID.ID_INPUT_SATELLITE_FAILTURE2)
                            {
                                Usecase = TCUsecase.FAILURE_INPUT;
                            }
                            else if (ID == 0)
                            {
                                break;
                            }
                            else if (ID >> 8 == 0x27)
                            {
                                Usecase = TCUsecase.DIRECTION;
                            }
                            else if (TCOType == TCOType.TALRALIA_INPUT && RkDevice.GetTalraliaType(ID) ==
                                     TalraliaType.IPR_RK)
                            {
                                Usecase = TCUsecase.MANUAL_FIRE;
                            }
                            else if (TCOType == TCOType.TALRALIA_INPUT && RkDevice.GetTalraliaType(ID) ==
                                     TalraliaType.PD_RK)
                            {
                                Usecase = TCUsecase.FIRE;
                            }
                            else
                            {
                                Usecase = TCUsecase.ALARM_INPUT;
                            }
                        }
                        break;
                    case TCOType.SYS_BISINDICATOR:
                        Usecase = TCUsecase.ANNUNCIATOR;
                        break;
                    case TCOType.READER:
                        Usecase = TCUsecase.READER;
                        break;
                    case TCOType.SYS_AP:
                        Usecase = TCUsecase.ACCESS_POINT;
                        break;
                }
            }

            // Readers always end with the READER usecase, whatever the block above chose.
            if (TCOType == TCOType.READER)
            {
                Usecase = TCUsecase.READER;
                return;
            }

            // The device-type switch runs after the object-type block, so for a listed device type
            // its choice replaces the one made above.
            switch (AUType)
            {
                case AUType.AR1:
                    Usecase = TCUsecase.ALARM_INPUT;
                    break;
                case AUType.ADPI:
                    Usecase = TCUsecase.FIRE;
                    break;
                case AUType.MKZ:
                    Usecase = TCUsecase.FAILURE_INPUT;
                    break;
                case AUType.AVI:
                case AUType.AOPI:
                    Usecase = TCUsecase.ALARM_INPUT;
                    break;
                case AUType.A2DPI:
                    Usecase = TCUsecase.FIRE;
                    break;
                case AUType.A2RPI:
                    {
                        // While ID is still 0 the A2RPI usecase stays undefined; after that,
                        // logical device 0 is a manual call point and any other is a failure
                        // input.
                        if (ID == 0)
                        {
                            break;
                        }

                        if (ID.AddrGetLogicalDevice() == 0)
                        {
                            Usecase = TCUsecase.MANUAL_FIRE;
                        }
                        else
                        {
                            Usecase = TCUsecase.FAILURE_INPUT;
                        }
                    }
                    break;
                case AUType.ARMINI:
                    Usecase = TCUsecase.ALARM_INPUT;
                    break;
                case AUType.A2ISM2:
                    {
                        // ISM2 logical devices map to alarm input or output by their state value;
                        // any unlisted logical device is a failure input.
                        switch (ID.AddrGetLogicalDevice())
                        {
                            case (byte)address_KIZ_ISM2_state.IND1_1_PI_ISM2_INIT:
                                Usecase = TCUsecase.ALARM_INPUT;
                                break;
                            case (byte)address_KIZ_ISM2_state.IND1_2_PI_ISM2_ACT:
                            case (byte)address_KIZ_ISM2_state.IND2_PI_ISM2_ACT:
                                Usecase = TCUsecase.UNIVERSAL_OUTPUT;
                                break;
                            case (byte)address_KIZ_ISM2_state.IND3_PA_ISM2_MANAGE:
                                Usecase = TCUsecase.ALARM_INPUT;
                                break;
                            default:
                                Usecase = TCUsecase.FAILURE_INPUT;
                                break;
                        }
                    }
                    break;
                case AUType.AR5:
                    // AR5 logical devices 5 and 6 are fire inputs, 11 is a failure input, and all
                    // others are alarm inputs.
                    switch (ID.AddrGetLogicalDevice())
                    {
                        case 5:
                        case 6:
                            Usecase = TCUsecase.FIRE;
                            break;
                        case 11:
                            Usecase = TCUsecase.FAILURE_INPUT;
                            break;
                        default:
                            Usecase = TCUsecase.ALARM_INPUT;
                            break;
                    }
                    break;
                case AUType.IRS:
                    Usecase = TCUsecase.ALARM_INPUT;
                    break;
                case AUType.OSZ:
                    Usecase = TCUsecase.ANNUNCIATOR;
                    break;
                case AUType.MPT:
                    {
                        // Logical device 0 reports failures; every other one is an extinguishing
                        // output.
                        switch (ID.AddrGetLogicalDevice())
                        {
                            case 0:
                                Usecase = TCUsecase.FAILURE_INPUT;
                                break;
                            default:
                                Usecase = TCUsecase.EXTINGUISH_OUTPUT;
                                break;
                        }
                    }
                    break;
                case AUType.AMK:
                    Usecase = TCUsecase.ALARM_INPUT;
                    break;
                case AUType.ATI:
                    Usecase = TCUsecase.FIRE;
                    break;
                case AUType.ISM220:
                    {
                        // Logical device 0 is a failure input, 1 an output, and the rest are alarm
                        // inputs.
                        switch (ID.AddrGetLogicalDevice())
                        {
                            case 0:
                                Usecase = TCUsecase.FAILURE_INPUT;
                                break;
                            case 1:
                                Usecase = TCUsecase.UNIVERSAL_OUTPUT;
                                break;
                            default:
                                Usecase = TCUsecase.ALARM_INPUT;
                                break;
                        }
                        break;
                    }
                // Other device types, TCO among them, keep whatever the object-type block chose.
                default:
                    {
                        break;
                    }
            }
        }

        #endregion
    }
}
