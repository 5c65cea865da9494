namespace RubiconServerControls.Properties
{
    /// <summary>
    /// Texts of the dialogs.
    /// </summary>
    internal static class Resources
    {
        public static string AreaIDSelecting => "Выбор номера области";
        public static string EnterSMSKeyWord => "Введите ключевое слово SMS";
        public static string SelectSMSCommand => "Выберите команду";
    }
}
