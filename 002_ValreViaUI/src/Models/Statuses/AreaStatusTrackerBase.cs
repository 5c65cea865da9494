/*
 * Turns an area's status into an icon file name and a hint text for display, through the base
 * tracker's three overrides. GetImage picks one icon by a fixed priority. GetHint lists every
 * active condition joined by commas, or returns a single configuration-error text when ErrorStatus
 * is set.
 */
using ValreVia.UI.Models.Children;
using ValreVia.UI.Statuses;
using RubiconServer.Configurations;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Utils;

using static RubiconServer.Enums.AlarmState;
using static RubiconServer.Enums.BypassState;
using static RubiconServer.Enums.ExtinguishingState;
using static RubiconServer.Enums.FireState;

namespace ValreVia.UI.Models.Statuses
{
    class AreaStatusTrackerBase : StatusTrackerBase<AreaVM>
    {
        public AreaStatusTrackerBase(AreaVM visualObject)
            : base(visualObject)
        {
        }

        /// <summary>
        /// Priority order: extinguishing phases, fire stages, alarm kinds, trouble, armed, not
        /// ready, bypass, then disarmed. For example, an area that is both on fire and in trouble
        /// shows AreaFire.png because fire is checked first.
        /// </summary>
        protected override string GetImage()
        {
            switch (Status.ExtinguichingState)
            {
                case ExtinguishingState.EVACUATION:
                case ExtinguishingState.EXTINGUICHING:
                case ExtinguishingState.END_OF_EXTINGUICHING:

                    // Evacuation and the end of extinguishing share the fire icon with active
                    // extinguishing.
                    return "AreaFire.png";
            }

            switch(Status.FireState)
            {
                case FireState.ATTENTION:
                    return "AreaAttention.png";

                case FireState.FIRE:
                    return "AreaFire.png";
            }

            switch (Status.AlarmState)
            {
                case AlarmState.BURGLARY:
                case ALARM:
                case AlarmState.SILENTALARM:
                    return "AreaAlarm.png";
            }

            // Any nonzero trouble state counts, whatever its kind.
            if (Status.TroubleState != 0)
                return "AreaFault.png";

            // Armed means either automatics on or alarm enabled; both share one icon.
            if (Status.AutomaticsOn || Status.AlarmEnabled)
                return "AreaArmed.png";

            // Not ready is checked only after armed, so an armed area that is not ready shows the
            // armed icon.
            if (Status.NotReady)
                return "AreaNotReady.png";

            if (Status.Bypass != 0)
                return "AreaBypass.png";

            return "AreaDisarmed.png";
        }

        protected override string GetHint()
        {
            string hint = "";

            // A configuration error replaces the whole hint rather than being joined to it.
            if (Status.ErrorStatus)
                return  "Ошибка конфигурации (попробуйте записать область)";

            // Each block adds a comma first when text is already present; for example, BURGLARY
            // with AlarmEnabled gives 'Проникновение, На охране'.
            if (Status.ExtinguichingState != ExtinguishingState.AUTO_OFF)
            {
                if (hint != "") hint += ", ";

                if (Status.ExtinguichingState == ExtinguishingState.END_OF_EXTINGUICHING)
                    hint += "Пожаротушение закончено";
                else if (Status.ExtinguichingState == ExtinguishingState.EVACUATION)
                    hint += "Идет эвакуация";
                else if (Status.ExtinguichingState == ExtinguishingState.EXTINGUICHING)
                    hint += "Идет пожаротушение";
            }

            // Any fire state other than NORM and ATTENTION is reported as the second fire stage.
            if (Status.FireState != FireState.NORM)
            {
                if (hint != "") hint += ", ";

                if (Status.FireState == FireState.ATTENTION)
                    hint += "Пожар 1 (Внимание)";

                else
                    hint += "Пожар 2 (Пожар)";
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
                hint += "Есть неисправности";
            }

            if (Status.AutomaticsOn)
            {
                if (hint != "") hint += ", ";
                hint += "Автоматика Включена";
            }
            // Unlike GetImage, automatics and armed give separate phrases, so both can appear.
            if (Status.AlarmEnabled)
            {
                if (hint != "") hint += ", ";
                hint += "На охране";
            }
            if (Status.Tampered)
            {
                if (hint != "") hint += ", ";
                hint += "Технологический сигнал";
            }
            if (Status.NotReady)
            {
                if (hint != "") hint += ", ";
                hint += "Не готова";
            }
            if (Status.Wait)
            {
                if (hint != "") hint += ", ";
                hint += "Сброс (попытка восстановления)";
            }
            if (Status.Bypass != 0)
            {
                if (hint != "") hint += ", ";
                hint += "Есть в ремонте (обходе)";
            }

            // With no condition active the hint is 'Норма'.
            if (hint == "") hint = "Норма";

            return hint;
        }

        /// <summary>
        /// Areas add no info suffix.
        /// </summary>
        protected override string GetInfo()
        {
            return string.Empty;
        }
    }
}
