/*
 * Holds the Russian-language messages and the digit-only pattern shared by the instruction
 * validators. Each member is an expression-bodied property, so the interpolated ranges are rebuilt
 * from the type limits on every read.
 */
namespace ValreVia.Views.ScriptInstructions.Validators {
    static class ValidateErrors {
        internal static string AddressVarError =>
            "Неверное значение для адреса переменной";
        internal static string ArgumentValueError =>
            $"Значение константы должно быть в диапазоне от 0 до {uint.MaxValue}";
        internal static string LabelError =>
            $"Номер метки должен быть в диапазоне от 0 до {ushort.MaxValue}";
        /// <summary>
        /// Anchored at both ends with a star quantifier, so it accepts only the ASCII digits 0–9
        /// and also the empty string.
        /// </summary>
        internal static string OnlyDigitRegExPattern =>
            @"^[0-9]*$";
        internal static string TimeError =>
            $"Неверное значение времени";
        internal static string VarArgumentError =>
            "Тип переменной аргумента не выбран";
        internal static string ArgumentByteValueError =>
            $"Значение должно быть в диапазоне от 0 до {byte.MaxValue}";
    }
}
