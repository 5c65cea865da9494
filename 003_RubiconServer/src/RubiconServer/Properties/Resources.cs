namespace RubiconServer.Properties
{
    /// <summary>
    /// Progress texts of reading a configuration.
    /// </summary>
    internal static class Resources
    {
        internal static string Reading => "Чтение";
        internal static string ReadingError => "Ошибка чтения";
        internal static string ReadCompleted => "Чтение завершено";
        internal static string ReadUserError => "Ошибка чтения пользователя";
    }
}
