/*
 * Holds the connection settings for one device identified by its serial number, defaulting to
 * RS485 at 9600 baud on port 1.
 */
using RubiconServer.Enums;

namespace RubiconServer.Configurations
{
	public class KD2Settings
	{
		private string _name;
		private string _defaultName => string.Format("КД2 {0}", SerialNumber);
		public string Name
		{
			// The first read of an empty name stores the default, so later changes to SerialNumber
			// no longer change Name.
			get => string.IsNullOrEmpty(_name) ? (_name = _defaultName) : _name;
			set => _name = value;
		}
		public ConnectionType ConnectionType { get; set; }
		public int BaudRate { get; set; }
		public int PortNumber { get; set; }
		public ushort SerialNumber { get; set; }

		public KD2Settings(ushort sn)
		{
			SerialNumber = sn;
			setDefaultProperties();
		}

		private void setDefaultProperties()
		{
			ConnectionType = ConnectionType.RS485;
			BaudRate = 9600;
			PortNumber = 1;
		}
	}
}
