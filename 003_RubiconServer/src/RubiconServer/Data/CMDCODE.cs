namespace RubiconServer.Data
{
    /// <summary>
    /// Event and command codes sent to or from a panel. Groups occupy ranges: general below 0x80,
    /// web 0x80-0x8F, LEDs 0x100-0x10F, access control 0x300-0x365, scripts 0x500-0x575.
    /// </summary>
    public enum CMDCODE : ushort//Коды события
    {
        //-----------------------------------------------------------------------------
        //Общие коды событий
        STATUS_CHANGED = 0x0000,

	    /// <summary>
	    /// General codes are not declared in numeric order. The FIRECODE values 0x10-0x12 sit below
	    /// this group.
	    /// </summary>
	    CMDCODE_RESET = 0x0001,
        CMDCODE_TURN_ON = 0x000A,
        CMDCODE_TURN_OFF = 0x000B,

	    /// <summary>
	    /// 0x14 and 0x15 are hex, so this pair follows 0x12 numerically.
	    /// </summary>
	    CMDCODE_ON_SIRENS = 0x14,
	    CMDCODE_OFF_SIRENS = 0x15,

	    /// <summary>
	    /// FIND_ON and FIND_OFF bracket the two test codes: 0x1E, then 0x1F and 0x20, then 0x21.
	    /// </summary>
	    FIND_ON = 0x1e,
	    CMDCODE_TEST = 0x1f,
	    EVCODE_TEST_OFF = 0x20,
	    FIND_OFF = 0x21,

	    EVCODE_TRYAUTORESTORE = 0x25, //Команда на перевод станции в режим автоматического сброса тревоги

	    /// <summary>
	    /// These are declared after 0x25 but lie numerically between 0x0B and 0x14.
	    /// </summary>
	    FIRECODE_MANUAL_EXTINGUICHING = 0x10,
	    FIRECODE_STOP_EXTINGUICHING = 0x11,
	    FIRECODE_FALSESTART_EXTINGUISHING = 0x12,

	    CMDCODE_DISABLE = 0x32,
	    CMDCODE_ENABLE = 0x33,
	    CMDCODE_DISABLE_ALL_NONNORM = 0x34,
	    CMDCODE_ENABLE_ALL_DISABLED = 0x35,

	    EVCODE_INSTANT_ARM = 0x3B,
	    CMDCODE_ARM = 0x3C, //попытка поставить на охрану
	    CMDCODE_DISARM = 0x3D,
	    CMDCODE_ARM_FAULT = 0x3E,
	    CMDCODE_START_ARM_DELAY = 0x3F,

	    EVCODE_ARM_WITH_DISARM_BYPASS = 0x40,    //Постановка на охрану несмотря на снятую охрану
	    EVCODE_INSTANT_ARM_WITH_DISARM_BYPASS = 0x41,	//Мгновенная Постановка на охрану несмотря на снятую охрану
	    EVCODE_ARM_WITH_RECOVER_BYPASS = 0x42,	//Постановка на охрану несмотря на состояние "норма"
	    EVCODE_INSTANT_ARM_WITH_RECOVER_BYPASS = 0x43,	//Мгновенная Постановка на охрану несмотря на состояние "норма"
	    EVCODE_ARM_WITH_REPAIR = 0x44,	//ПостаРазблокировка, Снятие тревоги и Постановка на охрану несмотря на неисправное состояние
	    EVCODE_INSTANT_ARM_WITH_REPAIR = 0x45, //Мгновенная ПостаРазблокировка, Снятие тревоги и Постановка на охрану несмотря на неисправное состояние

		/// <summary>
		/// These two codes report file changes instead of commanding the panel.
		/// </summary>
		CMDCODE_FILE_REWRITED = 0x46, //Файл был перезаписан
		CMDCODE_FILE_DELETED = 0x47, //Файл был удален

		CMDCODE_TEST_DETECTORS_ON = 0x57,
		CMDCODE_TEST_DETECTORS_OFF = 0x58,

		EVCODE_TECH_SIGNAL_ON = 0x60,
		EVCODE_TECH_SIGNAL_OFF = 0x61,

		//-----------------------------------------------------------------------------
		//Коды событий WEB
		CMDCODE_ADD_GROUP = 0x80, //Добавить группу
		CMDCODE_CHANGE_GROUP = 0x81, //Изменить группу
		CMDCODE_LOGIN_USER = 0x82, //Успешный вход пользователя
		CMDCODE_INVALID_PASSWORD = 0x83, //Неверный пароль
		CMDCODE_DELETE_GROUP = 0x84, //Удалить группу
		CMDCODE_DEVICE_ADDED = 0x85, //Новый прибор добавлен
		CMDCODE_DEVICE_DELETED = 0x86, //Прибор удалён
		CMDCODE_DATETIME_SETUPPED = 0x87, //Время на станции установлено
		CMDCODE_SYSTEM_ERROR = 0x88, //Ошибка системы
		CMDCODE_NEW_USER_ADDED = 0x89, //Новый пользователь добавлен
		CMDCODE_DELETE_USER = 0x8A, //Пользователь удалён
		CMDCODE_CHANGED_ACCESS_LEVEL = 0x8B, //Уровень доступа изменён
		CMDCODE_USER_CHANGED = 0x8C, //Пользовательское поле конфигурации изменено

		CMDCODE_FACTORY_RESET = 0x8D, //Сброс настроек к заводским
		CMDCODE_CONFIGURATION_LOAD = 0x8E, //Проименить Конфигурацию
		CMDCODE_CONFIGURATION_SAVE = 0x8F, //Сохранить Конфигурация

		//-----------------------------------------------------------------------------
		//Специфические группы кодов событий
		//Коды событий внешних периферийных устройств ACS
		AC_CODES = 0x0300,
        /// <summary>
        /// Top bit of the 16-bit code, which sits above every other value in this enum. It is meant
        /// for combining with ACS codes.
        /// </summary>
        AC_FLAG_ARM = 0x8000,   //для кодов ACS
        /// <summary>
        /// Same value as AC_CODES. Enum-to-name conversion cannot tell the two apart.
        /// </summary>
        ACCODE_ID_READ = 0x0300,      //Прочитан идентификатор от бесконтактного считывателя 
        ACCODE_PIN_READ = 0x030A,      //Прочитан PIN идентификатор (клавиатура) 
        ACCODE_IBUTTON_READ = 0x030B, //Прочитан iButton 
        ACCODE_WIEGAND26_READ = 0x030C, //Прочитан Wiegand26 
        ACCODE_WIEGAND44_READ = 0x030D, //Прочитан Wiegand44 
        ACCODE_ALEVEL_ADDED = 0x0314,     //Добавлен новый уровень доступа (Через ACS)
        ACCODE_ALEVEL_DELETED = 0x0315,     //Удалён уровень доступа (Через ACS)
        ACCODE_ALEVEL_CHANGED = 0x0316,     //Изменен уровень доступа (Через ACS)
        ACCODE_TZONE_ADDED = 0x0328,     //Добавлен новый временной интервал (Через ACS)
        ACCODE_TZONE_DELETED = 0x0329,     //Удалён временной интервал (Через ACS)
        ACCODE_TZONE_CHANGED = 0x032A,    //Изменен временной интервал (Через ACS)
        ACCODE_CALENDAR_CHANGED = 0x0332,     //Изменен календарь (Через ACS)
        ACCODE_NORM = 0x0359,    //Получен сброс события АРМ-ПЧ (саботаж, дверь открыта, дверь ломается, техтревога) 
        ACCODE_ACCESS_PASSED = 0x035A,    //Проход состоялся 
        ACCODE_BLOCK = 0x035B,    //Заблокирован 
        ACCODE_RELEASE = 0x035C,    //Деблокирован 
        ACCODE_ACCESS_ALLOWED = 0x035E, //Дать доступ 
        ACCODE_ACCESS_DENY = 0x035F, //Отказать в проходе 
        ACCODE_ACCESS_PASSED_BY_BUTTON = 0x0360, //Открыть зону доступа 
        ACCODE_OPEN_DOOR = 0x0361, //Открой дверь вручную 
        ACCODE_OK = 0x0362, //Положительный ответ на запрос от АРМ-ПЧ
        ACCODE_WRONG = 0x0363, //Отказ от АРМ-ПЧ
        ACCODE_ENTER_REQUEST = 0x0364, //Запрос на вход
        ACCODE_GUARD_ARRIVAL = 0x0365, //Постановка через АРМ-ПЧ

		//-----------------------------------------------------------------------------
		//Коды событий внутреннего сценария
		SCRIPT_CODES = 0x0500,
        /// <summary>
        /// Same value as SCRIPT_CODES, with the same name ambiguity.
        /// </summary>
        SCRIPTCODE_STOPED = 0x0500,   //Исполнение программы остановлено
        SCRIPTCODE_STARTED = 0x0501,   //Запуск сценария
        SCRIPTCODE_RESTARTED = 0x0502,   //Сценарий перезапущен
        TABLET_INFO = 0x0600, //Информация планшета (named by the event log; the value is chosen)
        SCRIPTCODE_GOTO = 0x0520, //Команда перейти на другую метку 
        SCRIPTCODE_PAUSE = 0x0521, //Команда паузы 
        SCRIPTCODE_END = 0x0522, //Завершить выполнение сценария 
        SCRIPTCODE_NOP = 0x0523, //Ничего не делать. Нет Операции
        /// <summary>
        /// Comparison operators 0x561-0x566 and arithmetic operators 0x570-0x575 are separate
        /// blocks.
        /// </summary>
        SCRIPTCODE_CONDITION_EQUAL = 0x0561, //Сравнение(==) 
        SCRIPTCODE_CONDITION_NOT_EQUAL = 0x0562, //Сравнение(!=) 
        SCRIPTCODE_CONDITION_MORE = 0x0563, //Сравнение(>) 
        SCRIPTCODE_CONDITION_LESS = 0x0564, //Сравнение(<) 
        SCRIPTCODE_CONDITION_MORE_OR_EQUAL = 0x0565, //Сравнение(>=) 
        SCRIPTCODE_CONDITION_LESS_OR_EQUAL = 0x0566, //Сравнение(<=) 
        SCRIPTCODE_OPERATOR_NONE = 0x0570, //Нет операции
        SCRIPTCODE_OPERATOR_SET = 0x0571,   //Операция(=)
        SCRIPTCODE_OPERATOR_MINUS = 0x0572, //Операция(-)
        SCRIPTCODE_OPERATOR_PLUS = 0x0573, //Операция(+)
        SCRIPTCODE_OPERATOR_DIVIDE = 0x0574, //Операция(/)
        SCRIPTCODE_OPERATOR_MULTIPLY = 0x0575, //Операция(*)

		//-----------------------------------------------------------------------------
		//События светодиодных индикаторов
		LED_CODES = 0x100,
        /// <summary>
        /// LEDCODE values start at 0x103, not at LED_CODES (0x100).
        /// </summary>
        LEDCODE_NORM = 0x103,//Зеленый, не мигает, нет активных событий 
        LEDCODE_ATTENTION = 0x104,//"желтый мигает короткое время; по таймауту зеленый", внимание, неисправность 
        LEDCODE_FIRE = 0x105,//"желтый постоянно горит",внимание - антитеррор 
        LEDCODE_ALARM = 0x106,   //Красный на выходном реле, Красный, Загорание АЛАРМ 
        LEDCODE_ALARM_DELAY = 0x107,   //Красный мигает, тревога: задержка 
        LEDCODE_ARMED = 0x108,   //Красный, Локальная постановка на охрану 
        LEDCODE_ARM_DELAY = 0x109,   //Красный мигает, Постановка  на охрану: задержка 
        LEDCODE_NOT_READY = 0x10a,   //Красный мигает, Попытка постановки на охрану не удалась: пожар или тревога в зоне 
        LEDCODE_FAULT = 0x10b,   //Жёлтый мигает, неисправность в зоне при постановке на охрану 
        LEDCODE_SILENT_ALARM = 0x10c,   //Красный на выходном реле, код события ТРЕВОГА, Индикатор тихой тревоги 
        LEDCODE_EVACUATION = 0x10d,   //сирены 
        LEDCODE_START = 0x10e,   //Тест СД  светодиоды попеременно мигают 
        LEDCODE_ACCOMPLISHED = 0x10f,   //Тест СД завершен светодиоды гаснут, код события кпп­>СД 
    }
}
