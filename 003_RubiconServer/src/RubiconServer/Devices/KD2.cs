/*
 * Models a KD2 device's two access points, each a 4-byte block in Data right after the header.
 * KD2_AP objects are views: they keep the array and offset they were created with and read or
 * write bits directly in it, so there is no separate copy to keep in sync. Building from bytes
 * only creates the views over the received data, while a new device also writes the same defaults
 * into both blocks.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;

namespace RubiconServer.Devices
{
    public sealed class KD2 : NetDevice
    {
        /// <summary>
        /// Two access-point blocks, 2 × KD2_AP.DATALENGTH.
        /// </summary>
        private const int DATALENGTH = 8;

        public KD2()
            : base(DATALENGTH)
        {
            setDefaultProperties();
        }


        public KD2(byte[] data)
           : base(data)
        {
            // No defaults are applied here; every property reads whatever the received bytes hold.
            createAPs();
        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.KD2;
            }
        }

        /// <summary>
        /// AP1 covers the block at HeaderSize and AP2 covers the next four bytes.
        /// </summary>
        public KD2_AP AP1 { get; private set; }

        public KD2_AP AP2 { get; private set; }

        private void setDefaultProperties()
        {
            createAPs();

            AP1.HoldDoorInd = true;
            AP1.DoorBreakInd = true;
            AP1.OpenTime = 5;
            AP1.HoldTime = 30;
            // Assigning ReaderSettings overwrites the whole flag byte, so only the Wiegand flag
            // ends up set and every other reader option is cleared.
            AP1.ReaderSettings = ReaderSettings.WIEGAND;
            AP1.ApType = APType.READER_BUTTON_OUT;

            AP2.HoldDoorInd = true;
            AP2.DoorBreakInd = true;
            AP2.OpenTime = 5;
            AP2.HoldTime = 30;
            AP2.ReaderSettings = ReaderSettings.WIEGAND;
            AP2.ApType = APType.READER_BUTTON_OUT;
        }

        private void createAPs()
        {
            // The views hold a reference to Data. If Data is ever reassigned, this method must run
            // again; otherwise the views keep editing the old array.
            AP1 = new KD2_AP(1, Data, HeaderSize);
            AP2 = new KD2_AP(2, Data, HeaderSize + KD2_AP.DATALENGTH);
        }

        /// <summary>
        /// Block layout: byte 0 holds flags (bit 0 hold-door indication, bit 1 door-break
        /// indication, bits 2–4 ApType, bit 5 NoButton, bit 6 NoShortLock), byte 1 the open time,
        /// byte 2 the hold time, and byte 3 the ReaderSettings flags.
        /// </summary>
        public class KD2_AP
        {
            public const int DATALENGTH = 4;
            private readonly byte[] _data;
            private readonly int _startInd;

            /// <summary>
            /// APNumber is set at creation (1 or 2 here) and is not stored in the data bytes.
            /// </summary>
            public byte APNumber { get; set; }

            internal KD2_AP(byte apNumber, byte[] data, int startIndex)
            {
                APNumber = apNumber;
                _data = data;
                _startInd = startIndex;
            }

            public bool HoldDoorInd
            {
                get
                {
                    return _data[_startInd].GetBit(0);
                }
                set
                {
                    // SetBit returns the changed byte, which is why the result is assigned back
                    // into the shared array.
                    _data[_startInd] = _data[_startInd].SetBit(0, value);
                }
            }

            public bool DoorBreakInd
            {
                get
                {
                    return _data[_startInd].GetBit(1);
                }
                set
                {
                    _data[_startInd] = _data[_startInd].SetBit(1, value);
                }
            }

            public APType ApType
            {
                get
                {
                    // The type occupies the three bits after the two indicator flags, bits 2–4.
                    // The setter casts the enum to a byte and does not range-check it.
                    return (APType)_data[_startInd].GetBits(2, 3);
                }
                set
                {
                    _data[_startInd] = _data[_startInd].SetBits(2, (byte)value, 3);
                }
            }


            /// <summary>
            /// Доп режим - нет кнопки выхода. Используется в работе турникетов, ему не посылаем HoldDoor. Определяется в КП в ФВ VIRTUAL_FLAGS.APNoButton 
            /// </summary>
            public bool NoButton
            {
                get
                {
                    return _data[_startInd].GetBit(5);
                }
                set
                {
                    _data[_startInd] = _data[_startInd].SetBit(5, value);
                }
            }

            /// <summary>
            /// Доп режим - нет шунтирования, при открытии дверь не возвращается в защелку.
            /// </summary>
            public bool NoShortLock
            {
                get
                {
                    return _data[_startInd].GetBit(6);
                }
                set
                {

                    _data[_startInd] = _data[_startInd].SetBit(6, value);
                }
            }

            /// <summary>
            /// Время разблокировки, сек
            /// </summary>
            public byte OpenTime
            {
                get
                {
                    // Offset 1 in the block, so the time is limited to 0–255 seconds; new devices
                    // get 5.
                    return _data[_startInd + 1];
                }
                set
                {
                    _data[_startInd + 1] = value;
                }
            }

            /// <summary>
            /// Время удержания, сек
            /// </summary>
            public byte HoldTime
            {
                get
                {
                    // Offset 2 in the block; new devices get 30.
                    return _data[_startInd + 2];
                }
                set
                {
                    _data[_startInd + 2] = value;
                }
            }

            public bool IsWiegand
            {
                // Each boolean reader option is a read-modify-write of the flag byte through
                // ReaderSettings, so toggling one option leaves the other flags unchanged.
                get { return ReaderSettings.HasFlag(ReaderSettings.WIEGAND); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.WIEGAND;
                    else
                        ReaderSettings &= ~ReaderSettings.WIEGAND;
                }
            }

            public bool DenyPin
            {
                // DenyPin and CardAndPIN use the reader 1 flags; the Reader2 variants below use
                // separate flags in the same byte.
                get { return ReaderSettings.HasFlag(ReaderSettings.DENY_PIN_READER1); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.DENY_PIN_READER1;
                    else
                        ReaderSettings &= ~ReaderSettings.DENY_PIN_READER1;
                }
            }

            public bool CardAndPIN
            {
                get { return ReaderSettings.HasFlag(ReaderSettings.REQUIRE_PIN_AND_CARD_READER1); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.REQUIRE_PIN_AND_CARD_READER1;
                    else
                        ReaderSettings &= ~ReaderSettings.REQUIRE_PIN_AND_CARD_READER1;
                }
            }

            public bool DenyPinReader2
            {
                get { return ReaderSettings.HasFlag(ReaderSettings.DENY_PIN_READER2); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.DENY_PIN_READER2;
                    else
                        ReaderSettings &= ~ReaderSettings.DENY_PIN_READER2;
                }
            }
            public bool CardAndPINReader2
            {
                get { return ReaderSettings.HasFlag(ReaderSettings.REQUIRE_PIN_AND_CARD_READER2); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.REQUIRE_PIN_AND_CARD_READER2;
                    else
                        ReaderSettings &= ~ReaderSettings.REQUIRE_PIN_AND_CARD_READER2;
                }
            }
            public bool FullLoad
            {
                get { return ReaderSettings.HasFlag(ReaderSettings.FULL_LOAD); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.FULL_LOAD;
                    else
                        ReaderSettings &= ~ReaderSettings.FULL_LOAD;
                }
            }

            public ReaderInterface ReaderInterface
            {
                get
                {
                    // Wiegand is checked first, so a byte with both WIEGAND and IBUTTON26 set
                    // reads as Wiegand26. A byte with neither flag reads as plain
                    // TouchMemory_IButton.
                    if (ReaderSettings.HasFlag(ReaderSettings.WIEGAND))
                        return ReaderInterface.Wiegand26;
                    if (ReaderSettings.HasFlag(ReaderSettings.IBUTTON26))
                        return ReaderInterface.TouchMemory_IButton26;
                    else
                        return ReaderInterface.TouchMemory_IButton;
                }
                set
                {
                    // Each case sets one interface flag and clears the other, which keeps the two
                    // mutually exclusive; any other value clears both.
                    switch (value)
                    {
                        case ReaderInterface.Wiegand26:
                            ReaderSettings |= ReaderSettings.WIEGAND;
                            ReaderSettings &= ~ReaderSettings.IBUTTON26;
                            break;
                        case ReaderInterface.TouchMemory_IButton26:
                            ReaderSettings |= ReaderSettings.IBUTTON26;
                            ReaderSettings &= ~ReaderSettings.WIEGAND;
                            break;
                        default:
                            ReaderSettings &= ~ReaderSettings.IBUTTON26;
                            ReaderSettings &= ~ReaderSettings.WIEGAND;
                            break;
                    }
                }
            }
            public bool ReadLogs
            {
                get { return ReaderSettings.HasFlag(ReaderSettings.READ_LOGS); }
                set
                {
                    if (value)
                        ReaderSettings |= ReaderSettings.READ_LOGS;
                    else
                        ReaderSettings &= ~ReaderSettings.READ_LOGS;
                }
            }

            public ReaderSettings ReaderSettings
            {
                get
                {
                    // Byte 3 is cast straight to the flags enum, so bits with no named flag are
                    // kept as they are.
                    return (ReaderSettings)_data[_startInd + 3];
                }
                set
                {
                    _data[_startInd + 3] = (byte)value;
                }
            }
        }
    }
}
