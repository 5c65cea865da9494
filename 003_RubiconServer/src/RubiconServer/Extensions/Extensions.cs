/*
 * Turns the server's enum codes into the Russian labels shown to users, and turns configuration
 * objects into the config-file objects sent to a device. Each GetString overload switches on one
 * enum and has a fallback for values without a case, either in a default branch or after the
 * switch; depending on the enum, that fallback is a formatted number, the enum's ToString, a fixed
 * phrase, an empty string or null. GetStuffedFilePacks builds a whole configuration in a fixed
 * order: collections go through GetFilePacks, single objects through GetFilePack, and extra
 * sections are chosen by PPKType. GetSize returns a per-AUType count.
 */
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.CommonSettings;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.UDP;
using RubiconServer.Configurations.Users;
using RubiconServer.Data;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Enums.Script;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;

using IPDeviceSettings = RubiconServer.Configurations.Ethernet.IPDeviceSettings;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;
using PPK = RubiconServer.Configurations.Devices.IP.IpPpk;
using ReturnCodes = RunModule.Protocol.ReturnCodes;
using RubiconServer.Configurations.Devices.IP;

namespace RubiconServer.Extensions
{
    /// <summary>
    /// Методы расширения системы.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Получить строковое значение из типа прибора <see cref="PPKType"/>.
        /// </summary>
        /// <param name="version">Тип прибора.</param>
        /// <returns>Строковое значение типа прибора.</returns>
        public static string GetString(this PPKType version)
        {
            // An extension method, so callers write version.GetString(); the compiler picks this
            // overload from the enum's static type, the same as for every other GetString here.
            // Unknown and PPK both return the same label, so the text alone cannot tell whether
            // the device type was actually identified.
            switch (version)
            {
                case PPKType.Unknown:
                    return "ППК";
                case PPKType.PPK:
                    return "ППК";
                case PPKType.PPK_M:
                    return "ППК-М";
                case PPKType.PPK_E:
                    return "ППК-Е";
                case PPKType.PPK_E_9:
                    return "ППК-Р";
                case PPKType.PPK_T:
                    return "ППК-Т";
                // Reached for any PPKType value with no case above, such as one cast from a raw
                // number. The value is cast to int and printed as lowercase hex with no padding,
                // so a value of 255 with no case would appear as [0xff].
                default:
                    return $"Неизвестная версия [0x{(int)version:x}]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="ReturnCodes"/>.
        /// </summary>
        /// <param name="rc"><see cref="ReturnCodes"/>.</param>
        /// <returns>Текстовое значение.</returns>
        internal static string GetString(this ReturnCodes rc)
        {
            // Declared internal, unlike most overloads in this class, so only code in the same
            // assembly can call it. ReturnCodes resolves through the alias at the top of the file
            // to the protocol's return-code enum.
            switch (rc)
            {
                // OK maps to an empty string rather than a word. A caller that appends or shows
                // this text therefore shows nothing on success and a message only when the code is
                // something else.
                case ReturnCodes.OK:
                    return "";
                case ReturnCodes.USERNOTFOUND:
                    return "Пользователь не найден";
                case ReturnCodes.ERROROBJECTTYPE:
                    return "Ошибка типа объекта";
                case ReturnCodes.UNKNOWCOMMAND:
                    return "Неизвестная команда";
                case ReturnCodes.ENDOFOBJECTLIST:
                    return "Конец списка объектов";
                case ReturnCodes.NONEWPROTOCOLRECORDS:
                    return "Нет новых записей журнала событий";
                case ReturnCodes.FILENOTFOUND:
                    return "Файл не найден";
                case ReturnCodes.FILEWRITEERROR:
                    return "Ошибка записи файла";
                case ReturnCodes.EOF:
                    return "Превышен размер файла";
                case ReturnCodes.NEEDRESET:
                    return "Нужна перезагрузка прибора";
                case ReturnCodes.NO_RIGHTS:
                    return "Недостаточно прав на управление";
                case ReturnCodes.COMMAND_IN_PROGRESS:
                    return "Команда в режиме обработки";
                // ERROR and the codes around it each have their own sentence, so the text is
                // enough to tell these results apart in a log or dialog.
                case ReturnCodes.ERROR:
                    return "Ошибка выполнения команды";
                case ReturnCodes.NO_CONNECTION:
                    return "Связь с СУ отсутствует";
                case ReturnCodes.CONFIG_ERROR:
                    return "Ошибка не соответсия конфигурации";
                case ReturnCodes.TYPE_ERROR:
                    return "Ошибка типа устройства";
                case ReturnCodes.NEED_LOGIN:
                    return "ППК требует логиниться паролем администратора";
                // Unmatched codes are cast to ushort and printed in decimal, not hex as in the
                // PPKType overload. A code of 300 with no case gives a message ending in [300].
                default:
                    return $"Код не найден [{(ushort)rc}]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="NetDevType"/>.
        /// </summary>
        /// <param name="type"><see cref="NetDevType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this NetDevType type)
        {
            // Each NetDevType member maps to a fixed short device label. The labels are written
            // out by hand and are not built from the member names, so renaming a member does not
            // change its text.
            switch (type)
            {
                case NetDevType.PPK:
                    return "ППК";
                case NetDevType.SKASH:
                    return "СКАШ";
                case NetDevType.BIS:
                    return "БИС-P";
                case NetDevType.BIS_01:
                    return "БИС-01";
                case NetDevType.KA2:
                    return "КА2";
                case NetDevType.KD2:
                    return "КД2";
                case NetDevType.SKIU01:
                    return "СКИУ-01";
                case NetDevType.SKIU02:
                    return "СКИУ-02";
                case NetDevType.SKIU06:
                    return "СКИУ-06";
                case NetDevType.PPD01:
                    return "ППД-01";
                case NetDevType.PUO3:
                    return "ПУО-03";
                case NetDevType.PUO3R:
                    return "ПУО-03р";
                case NetDevType.SKSHS01:
                    return "СКШС-01";
                case NetDevType.SKSHS02:
                    return "СКШС-02";
                case NetDevType.SKSHS04:
                    return "СКШС-04";
                case NetDevType.SKSHS16:
                    return "СКШС-16";
                case NetDevType.TI:
                    return "ТИ";
                case NetDevType.RK:
                    return "КР-Ладога";
                case NetDevType.PPO01:
                    return "ППО-01";
                case NetDevType.SKUP:
                    return "СКУП-01";
                case NetDevType.IBP12:
                    return "ИБП";
                // PC is the last named case. Any member added to NetDevType later shows the
                // numeric fallback below until a case is written for it.
                case NetDevType.PC:
                    return "ПК";
                // Unmatched values are cast to byte and printed in decimal, so an unlisted byte
                // value of 7 gives text ending in :7]. Unlike the PPKType and TCUsecase fallbacks,
                // no hex prefix is used.
                default:
                    return $"[Неизветный тип устройства:{(byte)type}]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="TCUsecase"/>.
        /// </summary>
        /// <param name="useCase"><see cref="TCUsecase"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this TCUsecase useCase)
        {
            // Each of these cases has its own text, and no two of them share a label, so the
            // returned string identifies the TCUsecase member without ambiguity.
            switch (useCase)
            {
                case TCUsecase.FAILURE_OUTPUT:
                    return "Выход \"Неисправность\"";
                case TCUsecase.FIRE:
                    return "Пожарный извещатель";
                case TCUsecase.MANUAL_FIRE:
                    return "Ручной пожарный извещатель";
                case TCUsecase.FIRE1_OUTPUT:
                    return "Выход \"Пожар 1 (Внимание)\"";
                case TCUsecase.FIRE2_OUTPUT:
                    return "Выход \"Пожар 2 (Пожар)\"";
                case TCUsecase.ALARM_INPUT:
                    return "Вход \"Тревожный\"";
                case TCUsecase.BUTTON_ARM:
                    return "Кнопка \"Взять/Снять\"";
                case TCUsecase.BUTTON_DISARM:
                    return "Кнопка снять с охраны (устар.)";
                case TCUsecase.ALARM_OUTPUT:
                    return "Выход \"Тревога\"";
                case TCUsecase.UNIVERSAL_OUTPUT:
                    return "Выход \"Универсальный\"";
                case TCUsecase.FAILURE_INPUT:
                    return "Вход \"Неисправность\"";
                case TCUsecase.ANNUNCIATOR:
                    return "Сигнализатор (Импульсный выход)";
                case TCUsecase.READER:
                    return "УСК (Считыватель)";
                case TCUsecase.AREA_LINK:
                    return "Ссылка на область";
                case TCUsecase.ACCESS_POINT:
                    return "УСК ТД (Точка доступа)";
                case TCUsecase.DIRECTION:
                    return "Направление";
                case TCUsecase.EVACUATION_OUTPUT:
                    return "Выход \"Эвакуация\" (АСПТ)";
                case TCUsecase.LAUNCH_CANCELED_INPUT:
                    return "Вход \"Отмена пуска/Дверь\" (АСПТ)";
                case TCUsecase.EXTINGUISH_OUTPUT:
                    return "Выход \"Пуск АУПТ\" (АСПТ)";
                case TCUsecase.REMOTE_CONTROL_INPUT:
                    return "Вход \"Дистанционный пуск\" (АСПТ)";
                case TCUsecase.LAUNCH_ENDS_INPUT:
                    return "Вход \"Пуск прошел\" (АСПТ)";
                case TCUsecase.DUTY_CONTROL_INPUT:
                    return "Вход \"Контроль наряда\"";
                case TCUsecase.TECHNO_INPUT:
                    return "Вход \"Технологический\"";
                case TCUsecase.RESET_INPUT:
                    return "Вход \"Сброс/откл. звука\"";
                case TCUsecase.ARM_OUTPUT:
                    return "Выход \"На охране\"";
                // ALL and TC_UNDEFINED are ordinary named cases with their own labels. An
                // undefined usage value never reaches the default branch through TC_UNDEFINED.
                case TCUsecase.ALL:
                    return "Все";
                case TCUsecase.TC_UNDEFINED:
                    return "Не задано";
                case TCUsecase.FAILURE_AU:
                    return "Неисправность АУ";
                case TCUsecase.TCO_SCRIPT:
                    return "Ссылка на скрипт";
                case TCUsecase.RELAY:
                    return "Выход \"Реле\"";
                case TCUsecase.START_OTV:
                    return "Выход \"Пуск ОТВ\"";
                case TCUsecase.ASPT_AVT:
                    return "Выход \"АСПТ\" (авт.)";
                case TCUsecase.START_GOEVAK:
                    return "Выход \"Пуск ГО/эвакуация\"";
                case TCUsecase.START_GOEVAK_AVT:
                    return "Выход \"Пуск ГО/эвакуация\" (авт.)";
                case TCUsecase.RELAY_AVT:
                    return "Выход \"Реле\" (авт.)";
                case TCUsecase.GKF_PERSONAL_ACCESS:
                    return "Личный доступ";
                case TCUsecase.GKF_AREALINK_ACCESS:
                    return "Доступ по ссылке на область";
                case TCUsecase.GKF_AR_MANAGMENT:
                    return "Управление областью";
                case TCUsecase.SIGNUM_REBOOT:
                    return "Перезагрузка";
                case TCUsecase.START_BKI:
                    return "Вход \"Пуск БКИ\"";
                // The default casts to byte and prints lowercase hex in parentheses, so an
                // unlisted byte value of 0x3c reads as (0x3c) at the end of the message.
                default:
                    return $"[Неизвестная конфигурация (0x{(byte)useCase:x})]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="AUType"/>.
        /// </summary>
        /// <param name="addr"><see cref="AUType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetStringFull(this AUType addr)
        {
            // Only four AUType values get a shorter name here, and every other value is handed to
            // GetString(AUType). For ISM1 this method returns ИСМ1, while GetString returns ИСМ22
            // исп.1. For A2ISM2 both methods give the same text.
            switch (addr)
            {
                case AUType.ISM1:
                    return "ИСМ1";
                case AUType.ISM2:
                    return "ИСМ2";
                case AUType.ISM4:
                    return "ИСМ4";
                case AUType.A2ISM2:
                    return "ИСМ22";
                default:
                    // Written as a plain static call rather than as an extension call, but the
                    // effect is the same. The result, including the unknown-type text, comes
                    // unchanged from GetString.
                    return GetString(addr);
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="AUType"/>.
        /// </summary>
        /// <param name="addr"><see cref="AUType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this AUType addr)
        {
            // Gives the longer labels for ISM1, ISM2 and ISM4. GetStringFull reaches this method
            // for every AUType except those three and A2ISM2, so changing a label here changes
            // both methods.
            switch (addr)
            {
                case AUType.MKZ:
                    return "МКЗ";
                case AUType.ADPI:
                    return "А2ДПИм";
                case AUType.A2DPI:
                    return "А*ДПИ";
                case AUType.AOPI:
                    return "АОПИ";
                case AUType.AVI:
                    return "АВИ";
                case AUType.A2RPI:
                    return "ИР";
                case AUType.ARMINI:
                    return "АРмини";
                case AUType.ISM4:
                    return "ИСМ220 исп.4";
                case AUType.ISM1:
                    return "ИСМ22 исп.1";
                case AUType.ISM2:
                    return "ИСМ22 исп.2";
                case AUType.AR5:
                    return "АР5";
                case AUType.IRS:
                    return "ИРС";
                case AUType.OSZ:
                    return "ОСЗ";
                case AUType.MPT:
                    return "МПТ";
                case AUType.ISM220:
                    return "ИСМ220";
                case AUType.AMK:
                    return "АМК";
                case AUType.ATI:
                    return "АТИ";
                case AUType.AR1:
                    return "АР1";
                case AUType.A2ISM2:
                    return "ИСМ22";
                case AUType.ISM5:
                    return "ИСМ5";
                // This fallback contains no number, so two different unlisted AUType values
                // produce identical text. Callers that need to tell them apart must log the raw
                // value themselves.
                default:
                    return "Неизвестный тип устройства";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="CMDCODE"/>.
        /// </summary>
        /// <param name="code"><see cref="CMDCODE"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this CMDCODE code)
        {
            // CMDCODE holds both commands and events, with member prefixes CMDCODE, EVCODE,
            // SCRIPTCODE, LEDCODE, FIRECODE and ACCODE. All of them go through this one switch and
            // get one label each.
            switch (code)
            {
                case CMDCODE.CMDCODE_ARM:
                    return "Взятие области под охрану";
                case CMDCODE.CMDCODE_DISARM:
                    return "Снятие области с охраны";
                case CMDCODE.EVCODE_INSTANT_ARM:
                    return "Взятие области без задержки";
                case CMDCODE.CMDCODE_ARM_FAULT:
                    return "Взятие области под охрану неудачно";
                case CMDCODE.CMDCODE_START_ARM_DELAY:
                    return "Запущена задержка взятия области под охрану";
                case CMDCODE.EVCODE_ARM_WITH_DISARM_BYPASS:
                    return "Взятие с обходом до снятия";
                case CMDCODE.EVCODE_INSTANT_ARM_WITH_DISARM_BYPASS:
                    return "Взятие с обходом до снятия, без задержки";
                case CMDCODE.EVCODE_ARM_WITH_RECOVER_BYPASS:
                    return "Взятие с обходом до восстановления";
                case CMDCODE.EVCODE_INSTANT_ARM_WITH_RECOVER_BYPASS:
                    return "Взятие с обходом до восстановления, без задержки";
                case CMDCODE.EVCODE_ARM_WITH_REPAIR:
                    return "Взятие с постановкой в ремонт";
                case CMDCODE.EVCODE_INSTANT_ARM_WITH_REPAIR:
                    return "Взятие с постановкой в ремонт, без задержки";
                case CMDCODE.CMDCODE_DISABLE_ALL_NONNORM:
                    return "Обойти все узлы 'не в норме'";
                case CMDCODE.CMDCODE_ENABLE_ALL_DISABLED:
                    return "На дежурство всех обойденных";
                // The script-flow codes, goto, pause, end and no-op, come first in this group.
                // They are followed by the arithmetic operators and then the comparison
                // conditions.
                case CMDCODE.SCRIPTCODE_GOTO:
                    return "Переход к метке";
                case CMDCODE.SCRIPTCODE_PAUSE:
                    return "Пауза";
                case CMDCODE.SCRIPTCODE_END:
                    return "Выйти и вернуть";
                case CMDCODE.SCRIPTCODE_NOP:
                    return "Нет действия";
                // Operator and condition labels start with the operator symbol in parentheses.
                // Single-character comparison symbols are padded with a space, as in (> ) and (<
                // ), so they match the width of (>=) and (<=).
                case CMDCODE.SCRIPTCODE_OPERATOR_SET:
                    return "(=) Установить значение";
                case CMDCODE.SCRIPTCODE_OPERATOR_PLUS:
                    return "(+) Сложить";
                case CMDCODE.SCRIPTCODE_OPERATOR_MINUS:
                    return "(-) Вычесть";
                case CMDCODE.SCRIPTCODE_OPERATOR_DIVIDE:
                    return "(/) Разделить";
                case CMDCODE.SCRIPTCODE_OPERATOR_MULTIPLY:
                    return "(*) Умножить";
                case CMDCODE.SCRIPTCODE_CONDITION_EQUAL:
                    return "(==) Равно";
                case CMDCODE.SCRIPTCODE_CONDITION_NOT_EQUAL:
                    return "(!=) Не равно";
                case CMDCODE.SCRIPTCODE_CONDITION_MORE:
                    return "(> ) Больше";
                case CMDCODE.SCRIPTCODE_CONDITION_MORE_OR_EQUAL:
                    return "(>=) Больше или равно";
                case CMDCODE.SCRIPTCODE_CONDITION_LESS:
                    return "(< ) Меньше";
                case CMDCODE.SCRIPTCODE_CONDITION_LESS_OR_EQUAL:
                    return "(<=) Меньше или равно";
                case CMDCODE.CMDCODE_TURN_ON:
                    return "Включить";
                case CMDCODE.CMDCODE_TURN_OFF:
                    return "Выключить";
                case CMDCODE.CMDCODE_DISABLE:
                    return "В ремонт";
                case CMDCODE.CMDCODE_ENABLE:
                    return "На дежурство";
                // The LEDCODE cases all share one prefix in their text. A display that sorts these
                // labels alphabetically will keep the indication codes grouped together.
                case CMDCODE.LEDCODE_ATTENTION:
                    return "Индикация 'Пожар 1'";
                case CMDCODE.LEDCODE_FIRE:
                    return "Индикация 'Пожар 2'";
                case CMDCODE.LEDCODE_ALARM:
                    return "Индикация 'Тревога'";
                case CMDCODE.LEDCODE_ARM_DELAY:
                    return "Индикация 'Задержка взятия'";
                case CMDCODE.LEDCODE_NORM:
                    return "Индикация 'Норма'";
                case CMDCODE.LEDCODE_ALARM_DELAY:
                    return "Индикация 'Задержка тревоги'";
                case CMDCODE.LEDCODE_FAULT:
                    return "Индикация 'Неисправность'";
                case CMDCODE.LEDCODE_NOT_READY:
                    return "Индикация 'Не готов'";
                case CMDCODE.LEDCODE_ARMED:
                    return "Индикация 'На охране'";
                case CMDCODE.LEDCODE_EVACUATION:
                    return "Индикация 'Эвакуация при пожаротушении'";
                case CMDCODE.LEDCODE_START:
                    return "Индикация 'Пуск пожаротушения'";
                case CMDCODE.LEDCODE_ACCOMPLISHED:
                    return "Индикация 'Пуск прошел'";
                case CMDCODE.FIRECODE_MANUAL_EXTINGUICHING:
                    return "Ручной запуск пожаротушения";
                case CMDCODE.FIRECODE_STOP_EXTINGUICHING:
                    return "Отмена пуска пожаротушения";
                case CMDCODE.FIRECODE_FALSESTART_EXTINGUISHING:
                    return "Ложное срабатывание установки пожаротушения";
                case CMDCODE.EVCODE_TECH_SIGNAL_ON:
                    return "Включить технологичексие выходы";
                case CMDCODE.EVCODE_TECH_SIGNAL_OFF:
                    return "Включить технологичексие входы";
                case CMDCODE.CMDCODE_ON_SIRENS:
                    return "Включить звуковое оповещение";
                case CMDCODE.CMDCODE_OFF_SIRENS:
                    return "Отключить звуковое оповещение";
                case CMDCODE.FIND_ON:
                    return "Включить световую индикацию";
                case CMDCODE.FIND_OFF:
                    return "Отключить световую индикацию";
                // CMDCODE_TEST and CMDCODE_TEST_DETECTORS_ON return the same label, and so do
                // EVCODE_TEST_OFF and CMDCODE_TEST_DETECTORS_OFF. A caller that must know which
                // code arrived has to compare the enum value, not the text.
                case CMDCODE.CMDCODE_TEST:
                    return "Включить режим тестирования";
                case CMDCODE.EVCODE_TEST_OFF:
                    return "Выключить режим тестирования";
                case CMDCODE.EVCODE_TRYAUTORESTORE:
                    return "Попытка автовосстановления";
                case CMDCODE.CMDCODE_FILE_REWRITED:
                    return "Файл записан";
                case CMDCODE.CMDCODE_FILE_DELETED:
                    return "Файл удален";
                case CMDCODE.CMDCODE_TEST_DETECTORS_ON:
                    return "Включить режим тестирования";
                case CMDCODE.CMDCODE_TEST_DETECTORS_OFF:
                    return "Выключить режим тестирования";
                case CMDCODE.CMDCODE_ADD_GROUP:
                    return "Добавлена область";
                case CMDCODE.CMDCODE_CHANGE_GROUP:
                    return "Записана область";
                case CMDCODE.CMDCODE_LOGIN_USER:
                    return "Авторизация";
                case CMDCODE.CMDCODE_INVALID_PASSWORD:
                    return "Отказ авторизации";
                case CMDCODE.CMDCODE_DELETE_GROUP:
                    return "Удалена область";
                case CMDCODE.CMDCODE_DEVICE_ADDED:
                    return "Добавлено СУ";
                case CMDCODE.CMDCODE_DEVICE_DELETED:
                    return "Удалено СУ";
                case CMDCODE.CMDCODE_DATETIME_SETUPPED:
                    return "Изменена дата и время";
                case CMDCODE.CMDCODE_SYSTEM_ERROR:
                    return "Системная ошибка";
                case CMDCODE.CMDCODE_NEW_USER_ADDED:
                    return "Добавлен пользователь";
                case CMDCODE.CMDCODE_DELETE_USER:
                    return "Удален пользователь";
                case CMDCODE.CMDCODE_CHANGED_ACCESS_LEVEL:
                    return "Изменен уровень доступа";
                case CMDCODE.CMDCODE_USER_CHANGED:
                    return "Изменен пользователь";
                case CMDCODE.CMDCODE_FACTORY_RESET:
                    return "Сброс в заводские установки";
                case CMDCODE.CMDCODE_CONFIGURATION_LOAD:
                    return "Загружена конфигурация";
                case CMDCODE.CMDCODE_CONFIGURATION_SAVE:
                    return "Сохранена конфигурация";
                case CMDCODE.AC_CODES:
                    return "Считан идентификатор";
                case CMDCODE.ACCODE_PIN_READ:
                    return "Набран Пин-код";
                case CMDCODE.ACCODE_IBUTTON_READ:
                    return "Считан iButton";
                case CMDCODE.ACCODE_WIEGAND26_READ:
                    return "Считан Wiegand26";
                case CMDCODE.ACCODE_WIEGAND44_READ:
                    return "Считан Wiegand44";
                case CMDCODE.ACCODE_ALEVEL_ADDED:
                    return "Добавлен УД";
                case CMDCODE.ACCODE_ALEVEL_DELETED:
                    return "Удален УД";
                case CMDCODE.ACCODE_ALEVEL_CHANGED:
                    return "Записан УД";
                case CMDCODE.ACCODE_TZONE_ADDED:
                    return "Добавлен ВГ";
                case CMDCODE.ACCODE_TZONE_DELETED:
                    return "Удален ВГ";
                case CMDCODE.ACCODE_TZONE_CHANGED:
                    return "Записан ВГ";
                case CMDCODE.ACCODE_CALENDAR_CHANGED:
                    return "Записан Календарь";
                case CMDCODE.ACCODE_NORM:
                    return "Режим ТД - норма";
                case CMDCODE.ACCODE_ACCESS_PASSED:
                    return "Проход совершен";
                case CMDCODE.ACCODE_ACCESS_ALLOWED:
                    return "Проход разрешен";
                case CMDCODE.ACCODE_ACCESS_DENY:
                    return "Доступ запрещен";
                case CMDCODE.ACCODE_ACCESS_PASSED_BY_BUTTON:
                    return "Совершен проход по кнопке";
                case CMDCODE.CMDCODE_RESET:
                    return "Сброс";
                case CMDCODE.ACCODE_OPEN_DOOR:
                    return "Открыть дверь";
                case CMDCODE.ACCODE_BLOCK:
                    return "Заблокировать ТД";
                case CMDCODE.ACCODE_RELEASE:
                    return "Разблокировать ТД";
                case CMDCODE.ACCODE_OK:
                    return "Просигнализировать ОК";
                case CMDCODE.ACCODE_WRONG:
                    return "Просигнализировать Отказ";
                case CMDCODE.ACCODE_ENTER_REQUEST:
                    return "Запрос прохода";
                case CMDCODE.ACCODE_GUARD_ARRIVAL:
                    return "Наряд прибыл";
                case CMDCODE.SCRIPT_CODES:
                    return "Скрипт остановлен";
                case CMDCODE.SCRIPTCODE_STARTED:
                    return "Скрипт запущен";
                case CMDCODE.TABLET_INFO:
                    return "Информация планшета";
                case CMDCODE.SCRIPTCODE_RESTARTED:
                    return "Скрипт перезапущен";
                // string.Format combined with ushort.ToString("x") gives lowercase hex without
                // padding. An unmatched value of 0x1a0 therefore prints as [0x1a0].
                default:
                    return string.Format("Неизвестное событие [0x{0}]", ((ushort)code).ToString("x"));
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="ERRORCODE"/>.
        /// </summary>
        /// <param name="errorCode"><see cref="ERRORCODE"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this ERRORCODE errorCode)
        {
            // Each ERRORCODE member gets a fixed label. None of the labels include details from
            // the event itself; any extra data has to be shown separately by the caller.
            switch (errorCode)
            {
                case ERRORCODE.CODE_NOT_USED:
                    return "Код не используется";
                case ERRORCODE.CODE_WIRE_CIRCUITING:
                    return "Короткое замыкание на шлейфе";
                case ERRORCODE.CODE_WIRE_BREACKAGE:
                    return "Разрыв шлейфа";
                case ERRORCODE.CODE_UNRECOGNIZABLE:
                    return "Невозможно определить";
                case ERRORCODE.CODE_NO_CONNECTION:
                    return "Нет связи";
                case ERRORCODE.CODE_TAMPER:
                    return "Вскрытие корпуса";
                case ERRORCODE.CODE_INSENSE:
                    return "Потеря чувствительности";
                case ERRORCODE.CODE_DUST:
                    return "Запыленность";
                case ERRORCODE.CODE_FIRE:
                    return "Пожар";
                case ERRORCODE.CODE_ERROR:
                    return "Неизвестная ошибка";
                case ERRORCODE.CODE_CONFIGURATION:
                    return "Ошибка конфигурации";
                case ERRORCODE.CODE_DOUBLE_ADDRESS_DETECT:
                    return "Дублирование адреса";
                case ERRORCODE.CODE_LOW_SENSE:
                    return "Понижена чувствительность";
                case ERRORCODE.CODE_OPEN:
                    return "Разомкнуто";
                case ERRORCODE.CODE_CLOSE:
                    return "Замкнуто";
                case ERRORCODE.CODE_TEST_FAILURE:
                    return "Тест не пройден";
                case ERRORCODE.CODE_ALARM:
                    return "Тревога";
                // CODE_TEST_FIRE returns the same text as CODE_FIRE. Whether the fire came from a
                // test is kept only in the enum value, not in the label.
                case ERRORCODE.CODE_TEST_FIRE:
                    return "Пожар";
                case ERRORCODE.CODE_NOISE:
                    return "Зашумленность";
                case ERRORCODE.CODE_HARDWARE_FAULT:
                    return "Аппаратный сбой";
                case ERRORCODE.CODE_WAIT_START:
                    return "Ожидание старта устройства";
                case ERRORCODE.CODE_DEVICE_SUBSTITUTION:
                    return "Подмена устройства";
                case ERRORCODE.CODE_DOOR_HOLDING:
                    return "Удержание двери";
                case ERRORCODE.CODE_DOOR_BREAK:
                    return "Взлом двери";
                case ERRORCODE.CODE_NOISE_IN_THE_ROOM:
                    return "Шум в помещении";
                case ERRORCODE.CODE_BROKEN_GLASS:
                    return "Разбито стекло";
                case ERRORCODE.CODE_IMITATION_FIXED:
                    return "Зафиксирована сработка имитатора";
                case ERRORCODE.CODE_BLOCKED:
                    return "Заблокировано";
                case ERRORCODE.CODE_RELEASED:
                    return "Разблокировано";
                case ERRORCODE.CODE_DOOR_CLOSED:
                    return "Дверь закрыта";
                case ERRORCODE.CODE_DOOR_OPENED:
                    return "Дверь открыта";
                case ERRORCODE.CODE_NOT_CALIBRATED:
                    return "Не калиброван";
                case ERRORCODE.CODE_ND_NO_CONNECTION:
                    return "Нет связи с СУ";
                // The two wire-break-by-polarity codes have separate labels, unlike the general
                // CODE_WIRE_BREACKAGE case above, so the broken conductor can be seen from the
                // text.
                case ERRORCODE.CODE_WIRE_BREAK_BY_PLUS:
                    return "Обрыв по плюсовому проводу";
                case ERRORCODE.CODE_WIRE_BREAK_BY_MINUS:
                    return "Обрыв по минусовому проводу";
                case ERRORCODE.CODE_WAS_RESTART:
                    return "Была перезагрузка";
                case ERRORCODE.CODE_FIRE_DIFF:
                    return "Пожар по скорости роста температуры";
                case ERRORCODE.CODE_FIRE_MAX:
                    return "Пожар по максимальному значению температуры";
                case ERRORCODE.CODE_NO_220:
                    return "Нет 220 вольт";
                case ERRORCODE.CODE_SYSTEM_START:
                    return "Произошел старт системы";
                case ERRORCODE.CODE_TIME_CHANGE:
                    return "Время изменено пользователем";
                case ERRORCODE.CODE_TIME_FAULT:
                    return "Произошел сбой времени";
                case ERRORCODE.CODE_TEST_LOG:
                    return "Тестовое событие лога";
                case ERRORCODE.CODE_LOW_VOLTAGE:
                    return "Напряжение ниже нормы";
                case ERRORCODE.CODE_HIGH_VOLTAGE:
                    return "Напряжение выше нормы";
                case ERRORCODE.CODE_ON:
                    return "Включено";
                case ERRORCODE.CODE_OFF:
                    return "Выключено";
                case ERRORCODE.CODE_SYNC_ERROR:
                    return "Ошибка синхронизации конфигурации";
                case ERRORCODE.CODE_BASE_POWER_SUPPLY:
                    return "Ошибки основного источника напряжения";
                case ERRORCODE.CODE_REZERV_POWER_SUPPLY:
                    return "Ошибка резервного источника";
                // CODE_ERROR_WITH_TEXT gets only a fixed generic label here. Any accompanying text
                // has to be added by the caller.
                case ERRORCODE.CODE_ERROR_WITH_TEXT:
                    return "Ошибка с текстом";
                case ERRORCODE.CODE_MODEM_LOW_SIGNAL:
                    return "Слабый сигнал от базовой станции оператора связи";
                case ERRORCODE.CODE_MODEM_PINCODE_PERSIST:
                    return "На сим-карте присутствует пин-код";
                case ERRORCODE.CODE_MODEM_VERSION_UNSUPPORTED:
                    return "Не поддерживаямая версия модема";
                case ERRORCODE.CODE_MODEM_LOW_BALANCE:
                    return "Низкий баланс";
                case ERRORCODE.CODE_MODEM_SMS_CANNOT_SEND:
                    return "Не могу отослать СМС";
                case ERRORCODE.CODE_MODEM_GPRS_CONFIG_ERROR:
                    return "Ошибка конфигурации RS-232";
                case ERRORCODE.CODE_IN_BOOTLOADER:
                    return "Устройство в загрузчике";
                case ERRORCODE.CODE_WIRE1_BREACKAGE:
                    return "Обрыв нагрузки на первом шлейфе";
                case ERRORCODE.CODE_WIRE2_BREACKAGE:
                    return "Обрыв нагрузки на втором шлейфе";
                case ERRORCODE.CODE_OUTPUT_SUPPLY:
                    return "Неисправность выходного напряжения";
                case ERRORCODE.CODE_BATTERY_ABSENT:
                    return "АКБ отсутствует";
                case ERRORCODE.CODE_ALARM_ANGLE:
                    return "Тревога (угол наклона)";
                case ERRORCODE.CODE_ALARM_SHOCK:
                    return "Тревога (удар)";
                case ERRORCODE.CODE_ALARM_AUDIO:
                    return "Тревога (звук)";
                case ERRORCODE.CODE_ALARM_LONG_SIGNAL:
                    return "Тревога (длинный сигнал)";
                case ERRORCODE.CODE_ALARM_LONG_LOW_SIGNAL:
                    return "Тревога (длинный слабый сигнал)";
                case ERRORCODE.CODE_ALARM_LEVEL_1_ERROR:
                    return "Ошибка уровня операционного усилителя 1";
                case ERRORCODE.CODE_ALARM_LEVEL_2_ERROR:
                    return "Ошибка уровня операционного усилителя 2";
                case ERRORCODE.CODE_ALARM_ACCELEROMETER_ERROR:
                    return " Ошибка акселерометра";
                case ERRORCODE.CODE_DISABLED_IN_CONFIGURATION:
                    return "Отключен в конфигурации";
                case ERRORCODE.CODE_BAD_CLIENT:
                    return "Неверный код клиента";
                case ERRORCODE.CODE_CID_NO_ANSWER:
                    return "Нет ответа ContactId";
                case ERRORCODE.CODE_CID_NO_CONFORMATION:
                    return "Нет подтверждения ContactId";
                default:
                    // The fallback is built by string concatenation with ushort lowercase hex and
                    // has the same [0x…] shape as the CMDCODE fallback. An unmatched 0x2f gives
                    // text ending in [0x2f].
                    return "Неизвестный код ошибки [0x" + ((ushort)errorCode).ToString("x") + "]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="TCOType"/>.
        /// </summary>
        /// <param name="type"><see cref="TCOType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this TCOType type)
        {
            switch (type)
            {
                // The case labels are stacked, so SYS_OUTPUT and ADDR_OUTPUT share one return, and
                // SYS_INPUT and ADDR_INPUT share the next. The text therefore cannot tell system
                // members from addressed members.
                case TCOType.SYS_OUTPUT:
                case TCOType.ADDR_OUTPUT:
                    return "Неизв. выход";
                case TCOType.SYS_INPUT:
                case TCOType.ADDR_INPUT:
                    return "Неизв. вход";
                case TCOType.SYS_BISINDICATOR:
                    return "Индикатор состояния";
                case TCOType.READER:
                    return "Считыватель";
                case TCOType.TCO_SCRIPT:
                    return "Скрипт";
                default:
                    // Every other TCOType value, named or not, gets the same fixed not-defined
                    // text with no number in it.
                    return "Тип не определен";
            }
        }

        /// <summary>
        /// Получить пакет файлов <see cref="ICongigFile"/> из устройства конфигурации.
        /// </summary>
        /// <param name="hw">Устройство <see cref="NetDevice"/>.</param>
        /// <returns>Пакет файлов <see cref="ICongigFile"/>.</returns>
        public static ICongigFile GetFile(this NetDevice hw)
        {
            // Matches the runtime type of hw and wraps the device in the file class for that type.
            // Cases are tried top to bottom, so if one listed type derived from a type listed
            // earlier, the earlier case would always win and the later one would never be reached.
            switch (hw)
            {
                case KA2 device: return new KA2File(device);
                case KD2 device: return new KD2File(device);
                case SKIU01 device: return new SKIU01File(device);
                case SKIU02 device: return new SKIU02File(device);
                case SKIU06 device: return new SKIU06File(device);
                case BISR device: return new BISRFile(device);
                case BIS01 device: return new BIS01File(device);
                case PPD device: return new PPDFile(device);
                // The PU03 device type maps to PUO03File and PUO03r maps to PUO03rFile. The class
                // names are spelled differently, so search for both forms when following a device
                // through this switch.
                case PU03 device: return new PUO03File(device);
                case PUO03r device: return new PUO03rFile(device);
                case SKSHS01 device: return new SKSHS01File(device);
                case SKSHS02 device: return new SKSHS02File(device);
                case SKSHS04 device: return new SKSHS04File(device);
                case SKSHS16 device: return new SKSHS16File(device);
                case TI device: return new TIFile(device);
                case RkLadoga device: return new RkLadogaFile(device);
                case IBP device: return new IBPFile(device);
                case SKUP device: return new SKUPFile(device);
                case PPO device: return new PPOFile(device);
            }
            // Reached when no case matches, including when hw is null, because a type pattern
            // never matches null. Callers must handle a null result. GetFilePack covers the same
            // device types with the same file classes.
            return null;
        }

        /// <summary>
        /// Получить текстовое значение получить имя <see cref="Topology"/>.
        /// </summary>
        /// <param name="topology"><see cref="Topology"/>.</param>
        /// <returns>Имя.</returns>
        public static string GetString(this Topology topology)
        {
            // There is no default branch. Any value other than the two listed leaves the switch
            // and reaches the return below.
            switch (topology)
            {
                case Topology.RING_BY_VOLTAGE:
                    return "Кольцо";
                case Topology.TWORAYS_BY_VOLTAGE:
                    return "Два луча";
            }
            // The single fallback for every other Topology value. It includes no number, so
            // different unknown topologies all look the same.
            return "Неизвестная топология";
        }
        /// <summary>
        /// Получить текстовое значение <see cref="BusterMode"/> - усилителя.
        /// </summary>
        /// <param name="busterMode"><see cref="BusterMode"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this BusterMode busterMode)
        {
            // BusterMode mixes two output-power settings with two trigger conditions, and each
            // gets its own label.
            switch (busterMode)
            {
                case BusterMode.POWER_20V100MA:
                    return "20 В, 100 мА";
                case BusterMode.POWER_40V100MA:
                    return "40 В, 100 мА";
                case BusterMode.OnTamper:
                    return "При вскрытии";
                case BusterMode.OnAlarm:
                    return "При тревоге";
            }
            // Like the Topology overload, the fallback sits after the switch and does not include
            // the value.
            return "Неизвестный типа";
        }

        /// <summary>
        /// Получить текстовое значение <see cref="RS232TYPE"/>.
        /// </summary>
        /// <param name="rs232"><see cref="RS232TYPE"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this RS232TYPE rs232)
        {
            // RS232TYPE values each map to a label for what is attached to the port, with DISABLED
            // giving a plain "no".
            switch (rs232)
            {
                case RS232TYPE.DISABLED:
                    return "Нет";
                case RS232TYPE.PRINTER:
                    return "Принтер";
                case RS232TYPE.MODEM:
                    return "Модем";
                case RS232TYPE.ARCHER:
                    return "РРОП(ИСБ Стрелец)";
                default:
                    // Interpolating the enum calls its ToString, which gives the member name for a
                    // defined member and the bare number otherwise. The message therefore still
                    // shows which value arrived.
                    return $"Неизвестный тип {rs232}";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="WorkMode"/>.
        /// </summary>
        /// <param name="workMode"><see cref="WorkMode"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this WorkMode workMode)
        {
            // Active and RzrvGPRS are shown as the main and the backup channel, and Disabled as
            // switched off.
            switch (workMode)
            {
                case WorkMode.Disabled:
                    return "Отключено";
                case WorkMode.Active:
                    return "Основной канал";
                case WorkMode.RzrvGPRS:
                    return "Резервный канал";
            }
            // Uses the same interpolated ToString fallback as RS232TYPE, placed after the switch
            // instead of in a default branch.
            return $"Неизвестный режим работы {workMode}";
        }

        /// <summary>
        /// Получить текстовое значение <see cref="UserAccess"/>.
        /// </summary>
        /// <param name="userAccess"><see cref="UserAccess"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this UserAccess userAccess)
        {
            // Both named access levels return an empty string. This overload produces visible text
            // only for an access level it does not recognise.
            switch (userAccess)
            {
                case UserAccess.ACCESS_LEVEL_OPERATOR:
                    return "";
                case UserAccess.ACCESS_LEVEL_ADMINISTRATOR:
                    return "";
                default:
                    // The unknown level is cast to ushort and printed in decimal, so a level value
                    // of 5 with no case gives text ending in :5].
                    return "[Неизвестный тип пользователя:" + ((ushort)userAccess).ToString() + "]";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="DAYTYPE"/>.
        /// </summary>
        /// <param name="dayType"><see cref="DAYTYPE"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this DAYTYPE dayType)
        {
            // Only two day kinds are named. Any other DAYTYPE value falls through to the default.
            switch (dayType)
            {
                case DAYTYPE.AC_TZ_WORKDAY:
                    return "Рабочий";
                case DAYTYPE.AC_TZ_HOLIDAY:
                    return "Выходной";
                default:
                    // The interpolated enum shows the member name or the number, the same way as
                    // the RS232TYPE fallback.
                    return $"Неизвестный типа {dayType}";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="InstructionType"/>.
        /// </summary>
        /// <param name="instructionType"><see cref="InstructionType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this InstructionType instructionType)
        {
            // Command, Condition and Label are the three instruction kinds with text. Anything
            // else gets a fixed phrase with no number.
            switch (instructionType)
            {
                case InstructionType.Command:
                    return "Действие";
                case InstructionType.Condition:
                    return "Условие";
                case InstructionType.Label:
                    return "Метка";
                default:
                    return "Неизвестный тип";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="ConfigType"/>.
        /// </summary>
        /// <param name="configType"><see cref="ConfigType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this ConfigType configType)
        {
            // Each named ConfigType has its own label, including the Ladoga_zones member.
            switch (configType)
            {
                case ConfigType.ZONE:
                    return "Область";
                case ConfigType.TCO:
                    return "Техническое средство";
                case ConfigType.USER:
                    return "Пользователь";
                case ConfigType.SYSTEMCLOCK:
                    return "Работа с системными часами";
                case ConfigType.VAR:
                    return "Переменная";
                case ConfigType.SCRIPT:
                    return "Скрипт";
                case ConfigType.PPK:
                    return "Конфигурация ППК";
                case ConfigType.Ladoga_zones:
                    return "Зоны РК Ладога";
                default:
                    // Unmatched config types return string.Empty rather than a placeholder, so a
                    // caller displays nothing for them.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="FileID"/>.
        /// </summary>
        /// <param name="fileID"><see cref="FileID"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this FileID fileID)
        {
            // FileID labels name the settings section each file holds. This is the text shown when
            // a file is listed or reported.
            switch (fileID)
            {
                case FileID.CommonSettings:
                    return "Настройки прибора";
                case FileID.IP_CONF:
                    return "Настройки Ethernet";
                case FileID.UDP_CONF:
                    return "Настройки UDP";
                case FileID.RS232CONF:
                    return "Настройки RS232";
                case FileID.RS485_CONF:
                    return "Настройки RS485";
                case FileID.AI_CONF:
                    return "Настройки Адресного шлейфа";
                // WIRE_V2 returns the same text as AI_CONF, so both address-wire settings files
                // appear under one name in any list built from these labels.
                case FileID.WIRE_V2:
                    return "Настройки Адресного шлейфа";
                case FileID.WIRE1:
                    return "Адресный шлейф 1";
                case FileID.WIRE2:
                    return "Адресный шлейф 2";
                case FileID.USERDB_FILE:
                    return "Пользователи";
                case FileID.CALENDAR_FILE:
                    return "Настройки Календаря";
                case FileID.IS_LOCAL_VARIABLE:
                    return "Локальная переменная";
                case FileID.IS_AREA_VARIABLE:
                    return "Переменная области";
                case FileID.IS_GLOBAL_VARIABLE:
                    return "Глобальная переменная";
                case FileID.SMS_FILE:
                    return "Настройки СМС команд";
                case FileID.PERIPHERY_CONF:
                    return "Настройки Периферии";
                case FileID.AREAS:
                    return "Области";
                case FileID.ACCESSLEVELS:
                    return "Уровни доступа";
                case FileID.TIMEZONES:
                    return "Временные зоны";
                case FileID.NET_DEVICES:
                    return "Сетевый устройтства";
                case FileID.SCRIPTS:
                    return "Скрипты";
                case FileID.IP_DEVICES:
                    return "IP устройства";
                default:
                    // For a FileID without a case, ToString returns the member name if the value
                    // is a defined member and the number otherwise. Like the RS232TYPE, WorkMode
                    // and DAYTYPE fallbacks, it can show a member name instead of a fixed phrase.
                    return fileID.ToString();
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="Language"/>.
        /// </summary>
        /// <param name="language"><see cref="Language"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this Language language)
        {
            // Three named languages have labels. Every other value takes the default.
            switch (language)
            {
                case Language.LANGUAGE_DEFAULT:
                    return "По умолчанию";
                case Language.LANGUAGE_ENLISH:
                    return "Английский";
                case Language.LANGUAGE_RUSSIAN:
                    return "Русский";
                default:
                    // The default is an empty string, so an unknown language shows as blank rather
                    // than as a message.
                    return "";
            }
        }

        /// <summary>
        /// Получить текстовое значение <see cref="Routing"/>.
        /// </summary>
        /// <param name="routing"><see cref="Routing"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this Routing routing)
        {
            // Only DYNAMIC and STATIC are named. Every other Routing value gets one fixed phrase.
            switch (routing)
            {
                case Routing.DYNAMIC:
                    return "Динамический";
                case Routing.STATIC:
                    return "Статический";
                default:
                    return "Неизвестный тип";
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="GLOBALSECTIONS"/>.
        /// </summary>
        /// <param name="globalsections"><see cref="GLOBALSECTIONS"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this GLOBALSECTIONS globalsections)
        {
            // HIDE and SHOW describe whether global areas are displayed.
            switch (globalsections)
            {
                case GLOBALSECTIONS.HIDE:
                    return "Скрывать глобальные области";
                case GLOBALSECTIONS.SHOW:
                    return "Показывать глобальные области";
                default:
                    // Unmatched values are cast to byte and printed in decimal inside brackets, so
                    // an unlisted byte value of 2 gives text ending in [2].
                    return $"Отображение [{(byte)globalsections}]";
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="APType"/>.
        /// </summary>
        /// <param name="apType"><see cref="APType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this APType apType)
        {
            // APType labels describe the access-point hardware layout, from not used through
            // reader-and-button and two-reader layouts to a turnstile.
            switch (apType)
            {
                case APType.NOT_USED:
                    return "Не используется";
                case APType.READER_BUTTON_OUT:
                    return "УСК и кнопка";
                case APType.TWO_READERS_TYPE1:
                    return "2 УСК (тип 1)";
                case APType.TWO_READERS_TYPE2:
                    return "2 УСК (тип 2)";
                case APType.TURNGATE:
                    return "Турникет";
                default:
                    // Returns null, not text. A caller that concatenates the result or calls a
                    // method on it must check for null first.
                    return null;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="ReaderSettings"/>.
        /// </summary>
        /// <param name="readerSettings"><see cref="ReaderSettings"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this ReaderSettings readerSettings)
        {
            // Each named ReaderSettings value has its own label, with separate texts for reader 1
            // and reader 2.
            switch (readerSettings)
            {
                case ReaderSettings.WIEGAND:
                    return "Wiegand26";
                case ReaderSettings.REQUIRE_PIN_AND_CARD_READER1:
                    return "Только карта + ПИН";
                case ReaderSettings.DENY_PIN_READER1:
                    return "Нет доступа по ПИН";
                case ReaderSettings.REQUIRE_PIN_AND_CARD_READER2:
                    return "Только карта + ПИН R2";
                case ReaderSettings.DENY_PIN_READER2:
                    return "Нет доступа по ПИН R2";
                default:
                    // Like APType, an unlisted value yields null rather than a fallback string.
                    return null;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="ReaderInterface"/>.
        /// </summary>
        /// <param name="readerInterface"><see cref="ReaderInterface"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this ReaderInterface readerInterface)
        {
            // ReaderInterface labels are the interface names. Note that the member Wiegand26 maps
            // to text without the number, while Wiegand44 keeps it.
            switch (readerInterface)
            {
                case ReaderInterface.Wiegand26:
                    return "Wiegand";
                case ReaderInterface.TouchMemory_IButton:
                    return "Touch Memory (iButton)";
                case ReaderInterface.TouchMemory_IButton26:
                    return "Touch Memory (iButton-26)";
                case ReaderInterface.Rs485:
                    return "RS-485";
                case ReaderInterface.Wiegand44:
                    return "Wiegand 44";
                default:
                    // Unlisted interfaces return null, the same as APType and ReaderSettings, so
                    // callers must handle a null result.
                    return null;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="PeripheryMode"/>.
        /// </summary>
        /// <param name="peripheryMode"><see cref="PeripheryMode"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this PeripheryMode peripheryMode)
        {
            // PeripheryMode labels spell out which inputs, outputs, readers and relays each mode
            // uses.
            switch (peripheryMode)
            {
                case PeripheryMode.Mode1:
                    return "Вход 1,2,3,4 Выход 3,4,5 и Реле 1";
                case PeripheryMode.Mode2:
                    return "ТД с УСК ТД 1.1 (кнопка выхода)";
                case PeripheryMode.Mode3:
                    return "ТД с УСК ТД 1.1 , 1.2 и Вход 1";
                case PeripheryMode.Mode4:
                    return "УСК 1,2 Вход 1,2 и Реле 1";
                default:
                    // A fourth overload with a null fallback. Code that fills a list from these
                    // labels needs to filter out null entries.
                    return null;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="CompareCondition"/>.
        /// </summary>
        /// <param name="condition"><see cref="CompareCondition"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this CompareCondition condition)
        {
            // CompareCondition labels name the quantity being compared, from configuration size to
            // counts of devices, areas, users, files and script instructions.
            switch (condition)
            {
                case CompareCondition.CfgSize:
                    return "Размер конфигурации";
                case CompareCondition.NetDeviceCount:
                    return "Число устройств RS-485";
                case CompareCondition.Ka2Count:
                    return "Число Ка2";
                case CompareCondition.AreaCount:
                    return "Число областей";
                case CompareCondition.NodeCount:
                    return "Число технических средства";
                case CompareCondition.UserCount:
                    return "Число пользователей";
                case CompareCondition.FileCount:
                    return "Число файлов";
                case CompareCondition.AUCount:
                    return "Число АУ на шлейфах прибора";
                case CompareCondition.ScriptInstrCount:
                    return "Число инструкций в скриптах";
                default:
                    // Every other condition gets one fixed phrase with no number.
                    return "Неизвестное условие";
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="TimingInterval"/>.
        /// </summary>
        /// <param name="interval"><see cref="TimingInterval"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this TimingInterval interval)
        {
            switch (interval)
            {
                // INTERVAL_NOT is a named case with its own text. Only values outside the seven
                // named members reach the default.
                case TimingInterval.INTERVAL_NOT:
                    return "Не задано";
                case TimingInterval.INTERVAL_10S:
                    return "10 сек.";
                case TimingInterval.INTERVAL_15S:
                    return "15 сек.";
                case TimingInterval.INTERVAL_30S:
                    return "30 сек.";
                case TimingInterval.INTERVAL_1MIN:
                    return "1 мин.";
                case TimingInterval.INTERVAL_5MIN:
                    return "5 мин.";
                case TimingInterval.INTERVAL_10MIN:
                    return "10 мин.";
                default:
                    // The fallback casts to byte and prints it in decimal inside brackets, so an
                    // unlisted byte value of 3 gives text ending in [3].
                    return "Неизвестный тип устройства [" + ((byte)interval).ToString() + "]";
            }

        }
        /// <summary>
        /// Получить текстовое значение <see cref="TalraliaType"/>.
        /// </summary>
        /// <param name="type"><see cref="TalraliaType"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this TalraliaType type)
        {
            // Even NONE maps to a named device label. No named TalraliaType member yields empty
            // text; only unlisted values reach the numeric fallback.
            switch (type)
            {
                case TalraliaType.NONE:
                    return "БРШС-РК";
                case TalraliaType.PD_RK:
                    return "ПД-РК-РК";
                case TalraliaType.MK_RK:
                    return "МК-РК";
                case TalraliaType.MK1_RK:
                    return "МК исп.1-РК";
                case TalraliaType.MK2_RK:
                    return "МК исп.2-РК";
                case TalraliaType.MK3_RK:
                    return "МК исп.3-РК";
                case TalraliaType.MK4_RK:
                    return "МК исп.4-РК";
                case TalraliaType.IPR_RK:
                    return "ИПР-РК";
                case TalraliaType.FOTON12_RK:
                    return "Фотон-12-РК";
                case TalraliaType.FOTON19_RK:
                    return "Фотон-19-РК";
                case TalraliaType.FOTON_SH2_RK:
                    return "Фотон-Ш2-РК";
                case TalraliaType.FOTON12B_RK:
                    return "Фотон-12Б-РК";
                case TalraliaType.GLASS_3_RK:
                    return "Стекло-3-РК";
                case TalraliaType.KTC_RK:
                    return "КТС-РК";
                case TalraliaType.PIRON8_RK:
                    return "Пирон-8-РК";
                case TalraliaType.PIRON8B_RK:
                    return "Пирон-8Б-РК";
                case TalraliaType.STZ_RK:
                    return "СТЗ-РК";
                case TalraliaType.GRAN_RK:
                    return "Грань-РК";
                case TalraliaType.TRUBACH_RK:
                    return "Трубач-РК";
                case TalraliaType.TRUBACH_T_RK:
                    return "Трубач-Т-РК";
                case TalraliaType.ZVON_RK:
                    return "Звон-РК";
                case TalraliaType.BKV_RK:
                    return "БКВ-РК";
                case TalraliaType.BRV_RK:
                    return "БРВ-РК";
                case TalraliaType.KTC1_RK:
                    return "КТС-1-РК";
                case TalraliaType.PIRON_S2_RK:
                    return "Пирон-S2-РК";
                case TalraliaType.PIRON4_RK:
                    return "Пирон-4-РК";
                case TalraliaType.PIRON5_RK:
                    return "Пирон-5-РК";
                case TalraliaType.STZ1_RK:
                    return "СТЗ-1-РК";
                default:
                    // The fallback casts to byte and prints decimal, so an unlisted byte value of
                    // 40 gives text ending in [40].
                    return "Неизвестный тип устройства [" + ((byte)type).ToString() + "]";
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="TroubleState"/>.
        /// </summary>
        /// <param name="state"><see cref="TroubleState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this TroubleState state)
        {
            // TroubleState and the state overloads after it all return string.Empty for values
            // they do not name, so an unknown state shows as blank.
            switch (state)
            {
                case TroubleState.NORM:
                    return "Норма";
                case TroubleState.WARNING:
                    return "Предупреждение";
                case TroubleState.TROUBLE:
                    return "Неисправность";
                case TroubleState.LOSTCONNECTION:
                    return "Нет связи";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="FireState"/>.
        /// </summary>
        /// <param name="state"><see cref="FireState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this FireState state)
        {
            // ATTENTION and FIRE map to two different fire labels, so the first and second fire
            // stages can be told apart from the text.
            switch (state)
            {
                case FireState.NORM:
                    return "Норма";
                case FireState.ATTENTION:
                    return "Пожар";
                case FireState.FIRE:
                    return "Пожар 2";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="AlarmState"/>.
        /// </summary>
        /// <param name="state"><see cref="AlarmState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this AlarmState state)
        {
            // Four alarm states are named here. Any other value is blank.
            switch (state)
            {
                case AlarmState.NORM:
                    return "Норма";
                case AlarmState.ALARM:
                    return "Тревога";
                case AlarmState.BURGLARY:
                    return "Проникновение";
                case AlarmState.SILENTALARM:
                    return "Тихая тревога";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="AccessPointState"/>.
        /// </summary>
        /// <param name="state"><see cref="AccessPointState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this AccessPointState state)
        {
            // Access-point states have labels for norm, blocked and unblocked, plus the AUPSUCCESS
            // case.
            switch (state)
            {
                case AccessPointState.NORM:
                    return "Норма";
                case AccessPointState.AUPSUCCESS:
                    return "Тревога";
                case AccessPointState.BLOCKED:
                    return "Заблокирована";
                case AccessPointState.DEBLOCKED:
                    return "Разблокирована";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="BypassState"/>.
        /// </summary>
        /// <param name="state"><see cref="BypassState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this BypassState state)
        {
            // BypassState labels separate a permanent bypass from bypasses that last until the
            // next arming or until the next restore.
            switch (state)
            {
                case BypassState.NOT:
                    return "Нет обхода / На дежурстве";
                case BypassState.DISABLE:
                    return "В ремонте";
                case BypassState.DISABLE_BY_ARM:
                    return "Обойдён до следующего взятия";
                case BypassState.DISABLE_BY_RESTORE:
                    return "Обойдён до следующего восстановления";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить текстовое значение <see cref="ExtinguishingState"/>.
        /// </summary>
        /// <param name="state"><see cref="ExtinguishingState"/>.</param>
        /// <returns>Текстовое значение.</returns>
        public static string GetString(this ExtinguishingState state)
        {
            // ExtinguishingState labels cover automation off, evacuation, extinguishing in
            // progress and extinguishing finished.
            switch (state)
            {
                case ExtinguishingState.AUTO_OFF:
                    return "Норма (автоматика откл.)";
                case ExtinguishingState.END_OF_EXTINGUICHING:
                    return "Пожаротушение закончено";
                case ExtinguishingState.EVACUATION:
                    return "Идет эвакуация";
                case ExtinguishingState.EXTINGUICHING:
                    return "Идет пожаротушение";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Получить пакет файлов <see cref="ICongigFile"/> конфигурации <see cref="RubiconConfigInfo"/>.
        /// </summary>
        /// <param name="rc"><see cref="RubiconConfigInfo"/>.</param>
        /// <returns>Пакет файлов <see cref="ICongigFile"/>.</returns>
        public static IEnumerable<ICongigFile> GetStuffedFilePacks(this RubiconConfigInfo rc)
        {
            // Files are added to one list in a fixed order: areas, common settings, access levels,
            // users, RS-485 devices and settings, time zones, calendar, and then the sections that
            // depend on the PPK type. The list is fully built before it is returned, so
            // enumerating the result twice does not rebuild it.
            var configFiles = new List<ICongigFile>();
            // AreasList goes through GetFilePacks. That method drops objects with no file mapping
            // and collects any User objects into one UserDBFile at the end of this batch.
            configFiles.AddRange(rc.AreasList.GetFilePacks());

            // A single Add does not check for null. If CommonSettings were null, GetFilePack would
            // reach its default case and a null entry would be stored in the list.
            configFiles.Add(rc.CommonSettings.GetFilePack());

            // Access levels take the same collection path as areas, so each level becomes its own
            // AccessLevelFile in collection order.
            configFiles.AddRange(rc.AccessLevels.GetFilePacks());
            // The user database file is built directly from UsersList, so it is added even when
            // that list is empty. GetFilePacks, by contrast, skips an empty user batch.
            configFiles.Add(new UserDBFile(rc.UsersList));

            // RS-485 device files are added before the RS485 settings file. Both read from
            // rc.RS485Settings, so that object must be non-null or the property access throws.
            configFiles.AddRange(rc.RS485Settings.Devices.GetFilePacks());
            configFiles.Add(rc.RS485Settings.GetFilePack());

            // The null-conditional passes the time-zone collection to GetFilePacks. When
            // Calendar is null, no time-zone or calendar files are added.
            configFiles.AddRange(rc.Calendar?.TimeZones?.GetFilePacks() ?? Array.Empty<ICongigFile>());
            // The calendar file follows its time zones. If Calendar exists but TimeZones is null,
            // the null-conditional chain gives the empty array and only the calendar file is
            // added.
            if (rc.Calendar != null)
                configFiles.Add(rc.Calendar.GetFilePack());

            // Each PPKType gets a different set of extra sections. A value with no case adds
            // nothing, leaving only the common files above.
            switch (rc.PPKVersion)
            {
                // Unknown gets the address-input and both wire files plus scripts, SMS commands,
                // RS232 and IP device settings, but neither PeripheryConf nor UDP settings.
                case PPKType.Unknown:
                    configFiles.Add(rc.AISettings.GetFilePack());
                    configFiles.Add(rc.WireSettings1.GetFilePack());
                    configFiles.Add(rc.WireSettings2.GetFilePack());
                    configFiles.AddRange(rc.Scripts.GetFilePacks());
                    configFiles.Add(rc.SMSCommands.GetFilePack());
                    configFiles.Add(rc.RS232Settings.GetFilePack());
                    configFiles.Add(rc.IPDeviceSettings.GetFilePack());
                    break;
                // Plain PPK gets only the address-input file and the two wire files, with no
                // scripts or communication sections.
                case PPKType.PPK:
                    configFiles.Add(rc.AISettings.GetFilePack());
                    configFiles.Add(rc.WireSettings1.GetFilePack());
                    configFiles.Add(rc.WireSettings2.GetFilePack());
                    break;
                // PPK_M is the PPK set plus scripts. Scripts is a collection, so it uses AddRange
                // through GetFilePacks rather than Add.
                case PPKType.PPK_M:
                    configFiles.Add(rc.AISettings.GetFilePack());
                    configFiles.Add(rc.WireSettings1.GetFilePack());
                    configFiles.Add(rc.WireSettings2.GetFilePack());
                    configFiles.AddRange(rc.Scripts.GetFilePacks());
                    break;
                // PPK_E has the largest set, and it is the only type that also writes
                // PeripheryConf.
                case PPKType.PPK_E:
                    configFiles.Add(rc.AISettings.GetFilePack());
                    configFiles.Add(rc.WireSettings1.GetFilePack());
                    configFiles.Add(rc.WireSettings2.GetFilePack());
                    configFiles.AddRange(rc.Scripts.GetFilePacks());
                    configFiles.Add(rc.SMSCommands.GetFilePack());
                    configFiles.Add(rc.PeripheryConf.GetFilePack());
                    configFiles.Add(rc.RS232Settings.GetFilePack());
                    configFiles.Add(rc.IPDeviceSettings.GetFilePack());
                    break;
                // PPK_E_9 and PPK_T share one branch through stacked labels. They write no
                // address-input or wire files, and they are the only types that get UDP settings.
                case PPKType.PPK_E_9:
                case PPKType.PPK_T:
                    configFiles.AddRange(rc.Scripts.GetFilePacks());
                    configFiles.Add(rc.SMSCommands.GetFilePack());
                    configFiles.Add(rc.RS232Settings.GetFilePack());
                    configFiles.Add(rc.UdpSettings.GetFilePack());
                    configFiles.Add(rc.IPDeviceSettings.GetFilePack());
                    break;
            }

            // For a PPK_M config with 2 areas, 1 access level, no RS-485 devices, a calendar with
            // 1 time zone and 1 script, where every object maps to a file, the list holds
            // 2+1+1+1+0+1+1+1+3+1 = 12 files.
            return configFiles;
        }

        /// <summary>
        /// Turns a mixed collection into files. Each object that is not a User is mapped by
        /// GetFilePack in collection order, objects it cannot map are skipped, and all User objects
        /// are merged into one UserDBFile placed after the rest. For [Area, User, Script, User] the
        /// result is AreaFile, ScriptFile, then one UserDBFile holding both users.
        /// </summary>
        internal static IEnumerable<ICongigFile> GetFilePacks(this IEnumerable<ConfigObjectBase> configObjects)
        {
            var configFiles = new List<ICongigFile>();
            // Users are held back because GetFilePack has no User case and would return null for
            // them. Together they form one shared database file.
            var userList = new List<User>();

            // A null collection makes foreach throw. A null element fails the is-User test, and
            // GetFilePack returns null for it, so it is skipped further down.
            foreach (var configObject in configObjects)
            {
                if (configObject is User user)
                {
                    userList.Add(user);
                    // Skips GetFilePack for users, so no null entry is produced for them and they
                    // are not counted twice.
                    continue;
                }

                var configfile = configObject.GetFilePack();
                // Objects without a mapping are dropped silently instead of being stored as null
                // entries. This differs from the single Add calls in GetStuffedFilePacks.
                if (configfile != null)
                    configFiles.Add(configfile);
            }

            // The user file is added only when at least one User was seen, so a collection without
            // users produces no UserDBFile at all.
            if (userList.Count > 0)
                configFiles.Add(new UserDBFile(userList));

            return configFiles;
        }

        /// <summary>
        /// Получить файл устройства конфигурации <see cref="ConfigObjectBase"/>.
        /// </summary>
        /// <param name="configObject">Устройство конфигурации <see cref="ConfigObjectBase"/>.</param>
        /// <returns>Файл устройства <see cref="ICongigFile"/>.</returns>
        public static ICongigFile GetFilePack(this ConfigObjectBase configObject)
        {
            // Maps a config object by runtime type to its file class. It covers the settings
            // objects, areas, scripts, time zones, the periphery configuration, IpPpk and every
            // NetDevice type that GetFile handles. Cases are checked top to bottom, so a subtype
            // listed after its base type would never be reached.
            switch (configObject)
            {
                case CommonSettings device:
                    return new CommonSettingsFile(device);
                case RS485Settings device:
                    return new RS485SettingsFile(device);
                case RS232Settings device:
                    return new RS232SettingsFile(device);
                // IPDeviceSettings here is the alias declared at the top of the file, which fixes
                // the name to the type in the Ethernet configuration namespace.
                case IPDeviceSettings device:
                    return new IPDeviceSettingsFile(device);
                case UDPServerSettings device:
                    return new UDPServerSettingsFile(device);
                case AccessLevel device:
                    return new AccessLevelFile(device);
                case Calendar device:
                    return new CalendarFile(device);
                case Script device:
                    return new ScriptFile(device);
                case SMSCommands device:
                    return new SMSCommandsFile(device);
                // TimeZone is also an alias. Because using System is present, the alias keeps the
                // name from clashing with System.TimeZone.
                case TimeZone device:
                    return new TimeZoneFile(device);
                case WireSettings device:
                    return new WireSettingsFile(device);
                case AISettings device:
                    return new AISettingsFile(device);
                case Area device:
                    // Area is the only case that passes a second argument: its TCOs collection
                    // goes into the area file together with the area itself.
                    return new AreaFile(device, device.TCOs);
                case BISR device:
                    return new BISRFile(device);
                case BIS01 device:
                    return new BIS01File(device);
                case KA2 device:
                    return new KA2File(device);
                case KD2 device:
                    return new KD2File(device);
                case SKIU01 device:
                    return new SKIU01File(device);
                case SKIU02 device:
                    return new SKIU02File(device);
                case SKIU06 device:
                    return new SKIU06File(device);
                case PPD device:
                    return new PPDFile(device);
                case PU03 device:
                    return new PUO03File(device);
                case PUO03r device:
                    return new PUO03rFile(device);
                case SKSHS01 device:
                    return new SKSHS01File(device);
                case SKSHS02 device:
                    return new SKSHS02File(device);
                case SKSHS04 device:
                    return new SKSHS04File(device);
                case SKSHS16 device:
                    return new SKSHS16File(device);
                case TI device:
                    return new TIFile(device);
                case RkLadoga device:
                    return new RkLadogaFile(device);
                case IBP device:
                    return new IBPFile(device);
                case SKUP device:
                    return new SKUPFile(device);
                case PPO device:
                    return new PPOFile(device);
                case PeripheryConf device:
                    return new PeripheryConfFile(device);
                case PPK device:
                    // PPK is the alias for IpPpk declared at the top of the file, so IpPpk objects
                    // become IpPpkFile.
                    return new IpPpkFile(device);
                default:
                    // Any other type, including User and null, gives null. GetFilePacks filters
                    // these out, but the single calls in GetStuffedFilePacks add the result as it
                    // is.
                    return null;
            }
        }
        /// <summary>
        /// Получить размер в байтах <see cref="AUType"/>.
        /// </summary>
        /// <param name="auType">Тип прибора для определения размера.</param>
        /// <returns>Размер в байтах.</returns>
        public static int GetSize(this AUType auType)
        {
            // AUType values that return the same number are grouped with stacked case labels. Each
            // group below is one return.
            switch (auType)
            {
                case AUType.MKZ:
                case AUType.AVI:
                case AUType.ADPI:
                case AUType.AR1:
                case AUType.AMK:
                case AUType.ATI:
                case AUType.A2RPI:
                case AUType.A2DPI:
                case AUType.ARMINI:
                case AUType.IRS:
                    // Ten types share the value 1. For example, GetSize(AUType.MKZ) and
                    // GetSize(AUType.IRS) both return 1.
                    return 1;
                case AUType.OSZ:
                    // OSZ returns 0 explicitly, which is the same value as the fallback for
                    // unlisted types. A result of 0 does not by itself show whether the type was
                    // known.
                    return 0;
                case AUType.AOPI:
                    return 2;
                case AUType.MPT:
                case AUType.A2ISM2:
                case AUType.AR5:
                    // MPT, A2ISM2 and AR5 return 4, which is more than the 3 returned for ISM220.
                    return 4;
                case AUType.ISM220:
                    return 3;
                case AUType.ISM1:
                case AUType.ISM2:
                    return 6;
                case AUType.ISM4:
                    return 7;
                case AUType.ISM5:
                    // ISM5 returns 10, the largest value in this switch. ISM4 returns 7, and ISM1
                    // and ISM2 each return 6.
                    return 10;
            }
            // Reached only for AUType values outside the twenty members named in GetString,
            // because all twenty appear in the switch above.
            return 0;
        }
    }
}
