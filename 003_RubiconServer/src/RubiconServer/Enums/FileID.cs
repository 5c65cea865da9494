namespace RubiconServer.Enums
{
    /// <summary>
    /// Config file identifiers. WIRE1 and WIRE2 are WIRE_V2 + 1 and + 2. The 0x9000 range is the
    /// group used by the access-point channel.
    /// </summary>
    public enum FileID : ushort
    {
        /// <summary>
        /// Size notes in these comments give the stored payload length in bytes.
        /// </summary>
        ID_ALARM_FIRE_AREA = 0x4000, //Конфигурационный файл с параметрами Алярма Пожара. Настройки Кулера, разделение Антитеррора и Пожара, таймер разряда (81 байт)
        ID_LIST_OF_GROUPS = 0x1020, //Список групп и список пользователей принадлежащих им.(32 байта) sizeof(int)(размер всех даннных) + sizeof(UINT8) + sizeof(UINT16) * 5
        CommonSettings = 0x1010, //(size: 16 bytes) Общие настроийки
        IP_CONF = 0x1600,  //Настройки Ethernet (size: 28 bytes) структура: IP_ADRESS_PORTS sizeof(int) + sizeof(UINT8) * 4 + sizeof(UINT16) * 3
        UDP_CONF = 0x1620, //Настройки Передачи UDP SERVER (25 байт)
        RS232CONF = 0x1700, //Настройки RS232 (16 байт)
        RS485_CONF = 0x1800, //Настройки RS485 (32 байта)
        AI_CONF = 0x1100, //Настройки тревоги АРМ

        WIRE_V2 = 0x1200,
        WIRE1 = 0x1201, //Настройки шлейфов
        WIRE2 = 0x1202, //(115 байт)

        ID_DEVICE_DRIVER = 0x5000, //Драйвера устройств

        USERDB_FILE = 0x1040, //Пользовательская база данных (32 байта)  sizeof(UINT8)*32
        ID_FIRST_ACCESSLEVEL = 0x6000,
        CALENDAR_FILE = 0x6200,
        IS_LOCAL_VARIABLE = 0x2F00,
        IS_AREA_VARIABLE = 0x2A00,
        IS_GLOBAL_VARIABLE = 0x3800,
      	SMS_FILE = 0x1300, //Конфигурация
        PERIPHERY_CONF = 0x1050, // Настройки Маркер (32 байта)  sizeof(UINT32) + sizeof(UINT32) + sizeof(UINT8)*24

        //Константы для КПП канала связи
        //ИД конфигурационных файлов
        AREAS = 0x9010, // bin
        ACCESSLEVELS = 0x9020, // bin
        TIMEZONES = 0x9030, // bin
        SCRIPTS = 0x9040, // bin
        IP_DEVICES = 0x9050,
        NET_DEVICES = 0x9060, // настройки сетевых устройств
    }
}
