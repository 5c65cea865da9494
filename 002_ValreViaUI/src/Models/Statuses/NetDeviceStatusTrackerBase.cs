/*
 * Status tracker for network devices that derives an icon, a hint and an error-code suffix from
 * the device's status.
 */
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Objects.SU;
using ValreVia.UI.Statuses;
using RubiconServer.Configurations;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Utils;

using static RubiconServer.Enums.TroubleState;

namespace ValreVia.UI.Models.Statuses
{
    class NetDeviceStatusTrackerBase<T> : StatusTrackerBase<NetDeviceVM> where T:ConfigObjectBase
    {
        public NetDeviceStatusTrackerBase(NetDeviceVM visualObject)
            : base(visualObject)
        {
        }

        /// <summary>
        /// Any nonzero trouble gives a fault icon, except lost connection, which has its own.
        /// </summary>
        protected override string GetImage()
        {
            if (Status.TroubleState != 0)
            {
                if (Status.TroubleState == TroubleState.LOSTCONNECTION)
                    return "Rs485DeviceDisconnected.png";

                return "Rs485DeviceFault.png";
            }

            return "Rs485DeviceNorm.png";
        }

        protected override string GetHint()
        {
            string hint = "";

            // A configuration error returns its own message and skips the trouble text.
            if (Status.ErrorStatus)
                return "Ошибка конфигурации (попробуйте записать сетевое устройство)";

            if (Status.TroubleState != 0)
            {
                if (hint != "") hint += ", ";
                // Only warning, trouble and lost connection have labels; any other nonzero value
                // leaves the hint empty, so 'Норма' is returned.
                switch (Status.TroubleState)
                {
                    case TroubleState.WARNING:
                        hint += "Предупреждение";
                        break;
                    case TroubleState.TROUBLE:
                        hint += "Неисправность";
                        break;
                    case TroubleState.LOSTCONNECTION:
                        hint += "Нет связи";
                        break;
                }
            }

            if (!string.IsNullOrEmpty(hint))
                return hint;

            return "Норма";
        }

        protected override string GetInfo()
        {
            // When an error code is set it is formatted as a suffix with a leading space, such as
            // ' (text)'; otherwise the suffix is empty.
            if (ErrorCode != ERRORCODE.CODE_NOT_USED)
                return $" ({ErrorCode.GetString()})";

            return "";
        }
    }
}
