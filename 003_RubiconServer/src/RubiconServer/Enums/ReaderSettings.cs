using System;

namespace RubiconServer.Enums
{
    /// <summary>
    /// Bit flags for reader settings.
    /// </summary>
    [Flags]
    public enum ReaderSettings : byte
    {
        WIEGAND = 0x01, //!< AP using the Wiegand interface
        REQUIRE_PIN_AND_CARD_READER1 = 0x02, //!< Требовать ввода PIN-кода и приложения к считывателю 1
        DENY_PIN_READER1 = 0x04, //!< Запретить PIN-код у считывателя 1
        REQUIRE_PIN_AND_CARD_READER2 = 0x08, //!< Требовать ввода PIN-кода и приложения к считывателю 2
        DENY_PIN_READER2 = 0x10, //!< Запретить PIN-код у считывателя 2
        FULL_LOAD = 0x20, //!< Присылать данные Все или НЕ искать в базе
        IBUTTON26 = 0x40,
        /// <summary>
        /// READ_LOGS is a single bit (0x80), independent of WIEGAND.
        /// </summary>
        READ_LOGS = 0x80, // 128
    }
}
