namespace RubiconServer.Enums.Script
{
    /// <summary>
    /// Тип инструкции.
    /// </summary>
    public enum InstructionType
    {
        /// <summary>
        /// Команда.
        /// </summary>
        Command,

        /// <summary>
        /// Проверка условия.
        /// </summary>
        Condition,

        /// <summary>
        /// Метка перехода.
        /// </summary>
        Label
    }
}
