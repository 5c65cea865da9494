namespace RubiconServer.Enums
{
    public enum FireState
    {
        NORM = 0, //Загорание НОРМА 
        ATTENTION = 1, //Загорание ВНИМАНИЕ 
        FIRE = 2, //Загорание ПОЖАР 
    }
}
