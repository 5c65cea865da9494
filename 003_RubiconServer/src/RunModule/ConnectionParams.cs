namespace RunModule
{
    /// <summary>
    /// Where a network link goes: the panel's HostName and HostPort.
    /// </summary>
    internal sealed class EthernetParams
    {
        internal string HostName { get; }
        internal int HostPort { get; }

        internal EthernetParams(string hostName, int hostPort)
        {
            HostName = hostName;
            HostPort = hostPort;
        }
    }

    /// <summary>
    /// Where a serial link goes: port "COM" + PortNumber at BaudRate.
    /// </summary>
    internal sealed class RsParams
    {
        internal int PortNumber { get; }
        internal int BaudRate { get; }

        internal RsParams(int portNumber, int baudRate)
        {
            PortNumber = portNumber;
            BaudRate = baudRate;
        }
    }
}
