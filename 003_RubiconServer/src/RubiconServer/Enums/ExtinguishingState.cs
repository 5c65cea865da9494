namespace RubiconServer.Enums
{
    public enum ExtinguishingState
    {
        AUTO_OFF = 0, //АВТОМАТИКА ОТКЛЮЧЕНА 
        EVACUATION = 1, //ЭВАКУАЦИЯ В ТЕЧЕНИИ T1 
        EXTINGUICHING = 2, //ВО ВРЕМЯ ТУШЕНИЯ 
        END_OF_EXTINGUICHING = 3//ПО ЗАВЕРШЕНИЯ ТУШЕНИЯ 
    }
}
