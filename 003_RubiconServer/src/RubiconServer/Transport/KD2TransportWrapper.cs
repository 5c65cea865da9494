/*
 * Adapts the generic wrapper to KD2 devices. Init records the device serial and the connection
 * parameters, and each command is tagged with the KD2 device type and that serial before it is
 * handed to the ISUTransport set through Transport.
 */
using RubiconServer.Devices;
using RunModule;

namespace RubiconServer.Transport
{
	internal class KD2TransportWrapper : TransportNamespace.TransportWrapperBase<SUSerialResponse, SURequest>
	{
		private ISUTransport _transport;

		private KD2 _cfg;

		public void Init(KD2 cfg, object connectionParams)
		{
			_cfg = cfg;
			Serial = cfg.SerialNumber;

			if (_transport != null)
			{
				_transport = null;
			}
			_connectionParams = connectionParams;
		}

		public override ITransport Transport
		{
			get { return _transport; }
			// A value that is not an ISUTransport is stored as null.
			protected set { _transport = value as ISUTransport; }
		}

		protected override SURequest CreateRequest(RunModule.Protocol.Commands command, params byte[] packet)
		{
			return new SURequest(RunModule.Protocol.NetDevTypes.KD2, Serial, command, packet);
		}

		protected override void DoCommandSync(SURequest request)
		{
			Response = _transport.DoCommandSync(request, false);
		}

		protected override void listen()
		{
		}
	}
}
