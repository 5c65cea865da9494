/*
 * Models a PPO01 device. It reserves a 4-byte payload for new instances and reports its type, with
 * no accessors for those bytes.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using System;

namespace RubiconServer.Devices
{
    public sealed class PPO : NetDevice
    {
        private const int DATALENGTH = 4;

        public PPO()
          : base(DATALENGTH)
        {
        }
        public PPO(byte[] data)
            : base(data)
        {
        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.PPO01;
            }
        }
    }
}
