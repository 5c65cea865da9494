using RubiconServer.Utils;


namespace RubiconServer.Configurations.Areas
{
    public sealed class AccessRule_Area : AccessRule
    {
        /// <summary>
        /// создает новые право доступа типа область
        /// </summary>
        public AccessRule_Area()
        {
            setDefaultProperties();
        }

        /// <summary>
        /// The given array is stored as is; every flag below reads and writes Data[2], so the array
        /// needs at least three bytes.
        /// </summary>
        public AccessRule_Area(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// устанавливает свойства менеджера привелегии, по умолчанию
        /// </summary>
        private void setDefaultProperties()
        {
            // IsView is not set here, so a new rule keeps the Show bit at whatever the base class
            // leaves in Data[2].
            IsEnter = true;
            IsArm = true;
            IsDisarm = true;
            IsReset = true;
            IsBypass = true;
            IsControl = true;
        }

        /// <summary>
        /// указывает на разрешение входа
        /// </summary>
        public bool IsEnter
        {
            // All permission flags share byte 2, one bit each, with positions from BitNumber;
            // setters rewrite the whole byte but change only their own bit.
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.Enter);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.Enter, value);
        }

        /// <summary>
        /// указывает на разрешения взятия на охрану
        /// </summary>
        public bool IsArm
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.Arming);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.Arming, value);
        }

        /// <summary>
        /// указывает на разрешение снятия с охраны
        /// </summary>
        public bool IsDisarm
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.Disarming);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.Disarming, value);
        }

        /// <summary>
        /// указывает на разрешения сброса
        /// </summary>
        public bool IsReset
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.Reset);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.Reset, value);
        }

        /// <summary>
        /// указывает на разрешения обхода зон
        /// </summary>
        public bool IsBypass
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.ZoneDisable);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.ZoneDisable, value);
        }

        /// <summary>
        /// указывает на разрешения снятия операций включения реле
        /// </summary>
        public bool IsControl
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.ReLayControl);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.ReLayControl, value);
        }

        /// <summary>
        /// указывает на разрешения просмотра состояния области 
        /// </summary>
        public bool IsView
        {
            get => Utils.Utils.GetBit(Data[2], (int)BitNumber.Show);
            set => Data[2] = Utils.Utils.SetBit(Data[2], (int)BitNumber.Show, value);
        }
    }
}
