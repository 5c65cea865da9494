namespace RubiconServer.Data
{
    /// <summary>
    /// Fault codes that mix hex and decimal literals. Check the numeric value before adding a code,
    /// because the neighbouring blocks run on from each other.
    /// </summary>
    public enum ERRORCODE : ushort//коды ошибок
    {
        /// <summary>
        /// 0 marks an unused slot, so it is also the default value.
        /// </summary>
        CODE_NOT_USED = 0, //Не используется

        CODE_WIRE_CIRCUITING = 0x1, //Замыкание шлейфа
        CODE_WIRE_BREACKAGE = 0x2, //Размыкание шлейфа
        CODE_UNRECOGNIZABLE = 0x3, //Неопознанный адрес
        CODE_NO_CONNECTION = 0x4, //Нет связи

        CODE_TAMPER = 0x5, //Сработал датчик вскрытия корпуса
        CODE_INSENSE = 0x6, //Неконтролируемый
        CODE_DUST = 0x7, //Чрезмерное загрязнение
        CODE_FIRE = 0x8, //Режим 'ПОЖАР'
        CODE_ERROR = 0x9, //ne ispolsyetsa
        CODE_CONFIGURATION = 0xa, //Неисправность конфигурации
        CODE_DOUBLE_ADDRESS_DETECT = 0xb, //Обнаружен дублированный адрес
        CODE_LOW_SENSE = 0xc, //Низкая чувствительность
        CODE_OPEN = 0xd, //Контакт разомкнут
        CODE_CLOSE = 0xe, //Контакт замкнут
        CODE_TEST_FAILURE = 0xf, //Ошибка самодиагностики
        CODE_ALARM = 0x10, //Сработал датчик ТРЕВОГА
        CODE_TEST_FIRE = 0x11, //Проверка работоспособности
        CODE_NOISE = 0x12, //Обнаружен посторонний шум
        CODE_HARDWARE_FAULT = 0x13, //Аппаратная неисправность

        /// <summary>
        /// Decimal 20 equals 0x14 and follows CODE_HARDWARE_FAULT (0x13) directly.
        /// </summary>
        CODE_WAIT_START = 20, //Ожидает запуска
        CODE_DEVICE_SUBSTITUTION = 21, // "Замещение прибора"
        CODE_DOOR_HOLDING = 22, //"Дверь не закрывается"
        CODE_DOOR_BREAK = 23, //"Дверь ломается!"
        CODE_NOISE_IN_THE_ROOM = 24, //"Шумы в помещении"
        CODE_BROKEN_GLASS = 25, //"Разбито стекло"
        CODE_IMITATION_FIXED = 26, //"Зафиксирована имитация"
        CODE_BLOCKED = 27, //"Заблокирован"
        CODE_RELEASED = 28, //"Деблокирован"
        CODE_DOOR_CLOSED = 29, //"Дверь закрыта"
        CODE_DOOR_OPENED = 30, //"Дверь открыта"
        CODE_NOT_CALIBRATED = 31, //"Неоткалиброван"

        /// <summary>
        /// 32 and 34 are decimal. The next code, 0x23 (35), continues the sequence.
        /// </summary>
        CODE_ND_NO_CONNECTION = 32, // Связь с ПЦН по GSM потеряна
        CODE_WIRE_BREAK_BY_PLUS = 33, //Неисправность +Ш на разветвителе
        CODE_WIRE_BREAK_BY_MINUS = 34, //Неисправность –Ш на разветвителе
        CODE_WAS_RESTART = 0x23, //"был произведён аппаратный сброс контроллера"
        CODE_FIRE_DIFF = 0x24, //Cмешанное.ожидайте
        CODE_FIRE_MAX = 0x25, //пожар пожар
        CODE_NO_220 = 0x26, //“Нет 220 В” 

		/// <summary>
		/// Decimal 60-63 and 65-66. 64 is not defined here.
		/// </summary>
		CODE_SYSTEM_START = 60, //Начальный запуск системы
        CODE_TIME_CHANGE = 61, //Время на приборе изменилось
        CODE_TIME_FAULT = 62, //Неисправность в часах реального времени
        CODE_TEST_LOG = 63, //Запись о периодическом тестировании
        CODE_LOW_VOLTAGE = 65, //Низкое напряжение
        CODE_HIGH_VOLTAGE = 66, //Высокое наряжение
        /// <summary>
        /// 0x43 is 67, which follows CODE_HIGH_VOLTAGE (66).
        /// </summary>
        CODE_ON = 0x43, //Сеть 220 В: Появилось напряжение
        CODE_OFF = 0x44, //Сеть 220 В: Пропало напряжение
        CODE_SYNC_ERROR = 0x45, //Не сихронизируется
        CODE_BASE_POWER_SUPPLY = 0x46, //Резерв питания : Основной
        CODE_REZERV_POWER_SUPPLY = 0x47, //Резерв питания : Резерв
        CODE_WRONG_ACCESS_CODE = 0x48, //Код доступа неверен!
        CODE_ISOLATOR_ON = 0x49, //КЗ в шлейфе
        CODE_IN_BOOTLOADER = 0x4A, //В бутлоадере
        CODE_WIRE1_BREACKAGE = 0x4B, //ШС1 разомкнут
        CODE_WIRE2_BREACKAGE = 0x4C, //ШС2 разомкнут
        CODE_OUTPUT_SUPPLY = 0x4d, //Неисправность выходного источника питания
        CODE_BATTERY_ABSENT = 0x4e, //Отсутствует аккумуляторная батарея
        CODE_ALARM_ANGLE = 0x4f, //"АВАРИЯ. ОТКЛОНЕНИЕ"
        CODE_ALARM_SHOCK = 0x50, //"АВАРИЯ. УДАРЯТ"
        CODE_ALARM_AUDIO = 0x51, //"АВАРИЯ. ЗВУКОВОЙ ДЕТЕКТОР"
        CODE_ALARM_LONG_SIGNAL = 0x52, //"АВАРИЯ. ЗАСТРЯЛ ДАТЧИК № *"
        CODE_ALARM_LONG_LOW_SIGNAL = 0x53, //"АВАРИЯ. ЗАСТРЯЛ ДАТЧИК НИЗКОГО УРОВНЯ № **"
        CODE_ALARM_LEVEL_1_ERROR = 0x54, //"НАРУШЕНИЕ ГОРИЗОНТАЛЬНОГО УРОВНЯ ДАТЧИКА № *"
        CODE_ALARM_LEVEL_2_ERROR = 0x55, //"НАРУШЕНИЕ ГОРИЗОНТАЛЬНОГО УРОВНЯ"
        CODE_ALARM_ACCELEROMETER_ERROR = 0x56, //"АКСЕЛЕРОМЕТР НЕ РАБОТАЕТ"
        CODE_DISABLED_IN_CONFIGURATION = 0x57, //"Отключён в конфигурации"
        CODE_BAD_CLIENT = 0x58, //Подключен неподдерживаемый клиент

		/// <summary>
		/// 190-191 and 200-206 are separate ranges, well above the 0x58 block.
		/// </summary>
		CODE_CID_NO_ANSWER = 190, // "нет ответа" от CID Передача CID
		CODE_CID_NO_CONFORMATION = 191, // "нет подтверждения" от CID Передача CID

		CODE_ERROR_WITH_TEXT = 200, // Ошибка с текстом

		//Диагностические сообщения Modem'a
		CODE_MODEM_LOW_SIGNAL = 201, //Низкий уровень сигнала
		CODE_MODEM_PINCODE_PERSIST = 202, //Требуется ввести PIN-код
		CODE_MODEM_VERSION_UNSUPPORTED = 203, //Редакция прошивки не поддерживается
		CODE_MODEM_LOW_BALANCE = 204, //Низкий баланс
		CODE_MODEM_SMS_CANNOT_SEND = 205, //SMS отправить не удалось
		CODE_MODEM_GPRS_CONFIG_ERROR = 206, //Ошибка GPRS
	}
}
