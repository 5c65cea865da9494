using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
namespace RubiconServer.Configurations
{
	public sealed class PPKSettings
	{
		private PPKType _ppkVersion;
		private string _name;

		
		public IDeviceConnection Connection { get; set; }
		/// <summary>
		/// Номер порта на ПК, к которому подключен прибор
		/// </summary>
		public int HostPort { get; set; }

		/// <summary>
		/// IP адрес ПК, к которому подключен прибор
		/// </summary>
		public string HostName { get; set; }
		/// <summary>
		/// Включена нумерация секторов
		/// </summary>
		public bool IsAreaEnableNumbers { get; set; }
		/// <summary>
		/// Сравнить конфигурацию ПК и прибора
		/// </summary>
		public bool IsCompareConfig { get; set; }
		/// <summary>
		/// Показать статистику
		/// </summary>
		public bool ShowStatistic { get; set; }
		/// <summary>
		/// Просмотр состояния шлейфов
		/// </summary>
		public bool IsViewAreaStatus { get; set; }
		/// <summary>
		/// Делать пакетную запись
		/// </summary>
		public bool IsPacketWriteConfig { get; set; }
		/// <summary>
		/// Путь к папке с файлами SD-карты
		/// </summary>
		public string SDCardPath { get; set; }
		/// <summary>
		/// Серийный номер прибора
		/// </summary>
		public uint SerialNumber { get; set; }
		/// <summary>
		/// Имя прибора внутри Рубикона
		/// </summary>
		public string Name
		{
			get
			{
				// An empty name is not stored as a default; the default is recomputed from the
				// current version and serial number on each read.
				return string.IsNullOrEmpty(_name) ?
					DefaultName
					: _name;
			}
			set
			{
				_name = value;
			}
		}
		/// <summary>
		/// Название прибора по умолчанию
		/// </summary>
		public string DefaultName => $"{PPKVersion.GetString()} {SerialNumber}";
		/// <summary>
		/// Ошибка работы с прибором
		/// </summary>
		public string LastError { get; set; }
		/// <summary>
		/// Номер порта на ПК, к которому подключен прибор
		/// </summary>
		public int PortNumber { get; set; }
		/// <summary>
		/// Скорость обмена прибора
		/// </summary>
		public int BaudRate { get; set; }
		/// <summary>
		/// Обработать события прибора
		/// </summary>
		public bool IsActive { get; set; }
		/// <summary>
		/// Тип подключения прибора к ПК
		/// </summary>
		public ConnectionType ConnectionType { get; set; }
		/// <summary>
		/// IButton-считыватель
		/// </summary>
		public SNID IButtonReader { get; set; }
		/// <summary>
		/// Wiegand-считыватель
		/// </summary>
		public SNID WiegandReader { get; set; }

		/// <summary>
		/// Версия прибора
		/// </summary>
		public PPKType PPKVersion
		{
			get { return _ppkVersion; }
			set
			{
				_ppkVersion = value;
				// Setting the version replaces the whole Statistic object, so counters gathered
				// earlier are lost and limits are reset for the new type.
				Statistic = new Statistic(value);

				Statistic.Cfg.Max = RubiconManager.GetMaxCfgSize(value);
				Statistic.Nets.Max = RubiconManager.GetMaxNetDeviceCount(value);
				Statistic.KA2.Max = RubiconManager.GetMaxKa2DeviceCount(value);
				Statistic.Area.Max = RubiconManager.GetMaxAreaCount(value);
				Statistic.File.Max = RubiconManager.GetMaxFileCount(value);
				Statistic.Node.Max = RubiconManager.GetMaxNodeCount(value);
				Statistic.User.Max = RubiconManager.GetMaxUserCount(value);
			}
		}

		/// <summary>
		/// Номер раздела ПКУ прибора
		/// </summary>
		public uint RootPin { get; set; }

		/// <summary>
		/// Данные для статистики
		/// </summary>
		public Statistic Statistic { get; private set; }
		/// <summary>
		/// Инициализирует параметры подключения к прибору
		/// </summary>
		/// <param name="ppkVersion">Версия прибора</param>
		public PPKSettings(PPKType ppkVersion = PPKType.Unknown)
		{
			// The version is set first because the defaults below choose the connection type from
			// it.
			PPKVersion = ppkVersion;
			// The connection receives this object and is created before the defaults are applied.
			Connection = new PPKConnection(this);
			setDefaultProperties();
		}

		/// <summary>
		/// Chaining to the main constructor rebuilds Statistic and creates a new connection; the
		/// copy does not share Connection or Statistic with the source.
		/// </summary>
		public PPKSettings(PPKSettings ppkSettings) : this(ppkSettings.PPKVersion)
		{
			HostPort = ppkSettings.HostPort;
			HostName = ppkSettings.HostName;
			IsAreaEnableNumbers = ppkSettings.IsAreaEnableNumbers;
			IsCompareConfig = ppkSettings.IsCompareConfig;
			ShowStatistic = ppkSettings.ShowStatistic;
			IsViewAreaStatus = ppkSettings.IsViewAreaStatus;
			IsPacketWriteConfig = ppkSettings.IsPacketWriteConfig;
			SDCardPath = ppkSettings.SDCardPath;
			SerialNumber = ppkSettings.SerialNumber;
			// Copies the read value, so a source using its default name gives the copy that text
			// as an explicit name.
			Name = ppkSettings.Name;
			LastError = ppkSettings.LastError;
			PortNumber = ppkSettings.PortNumber;
			BaudRate = ppkSettings.BaudRate;
			IsActive = ppkSettings.IsActive;
			ConnectionType = ppkSettings.ConnectionType;
			IButtonReader = ppkSettings.IButtonReader;
			RootPin = ppkSettings.RootPin;
			WiegandReader = ppkSettings.WiegandReader;
		}

		/// <summary>
		/// Установка параметров подключения к прибору по умолчанию
		/// </summary>
		private void setDefaultProperties()
		{
			PortNumber = 1;
			BaudRate = 19200;
			SerialNumber = 1;
			HostName = "192.168.0.199";
			// Only PPK_M defaults to a COM port; every other type, Unknown included, defaults to
			// TCP.
			ConnectionType = PPKVersion == PPKType.PPK_M ? ConnectionType.RS485 :
			ConnectionType.Ethernet;
			HostPort = 2000;
			RootPin = 777;
		}
	}
}
