/*
 * Gathers the numeric codes of the panel protocol as enums nested in one static class, so callers
 * write names such as Protocol.Commands.GET_STATE. Byte-backed enums hold one-byte codes, such as
 * commands, device types and use cases. Ushort-backed ones hold two-byte codes, such as events,
 * return codes and system object types. Many members take implicit values that count on from the
 * member before, so inserting or reordering a member changes every later number. Some sets repeat
 * values kept elsewhere: LadogaDevTypes repeats TalraliaType, TCUsecases repeats TCUsecase, and
 * LadogaBindCommands repeats WIRELESS_COMMAND.
 */
namespace RunModule
{
    internal static class Protocol
    {
        /// <summary>
        /// Address-unit kinds by byte. Implicit members count on from the last explicit one, so AVI
        /// is 2, ADPI 3 and ISM5 4.
        /// </summary>
        internal enum AUTypes : byte
        {
            MKZ = 1,
            AVI,
            ADPI,
            ISM5,
            /// <summary>
            /// After ISM1 = 11 the count restarts: AR1 is 12, ISM4 13, ISM2 14, AMK 15, ATI 16 and
            /// AOPI 17.
            /// </summary>
            ISM1 = 11,
            AR1,
            ISM4,
            ISM2,
            AMK,
            ATI,
            AOPI,
            /// <summary>
            /// 18, 19, 21, 28, 30, 31 and 33 to 63 have no name, and a byte in those gaps casts to
            /// an unnamed value without error.
            /// </summary>
            ISM220 = 20,
            OSZ = 22,
            MPT = 23,
            A2RPI = 24,
            A2DPI = 25,
            ARMINI = 26,
            IRS = 27,
            A2ISM2 = 29,
            AR5 = 32,
            ASTRA = 64,
        }

        /// <summary>
        /// Command bytes. Only each member's value matters, not where it is declared.
        /// </summary>
        internal enum Commands : byte
        {
            KD2_GET_FLASH_STATE = 0x70,
            KD2_GET_STORE_STATE = 0x71,
            KD2_CMD_STORE_SYNC = 0x72,
            KD2_CMD_STORE_ASYNC = 0x73,
            KD2_CMD_STORE_CHECK_ASYNC = 0x74,
            KD2_CMD_STORE_STOP_ASYNC = 0x75,

            /// <summary>
            /// GET_STATE and DISPLAY follow implicitly as 0x81 and 0x82. 0x83 has no name.
            /// </summary>
            GET_VERSION = 0x80,
            GET_STATE,
            DISPLAY,
            RTC_WORK = 0x84,
            GET_EVENTS = 0x86,
            /// <summary>
            /// Implicit, so 0x87, one after GET_EVENTS.
            /// </summary>
            CONTROL,
            NEW_STATUS = 0x89,
            GET_STATUS = 0x91,
            AS_REQUEST = 0x93,
            USER = 0x94,
            WIRELESS = 0x95,
            /// <summary>
            /// Declared before the file commands though its value is larger. The value alone sets
            /// the byte.
            /// </summary>
            SYNC = 0xEE,
            FILE_LIST = 0xAA,
            CREATE_FILE = 0xAB,
            READ_FILE = 0xAC,
            REMOVE_FILE = 0xAD,

            API_REMOTE = 0xAF,

            /// <summary>
            /// Shares 0x73 with KD2_CMD_STORE_ASYNC, so a raw 0x73 cannot tell which was meant and
            /// the request context must decide. Enum.ToString may show either name.
            /// </summary>
            GET_SU_VERSION = 0x73,
        }

        /// <summary>
        /// Two-byte event codes. Sensor and line faults run from 0x01 to 0x27, system and power
        /// events start at 0x3C, and communication codes start at 0xBE.
        /// </summary>
        internal enum EventCodes : ushort
        {
            NOT_USED = 0x00,

            WIRE_CIRCUITING = 0x01,
            WIRE_BREACKAGE = 0x02,
            UNRECOGNIZABLE = 0x03,
            NO_CONNECTION = 0x04,
            TAMPER = 0x05,
            INSENSE = 0x06,
            DUST = 0x07,
            FIRE = 0x08,
            ERROR = 0x09,
            CONFIGURATION = 0x0A,
            DOUBLE_ADDRESS_DETECT = 0x0B,
            LOW_SENSE = 0x0C,
            OPEN = 0x0D,
            CLOSE = 0x0E,
            TEST_FAILURE = 0x0F,
            ALARM = 0x10,
            TEST_FIRE = 0x11,
            NOISE = 0x12,
            HARDWARE_FAULT = 0x13,
            WAIT_START = 0x14,
            DEVICE_SUBSTITUTION = 0x15,
            DOOR_HOLDING = 0x16,
            DOOR_BREAK = 0x17,
            NOISE_IN_THE_ROOM = 0x18,
            BROKEN_GLASS = 0x19,
            IMITATION_FIXED = 0x1A,
            BLOCKED = 0x1B,
            RELEASED = 0x1C,
            DOOR_CLOSED = 0x1D,
            DOOR_OPENED = 0x1E,
            NOT_CALIBRATED = 0x1F,
            ND_NO_CONNECTION = 0x20,
            WIRE_BREAK_BY_PLUS = 0x21,
            WIRE_BREAK_BY_MINUS = 0x22,
            WAS_REBOOT = 0x23,
            FIRE_DIFF = 0x24,
            FIRE_MAX = 0x25,
            NO_220 = 0x26,

            SYSTEM_START = 0x3C,
            TIME_CHANGE = 0x3D,
            TIME_FAULT = 0x3E,
            TEST_LOG = 0x3F,
            /// <summary>
            /// 0x40 has no name here, between TEST_LOG and LOW_VOLTAGE.
            /// </summary>
            LOW_VOLTAGE = 0x41,
            HIGH_VOLTAGE = 0x42,
            ON = 0x43,
            OFF = 0x44,
            SYNC_ERROR = 0x45,
            BASE_POWER_SUPPLY = 0x46,
            REZERV_POWER_SUPPLY = 0x47,
            WRONG_ACCESS_CODE = 0x48,
            ISOLATOR_ON = 0x49,
            IN_BOOTLOADER = 0x4A,
            WIRE1_BREACKAGE = 0x4B,
            WIRE2_BREACKAGE = 0x4C,
            OUTPUT_SUPPLY = 0x4D,
            BATTERY_ABSENT = 0x4E,
            ALARM_ANGLE = 0x4F,
            ALARM_SHOCK = 0x50,
            ALARM_AUDIO = 0x51,
            ALARM_LONG_SIGNAL = 0x52,
            ALARM_LONG_LOW_SIGNAL = 0x53,
            ALARM_LEVEL_1_ERROR = 0x54,
            ALARM_LEVEL_2_ERROR = 0x55,
            ALARM_ACCELEROMETER_ERROR = 0x56,
            DISABLED_IN_CONFIGURATION = 0x57,
            BAD_CLIENT = 0x58,
            CID_NO_ANSWER = 0xBE,
            /// <summary>
            /// Implicit, so 0xBF.
            /// </summary>
            CID_NO_CONFORMATION,
            MODEM_NO_REG = 0xC8,
            /// <summary>
            /// The modem codes count on from MODEM_NO_REG at 0xC8, ending with
            /// MODEM_GPRS_CANNOT_CONNECT at 0xCF.
            /// </summary>
            MODEM_LOW_SIGNAL,
            MODEM_PINCODE_PERSIST,
            MODEM_VERSION_UNSUPPORTED,
            MODEM_LOW_BALANCE,
            MODEM_SMS_CANNOT_SEND,
            MODEM_GPRS_CONFIG_ERROR,
            MODEM_GPRS_CANNOT_CONNECT
        }

        /// <summary>
        /// Wireless bind commands in one byte. They use the same numbers, 1 to 4, as
        /// WIRELESS_COMMAND.
        /// </summary>
        internal enum LadogaBindCommands : byte
        {
            START_BIND = 0x01,
            STOP_BIND = 0x02,
            DELETE = 0x03,
            ERASE_ALL = 0x04,
        }
        
        /// <summary>
        /// Mirrors TalraliaType value for value; keep both in step.
        /// </summary>
        internal enum LadogaDevTypes : byte
        {
            /// <summary>
            /// Byte-backed, while TalraliaType is int, so casting to this type keeps only the low
            /// byte. Every listed value is at most 31 and fits.
            /// </summary>
            NONE = 0,

            PD_RK = 5,
            MK_RK = 6,
            MK1_RK = 7,
            IPR_RK = 8,
            FOTON12_RK = 9,
            FOTON19_RK = 10,
            FOTON_SH2_RK = 11,
            FOTON12B_RK = 12,
            GLASS_3_RK = 13,
            KTC_RK = 14,
            PIRON8_RK = 15,
            PIRON8B_RK = 16,
            STZ_RK = 17,
            GRAN_RK = 18,
            TRUBACH_RK = 19,
            TRUBACH_T_RK = 20,
            ZVON_RK = 21,
            BKV_RK = 22,
            BRV_RK = 23,
            KTC1_RK = 24,
            MK2_RK = 25,
            MK3_RK = 26,
            PIRON_S2_RK = 27,
            PIRON4_RK = 28,
            PIRON5_RK = 29,
            STZ1_RK = 30,
            MK4_RK = 31,
        }

        /// <summary>
        /// Network device kinds. The numbers are sparse, so an unknown byte casts to an unnamed
        /// value rather than failing.
        /// </summary>
        internal enum NetDevTypes : byte
        {
            SKSHS01 = 4,
            NCLB = 7,
            SKIU01 = 8,
            SKSHS02 = 9,   // -> 44CM24(RS4IO)
            BIS_01 = 14,  // -> 34H01
            SKSHS04 = 17,
            PPO01 = 23,  // -> 23RS4(ППО-01РИ)
            SKUP = 24,
            PPD01 = 25,  // -> 24,24R(ППД-01РИ)
            SKIU02 = 27,
            R020 = 29,
            PUO3 = 31,
            SKASH = 33,
            /// <summary>
            /// Declared after SKASH but smaller. List order has no effect.
            /// </summary>
            SKU = 32,
            PPK = 34,
            BIS = 35, // 34 Предыдущее
            KA2 = 36,
            KD2 = 41,  
            TI = 45,
            RK = 46,
            PUO3R = 47,

            IBP12 = 51,
            SKIU06 = 54,  // 14RS4R
            SKSHS16 = 58,  // 44CM24R
            PC = 240
        }

        /// <summary>
        /// Int-backed. Unknown takes 0 implicitly and is the default of an unset field. PPK is 1,
        /// then PPK_M 2, PPK_E 3, PPK_E_9 4 and PPK_T 5.
        /// </summary>
        internal enum PPKTypes
        {
            Unknown,
            PPK = 1,
            PPK_M,
            PPK_E,
            PPK_E_9,
            PPK_T
        }

        /// <summary>
        /// Header size per file kind as a byte value. LINKED is the largest at 20, so room for it
        /// also covers PC at 10 and FAT at 16.
        /// </summary>
        internal enum RbcFileHeaderSizes : byte
        {
            PC = 10,
            FAT = 16,
            LINKED = 20
        }

        /// <summary>
        /// Only two file type codes are named, 0x00 and 0x04. Any other byte casts to an unnamed
        /// value.
        /// </summary>
        internal enum RbcFileTypes : byte
        {
            FILE_TYPE_BIN = 0x00,
            FILE_TYPE_DATA = 0x04
        }

        /// <summary>
        /// Reply status codes as ushort. OK is 0, and the file-related codes sit together from 0x5A
        /// to 0x5F.
        /// </summary>
        internal enum ReturnCodes : ushort
        {
            OK = 0x00,
            ERROR = 0x01,
            NO_CONNECTION = 0x02,
            CONFIG_ERROR = 0x05,
            TYPE_ERROR = 0x06,
            COMMAND_IN_PROGRESS = 0x0A,
            USERNOTFOUND = 0x0B,
            ERROROBJECTTYPE = 0x1A,
            UNKNOWCOMMAND = 0x1B,
            ENDOFOBJECTLIST = 0x1E,
            NONEWPROTOCOLRECORDS = 0x1F,
            FILENOTFOUND = 0x5A,
            EOF = 0x5B,
            FILEWRITEERROR = 0x5C,
            NEEDRESET = 0x5D,
            NO_RIGHTS = 0x5E,
            NEED_LOGIN = 0x5F
        }

        /// <summary>
        /// Bit flags packed in one status byte, and several can be set at once. For example, 0x09
        /// is BOOTLOADER | PROTOCOL, so test a bit with &amp; or HasFlag rather than ==.
        /// </summary>
        [System.Flags]
        internal enum StateWord : byte
        {
            BOOTLOADER = 0x01,
            OSCILLOSCOPE = 0x02,
            ACCESS = 0x04,
            PROTOCOL = 0x08,
            AW_NOT_READY = 0x10,
            MULTI_IP = 0x20,
            SERIAL_SEARCH_RUNNING = 0x40,
            NEW_STATUSES = 0x80
        }
        /// <summary>
        /// Implicit numbering from 0: NDS is 1, SCRIPT 16, KERNEL 20 and ARCHER_WIRELESS 43. Adding
        /// a member anywhere but the end renumbers all later ones.
        /// </summary>
        internal enum SystemSNIDTypes : ushort
        {
            AREAS = 0,
            NDS,
            ACCESS_LEVEL,
            CALENDAR,
            TIME_ZONE,
            MENU_SETTINGS,
            LIST_OF_AREAS,
            LOCAL_DB,
            PPK_PERIPHERY,
            AW_CONF,
            AW2_WIRE1_CONF,
            AW2_WIRE2_CONF,
            MODEM_COMMANDS,
            IP_CONF0,
            RS232_CONF0,
            RS485_CONF0,
            SCRIPT,
            IP_DEVICE_PORT_CONF,
            IP_DEVICE_CONF,
            PC_HANDLER,
            KERNEL,
            CONSOLE,
            CONSOLE_WEB,
            SD,
            UPS,
            INPUT_TAMPER,
            LED,
            RELAYS,
            OUTS,
            PCN,
            READER,
            WIRE1,
            WIRE2,
            ADDR_DEVICES_P2,
            AREAS_TASK,
            IN,
            ACCESS_POINTS,
            DIRECTION,
            BUTTONS,
            LOCAL_VARIABLE,
            AREA_VARIABLE,
            GLOBAL_VARIABLE,
            TALRALIA_WIRELESS,
            ARCHER_WIRELESS
        }

        /// <summary>
        /// Byte-backed use cases that equal TCUsecase value for value, except that TC_UNDEFINED,
        /// FAILURE_AU, TCO_SCRIPT and ALL are absent. Casting those from TCUsecase gives unnamed
        /// values 0x00, 0x41, 0x81 or 0xFF.
        /// </summary>
        internal enum TCUsecases : byte
        {
            FAILURE_OUTPUT = 0x06,
            TECHNO_INPUT = 0x09,
            RESET_INPUT = 0x0E,
            FIRE = 0x11,
            MANUAL_FIRE = 0x12,
            FIRE1_OUTPUT = 0x19,
            FIRE2_OUTPUT = 0x1A,
            ALARM_INPUT = 0x21,
            BUTTON_ARM = 0x22,
            BUTTON_DISARM = 0x23,
            ALARM_OUTPUT = 0x27,
            ARM_OUTPUT = 0x28,
            DUTY_CONTROL_INPUT = 0x29,
            EXTINGUISH_OUTPUT = 0x30,
            EVACUATION_OUTPUT = 0x31,
            DIRECTION = 0x33,
            REMOTE_CONTROL_INPUT = 0x35,
            LAUNCH_ENDS_INPUT = 0x36,
            LAUNCH_CANCELED_INPUT = 0x37,
            FAILURE_INPUT = 0x40,
            ANNUNCIATOR = 0x50,
            AREA_LINK = 0x60,
            READER = 0x70,
            ACCESS_POINT = 0x71,
            UNIVERSAL_OUTPUT = 0x80,
            // Chosen values, as in TCUsecase.
            RELAY = 0x90,
            START_OTV = 0x91,
            ASPT_AVT = 0x92,
            START_GOEVAK = 0x93,
            START_GOEVAK_AVT = 0x94,
            RELAY_AVT = 0x95,
            GKF_PERSONAL_ACCESS = 0x96,
            GKF_AREALINK_ACCESS = 0x97,
            GKF_AR_MANAGMENT = 0x98,
            SIGNUM_REBOOT = 0x99,
            /// <summary>
            /// Ends the run of eleven consecutive codes that RELAY begins at 0x90.
            /// </summary>
            START_BKI = 0x9A
        }
    }
}
