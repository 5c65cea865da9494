/*
 * Status tracker for TCO items, which may be ordinary points, area links or script links. GetImage
 * first branches on the configuration type. Area links reuse the area icon priority with
 * Link-suffixed files, script links show only started or normal, and everything else goes through
 * the point chain. GetHint does not branch on type and joins every active condition with commas,
 * while GetInfo adds the error-code suffix.
 */
using System.Windows;
using ValreVia.UI.Models.State;
using ValreVia.UI.Statuses;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Utils;
using static RubiconServer.Enums.FireState;
using static ValreVia.UI.Models.ObjectState;
using static RubiconServer.Enums.BypassState;
using static RubiconServer.Enums.AccessPointState;
using static RubiconServer.Enums.TroubleState;
using static RubiconServer.Enums.AlarmState;
using static RubiconServer.Enums.ExtinguishingState;

namespace ValreVia.UI.Models.Statuses
{
    internal class TcoStatusTrackerBase : StatusTrackerBase<TCOVM>
    {
        public TcoStatusTrackerBase(TCOVM visualObject)
            : base(visualObject)
        {
        }

        protected override string GetImage()
        {
            // The type pattern decides which icon set applies; any other configuration type leaves
            // the switch and continues below.
            switch (RubiconObject.CFG)
            {
                case AreaLink _ :
                    // Same order as the area tracker: extinguishing, fire, alarm, trouble, armed,
                    // not ready, bypass, then disarmed.
                    switch (Status.ExtinguichingState)
                    {
                        case ExtinguishingState.EVACUATION:
                        case ExtinguishingState.EXTINGUICHING:
                        case ExtinguishingState.END_OF_EXTINGUICHING:
                            return "AreaFireLink.png";
                    }
                    switch (Status.FireState)
                    {
                        case FireState.ATTENTION:
                            return "AreaAttentionLink.png";
                        case FireState.FIRE:
                            return "AreaFireLink.png";
                    }
                    switch(Status.AlarmState)
                    {
                        case AlarmState.BURGLARY:
                        case ALARM:
                        case AlarmState.SILENTALARM:
                            return "AreaAlarmLink.png";
                    }
                    if (Status.TroubleState != 0)
                        return "AreaFaultLink.png";
                    if (Status.AutomaticsOn || Status.AlarmEnabled)
                        return "AreaArmedLink.png";
                    if (Status.NotReady)
                        return "AreaNotReadyLink.png";
                    if (Status.Bypass != 0)
                        return "AreaBypassLink.png";
                    return "AreaDisarmedLink.png";

                case ScriptLink _:
                    // A script link shows started while OnOff is set.
                    if (Status.OnOff)
                        return "ScriptLinkStarted.png";
                    return "ScriptLinkNorm.png";
            }

            // For ordinary points bypass is checked first, so a bypassed point shows TcoBypass.png
            // even while on fire.
            if (Status.Bypass != 0)
                return "TcoBypass.png";

            if (Status.FireState == FireState.FIRE)
                return "TcoFire.png";
            if (Status.FireState == FireState.ATTENTION)
                return "TcoAttention.png";

            switch (Status.AlarmState)
            {
                case AlarmState.BURGLARY:
                case ALARM:
                case AlarmState.SILENTALARM:
                    return "TcoAlarm.png";
            }

            // Lost connection gets its own icon; any other nonzero trouble shows the fault icon.
            if (Status.TroubleState != 0)
            {
                if (Status.TroubleState == TroubleState.LOSTCONNECTION)
                    return "TcoDisconnected.png";

                return "TcoFault.png";
            }
            if (Status.NotReady)
                return "TcoNotReady.png";

            // On is checked after not ready, so a point that is both shows the not-ready icon.
            if (Status.OnOff)
                return "TcoOn.png";

            // Blocked shows its own icon; any other nonzero access point state shows released.
            if (Status.APState != 0)
            {
                if (Status.APState == BLOCKED)
                    return "TcoBlocked.png";

                return "TcoReleased.png";
            }

            return "TcoNorm.png";
        }

        protected override string GetHint()
        {
            string hint = "";

            // A configuration error replaces the whole hint.
            if (Status.ErrorStatus)
                return "Ошибка конфигурации (попробуйте записать область)";

            if (Status.FireState != FireState.NORM)
            {
                if (hint != "") hint += ", ";

                // ATTENTION reads as the first fire stage; any other non-NORM fire state reads as
                // the second.
                if (Status.FireState == FireState.ATTENTION)
                    hint += "Пожар";

                else
                    hint += "Пожар 2";
            }

            if (Status.AlarmState != AlarmState.NORM)
            {
                if (hint != "") hint += ", ";

                if (Status.AlarmState == AlarmState.BURGLARY)
                    hint += "Проникновение";
                else if (Status.AlarmState == ALARM)
                    hint += "Тревога";
                else if (Status.AlarmState == AlarmState.SILENTALARM)
                    hint += "Тихая тревога";
            }

            if (Status.TroubleState != 0)
            {
                if (hint != "") hint += ", ";

                if (Status.TroubleState == TroubleState.WARNING)
                    hint += "Предупреждение";
                else if (Status.TroubleState == TroubleState.TROUBLE)
                    hint += "Неисправность";
                else if (Status.TroubleState == TroubleState.LOSTCONNECTION)
                    hint += "Нет связи";
            }

            // Only BLOCKED and DEBLOCKED have labels here, whereas in GetImage every nonzero state
            // other than BLOCKED shows released.
            if (Status.APState != 0)
            {
                if (hint != "") hint += ", ";

                if (Status.APState == BLOCKED)
                    hint += "Заблокирована";
                else if (Status.APState == AccessPointState.DEBLOCKED)
                    hint += "Разблокирована";
            }

            // Three bypass kinds are told apart: bypassed for repair, bypassed until disarming,
            // and bypassed until restore.
            if (Status.Bypass != 0)
            {
                if (hint != "") hint += ", ";

                if (Status.Bypass == BypassState.DISABLE)
                    hint += "В ремонте";
                else if (Status.Bypass == BypassState.DISABLE_BY_ARM)
                    hint += "Обойден до снятия";
                else if (Status.Bypass == BypassState.DISABLE_BY_RESTORE)
                    hint += "Обойден до восстановления";
            }

            // For example, a point with TROUBLE that is switched on gives 'Неисправность,
            // Включено'.
            if (Status.OnOff)
            {
                if (hint != "") hint += ", ";
                hint += "Включено";
            }
            // AlarmEnabled appears in the hint but has no icon of its own for ordinary points.
            if (Status.AlarmEnabled)
            {
                if (hint != "") hint += ", ";
                hint += "На охране";
            }
            if (Status.NotReady)
            {
                if (hint != "") hint += ", ";
                hint += "Не готов";
            }
            // Wait here reads as waiting for start, unlike the area tracker's reset text.
            if (Status.Wait)
            {
                if (hint != "") hint += ", ";
                hint += "Ожидание старта";
            }

            // No active condition gives 'Норма'.
            if (hint == "") hint = "Норма";

            return hint;
        }

        protected override string GetInfo()
        {
            // Error-code suffix with a leading space; empty when no code is set.
            if (ErrorCode != ERRORCODE.CODE_NOT_USED)
                return $" ({ErrorCode.GetString()})";

            return string.Empty;
        }
    }
}
