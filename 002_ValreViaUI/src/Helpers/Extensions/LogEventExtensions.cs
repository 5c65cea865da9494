/*
 * Turns an ExtendedStatus into the colour and hint text shown for a single object (the TCO
 * methods) or for an area (the Area methods). The colour methods walk a fixed priority list and
 * return the first condition that holds, so only one state decides the colour. The hint methods
 * instead collect every condition that holds, joined with ", ", and fall back to "Норма" when none
 * does. In all four, ErrorStatus short-circuits everything else.
 */
using RubiconServer.Extensions;
using RubiconServer.Structs;

namespace ValreVia.UI.Helpers.Extensions {
    internal static class LogEventExtensions {

        /// <summary>
        /// The order sets the priority. A status with FireState not NORM and OnOff true gives
        /// COLOR_FIRE, because the fire check runs first. Bypass outranks fire here, TroubleState
        /// shares COLOR_FAULT with ErrorStatus, and Wait is not checked, so it never affects this
        /// colour.
        /// </summary>
        internal static ColorType GetTCOColorType(this ExtendedStatus status) {
            if(status.ErrorStatus) return ColorType.COLOR_FAULT;
            if(status.Bypass != RubiconServer.Enums.BypassState.NOT) return ColorType.COLOR_BYPASS;
            if(status.FireState != RubiconServer.Enums.FireState.NORM) return ColorType.COLOR_FIRE;
            if(status.AlarmState != RubiconServer.Enums.AlarmState.NORM) return ColorType.COLOR_ALARM;
            if(status.TroubleState != RubiconServer.Enums.TroubleState.NORM) return ColorType.COLOR_FAULT;
            if(status.APState != RubiconServer.Enums.AccessPointState.NORM) return ColorType.COLOR_TECH;
            if(status.OnOff) return ColorType.COLOR_ON;
            if(status.AlarmEnabled) return ColorType.COLOR_ARMED;
            if(status.NotReady) return ColorType.COLOR_NOT_READY;
            return ColorType.COLOR_DEFAULT;
        }

        /// <summary>
        /// Each active condition appends its text, preceded by a comma only when something is
        /// already there. With FireState and OnOff both set, the result is the fire text followed
        /// by ", Включено". The append order differs from the priority in GetTCOColorType; for
        /// instance, bypass comes after the access point state here.
        /// </summary>
        internal static string GetTCOHint(this ExtendedStatus status) {
            var hint = string.Empty;
            // A configuration error returns only its own message and hides every other flag.
            if(status.ErrorStatus) return "Ошибка конфигурации (попробуйте записать область)";
            if(status.FireState != RubiconServer.Enums.FireState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.FireState.GetString();
            }
            if(status.AlarmState != RubiconServer.Enums.AlarmState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.AlarmState.GetString();
            }
            if(status.TroubleState != RubiconServer.Enums.TroubleState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.TroubleState.GetString();
            }
            if(status.APState != RubiconServer.Enums.AccessPointState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.APState.GetString();
            }
            if(status.Bypass != RubiconServer.Enums.BypassState.NOT) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.Bypass.GetString();
            }
            if(status.OnOff) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Включено";
            }
            if(status.AlarmEnabled) {
                // hint starts as string.Empty and only grows, so this comparison with "" behaves
                // the same as the IsNullOrEmpty checks around it.
                if(hint != "") hint += ", ";
                hint += "На охране";
            }
            if(status.NotReady) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Не готов";
            }
            if(status.Wait) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Ожидание старта";
            }
            if(!string.IsNullOrEmpty(hint)) return hint;
            return "Норма";
        }

        /// <summary>
        /// In the area variant, the extinguishing state counts as active whenever it is anything
        /// other than AUTO_OFF. Trouble and bypass add fixed summary texts instead of their enum
        /// strings, and Tampered and AutomaticsOn are included.
        /// </summary>
        internal static string GetAreaHint(this ExtendedStatus status) {
            var hint = string.Empty;
            if(status.ErrorStatus) return "Ошибка конфигурации (попробуйте записать область)";
            if(status.ExtinguichingState != RubiconServer.Enums.ExtinguishingState.AUTO_OFF) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.ExtinguichingState.GetString();
            }
            if(status.FireState != RubiconServer.Enums.FireState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.FireState.GetString();
            }
            if(status.AlarmState != RubiconServer.Enums.AlarmState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += status.AlarmState.GetString();
            }
            if(status.TroubleState != RubiconServer.Enums.TroubleState.NORM) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Есть неисправности";
            }
            if(status.AutomaticsOn) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Автоматика Включена";
            }
            if(status.AlarmEnabled) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "На охране";
            }
            if(status.Tampered) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Технологический сигнал";
            }
            if(status.NotReady) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Не готова";
            }
            if(status.Wait) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Сброс (попытка восстановления)";
            }
            if(status.Bypass != RubiconServer.Enums.BypassState.NOT) {
                if (!string.IsNullOrEmpty(hint)) hint += ", ";
                hint += "Есть в ремонте (обходе)";
            }
            if(!string.IsNullOrEmpty(hint)) return hint;
            return "Норма";
        }

        /// <summary>
        /// Any extinguishing state other than AUTO_OFF ranks with fire as COLOR_FIRE, and
        /// AutomaticsOn and AlarmEnabled both give COLOR_ARMED. Bypass is checked last, so for
        /// areas it only colours the row when nothing else is active.
        /// </summary>
        internal static ColorType GetAreaColorType(this ExtendedStatus Status) {
            if(Status.ErrorStatus) return ColorType.COLOR_FAULT;
            if(Status.ExtinguichingState != RubiconServer.Enums.ExtinguishingState.AUTO_OFF) return ColorType.COLOR_FIRE;
            if(Status.FireState != RubiconServer.Enums.FireState.NORM) return ColorType.COLOR_FIRE;
            if(Status.AlarmState != RubiconServer.Enums.AlarmState.NORM) return ColorType.COLOR_ALARM;
            if(Status.TroubleState != RubiconServer.Enums.TroubleState.NORM) return ColorType.COLOR_FAULT;
            if(Status.AutomaticsOn) return ColorType.COLOR_ARMED;
            if(Status.AlarmEnabled) return ColorType.COLOR_ARMED;
            if(Status.Tampered) return ColorType.COLOR_TECH;
            if(Status.NotReady) return ColorType.COLOR_NOT_READY;
            if(Status.Wait) return ColorType.COLOR_NOT_READY;
            if(Status.Bypass != RubiconServer.Enums.BypassState.NOT) return ColorType.COLOR_BYPASS;
            return ColorType.COLOR_DEFAULT;
        }
    }
}
