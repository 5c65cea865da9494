namespace RubiconServer.Enums.Script
{
    /// <summary>
    /// Типы аргументов для входа/выхода сценария.
    /// </summary>
    public enum ArgumentType
    {
        /// <summary>
        /// Тип по умолчанию.
        /// </summary>
        Default,

        /// <summary>
        /// Устройство (varndid).
        /// </summary>
        Varndid,

        /// <summary>
        /// Исполнительное устройство (Usecase).
        /// </summary>
        Usecase
    }
}
