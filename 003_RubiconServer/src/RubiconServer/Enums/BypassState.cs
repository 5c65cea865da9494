namespace RubiconServer.Enums
{
    /// <summary>
    /// Two bits of bypass state. 0 means no bypass, which is also the default.
    /// </summary>
    public enum BypassState : byte
    {
        NOT = 0,	//В зоне отсутствует состояние обхода охраны	
        DISABLE_BY_RESTORE = 1,	//На зону распространяется обход охраны при переходе станции в режим ожидания
        DISABLE_BY_ARM = 2,	//На зону распространяется обход охраны при переходе станции под охрану 
        DISABLE = 3,	//Зона отключена пользователем (конфигурация 4)
    }
}
