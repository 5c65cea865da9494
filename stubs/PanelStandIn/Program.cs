// Stand-in: runs the panel stand-in (PanelStandIn) as a console program for trying the configurator
// without a panel; not part of the product.
using System;
using System.Threading;
using RubiconServer.Enums;

namespace StandIn
{
    public static class Program
    {
        /// <summary>
        /// PanelStandIn [port] [serial] [type] [rootPin]; defaults 2000, 1, PPK_E, 777. Point the
        /// panel's HostName at 127.0.0.1 and HostPort at the port.
        /// </summary>
        public static void Main(string[] args)
        {
            var panel = new PanelStandIn();
            if (args.Length > 1)
                panel.SerialNumber = ushort.Parse(args[1]);
            if (args.Length > 2)
                panel.Type = Enum.Parse<PPKType>(args[2]);
            if (args.Length > 3)
                panel.RootPin = uint.Parse(args[3]);
            panel.Start(args.Length > 0 ? int.Parse(args[0]) : 2000);
            Console.WriteLine($"Panel stand-in {panel.Type} #{panel.SerialNumber} on 127.0.0.1:{panel.Port}; Enter stops it.");
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            panel.Stop();
        }
    }
}
