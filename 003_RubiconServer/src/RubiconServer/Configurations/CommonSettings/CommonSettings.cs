/*
 * Maps the panel's 40-byte general settings block onto typed properties: timing values, display
 * and language settings, bit flags in byte 10, a root PIN and two 6-byte key identifiers.
 * NDescription attributes carry the display captions. RepairMethod attributes tie some properties
 * to a device event type, and for three flags also to an Invert method at the end of the class.
 * The default constructor fills a zeroed buffer with defaults, while the byte-array constructor
 * takes the bytes as they are.
 */
using RubiconServer.Attributes;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Utils;
using System;

namespace RubiconServer.Configurations.CommonSettings
{
    public class CommonSettings : ConfigObjectBase
    {
        /// <summary>
        /// Layout: 0..1 blocking time, 2..3 backlight time, 4 backlight mode, 5 language, 6..7 last
        /// fire group ID, 8 contrast, 9 alarm view mode, 10 flags, 12..15 root PIN, 22..27 and
        /// 28..33 key identifiers. No property in this class touches bytes 11, 16..21 or 34..39.
        /// </summary>
        private const int DATALENGTH = 40;

        public CommonSettings() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }

        public CommonSettings(byte[] data) : base(data) { }

        protected override ConfigType ConfigType => ConfigType.PPK;


        private void setDefaultProperties()
        {
            // Language and the flag bits are not set here, so they keep 0 from the zeroed buffer.
            BlockingTime = 120;
            BacklightTime = 20;
            BacklightMode = DisplayLight.DL9;
            Contrast = DisplayLight.DL5;
            // 65535 is the largest ushort value.
            IDLastSavedFireGroup = 65535;
            AlarmViewMode = 0;
            RootPin = 777;
        }
        #region fields

        [NDescription("Время задержки перед включением после сброса тревоги по разделу")]
        public ushort BlockingTime
        {
            get => BitConverter.ToUInt16(Data, 0);
            set
            {
                // Values above 3600 are clamped to 3600 rather than rejected.
                if (value > 3600)
                    value = 3600;
                BitConverter.GetBytes(value).CopyTo(Data, 0);
            }
        }

        [NDescription("Время выключения подсветки экрана")]
        public ushort BacklightTime
        {
            get => BitConverter.ToUInt16(Data, 2);
            set => BitConverter.GetBytes(value).CopyTo(Data, 2);
        }

        [NDescription("Уровень яркости подсветки экрана")]
        public DisplayLight BacklightMode
        {
            get => (DisplayLight)Data[4];
            set => Data[4] = (byte)value;
        }

        [NDescription("Вид отображения номера сработавшего шлейфа")]
        public byte AlarmViewMode
        {
            get => Data[9];
            set => Data[9] = value;
        }
        

        [NDescription("Язык интерфейса прибора"), RepairMethod(DevicEventType.DE_LANGUAGE)]
        public Language CurrentLanguage
        {
            get => (Language)Data[5];
            set => Data[5] = (byte)value;
        }

        [NDescription("ID группы последнего оповещения")]
        public ushort IDLastSavedFireGroup
        {
            get => BitConverter.ToUInt16(Data, 6);
            set => BitConverter.GetBytes(value).CopyTo(Data, 6);
        }

        [NDescription("Контраст экрана"), RepairMethod(DevicEventType.DE_CONTRAST)]
        public DisplayLight Contrast
        {
            get => (DisplayLight)Data[8];
            set => Data[8] = (byte)value;
        }

        
        [NDescription("Отключить звук"), RepairMethod(DevicEventType.DE_BUZZER, nameof(InvertBuzzer))]
        public bool BeeperIsOff
        {
            // Byte 10 bits: 0 beeper off, 1 reader login off, 2 area numbers off, 3 log to SD
            // card, 4 show all sensor errors.
            get => Utils.Utils.GetBit(Data[10], 0);
            set => Data[10] = Utils.Utils.SetBit(Data[10], 0, value);
        }
        public bool ReaderLoginIsOff
        {
            get => Utils.Utils.GetBit(Data[10], 1);
            set => Data[10] = Utils.Utils.SetBit(Data[10], 1, value);
        }
        [NDescription("Отключить вывод номера раздела"), RepairMethod(DevicEventType.DE_SECTIONVIEW, nameof(InvertAreaNumIsOff))]
        public bool AreasNumIsOff
        {
            get => Utils.Utils.GetBit(Data[10], 2);
            set => Data[10] = Utils.Utils.SetBit(Data[10], 2, value);
        }
        [NDescription("Записывать события в SD Card"), RepairMethod(DevicEventType.DE_EVENT_C200, nameof(InverLogOnSDCard))]
        public bool LogOnSDCard
        {
            get => Utils.Utils.GetBit(Data[10], 3);
            set => Data[10] = Utils.Utils.SetBit(Data[10], 3, value);
        }

        public bool ViewAllSensorsErrors
        {
            get => Utils.Utils.GetBit(Data[10], 4);
            set => Data[10] = Utils.Utils.SetBit(Data[10], 4, value);
        }

        [NDescription("ROOT PIN")]
        public uint RootPin
        {
            get => BitConverter.ToUInt32(Data, 12);
            set => BitConverter.GetBytes(value).CopyTo(Data, 12);
        }
        
        [NDescription("Номер iButton в ключе администратора")]
        public SNID IButtonReader
        {
            // A SNID is constructed from this buffer and offset 22 on each read.
            get => new(Data, 22);
            // Copies six bytes, starting at the SNID's Index in its own buffer, into bytes 22..27.
            set => Array.Copy(value.Data, value.Index, Data, 22, 6);
        }

        [NDescription("Wiegand номер в ключе")]
        public SNID WiegandReader
        {
            // Same scheme as IButtonReader, using bytes 28..33.
            get => new(Data, 28);
            set => Array.Copy(value.Data, value.Index, Data, 28, 6);
        }

        #endregion fields

        // Repair methods named by RepairMethod: the panel reports that it toggled the flag itself.
        public void InvertBuzzer() => BeeperIsOff = !BeeperIsOff;
        public void InvertAreaNumIsOff() => AreasNumIsOff = !AreasNumIsOff;
        public void InverLogOnSDCard() => LogOnSDCard = !LogOnSDCard;
    }
}
