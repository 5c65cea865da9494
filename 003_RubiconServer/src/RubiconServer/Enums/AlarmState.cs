namespace RubiconServer.Enums
{
    /// <summary>
    /// 0 (NORM) is the default. The other values distinguish main and duplicate alarms.
    /// </summary>
    public enum AlarmState
    {
        NORM = 0, //АЛАРМ сброшен(и основное и дублр) 
        BURGLARY = 1, //Загорание ОП основного зонного АЛАРМА 
        ALARM = 2, //Загорание I-ого ОП основного зонного АЛАРМА 
        SILENTALARM = 3, //Загорание дублирующего АЛАРМА > 
    }
}
