/*
 * Defines the operations a server needs against one panel: connecting, reading its version and
 * clock, polling statuses, and writing or removing users, configuration files and network devices.
 * Nearly every operation is asynchronous and reports through ICmdResponce, a success flag with a
 * message. The typed forms carry a nullable result that may be empty when the call fails.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Devices;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Users;
using RubiconServer.ConfigFiles;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RubiconServer
{
    public interface IDeviceConnection
    {
        bool IsConnected { get; }
        PPKSettings CFG { get; }
        Task<ICmdResponce<FirmwareVersion?>> GetVersion();
        void Connect();
        void Disconnect();
        Read Read { get; }

        /// <summary>
        /// Unlike the other calls, this returns the status list directly, with no success flag or
        /// message around it.
        /// </summary>
        Task<List<RequestedStatus>> GetStatuses(List<RequestStruct> reqestsList, ushort userID);
        Task<ICmdResponce> ResetSystem(ushort userID);
        Task<ICmdResponce> SetTestMode(ushort userID, bool mode);
        Task<ICmdResponce<DateTime?>> GetSystemTime();
        Task<ICmdResponce> SetSystemTime(DateTime dateTime);
        Task<ICmdResponce> WriteUser(User user);
        Task<ICmdResponce> DeleteUser(User user);
        Task<ICmdResponce> StartFindSerials(ushort userID, ushort wireID, uint sn);
        Task<ICmdResponce> SendCommand(ConfigObjectBase obj, ushort userID, CMDCODE cmd);
        Task<ICmdResponce> WriteConfiguration(RubiconConfigInfo rc);
        Task<ICmdResponce> RemoveAllConfigurations();
        Task<ICmdResponce<SUVersion?>> GetSUVersion(ushort suId);
        Task<ICmdResponce> RemoveConfiguration(FileID fileID);
        /// <summary>
        /// Both overloads write under one FileID: this one writes a single object, the next writes
        /// a sequence.
        /// </summary>
        Task<ICmdResponce> WriteConfiguration<T>(FileID fileId, T config) where T : ConfigObjectBase;
        Task<ICmdResponce> WriteConfiguration<T>(FileID fileId, IEnumerable<T> configs) where T : ConfigObjectBase;
        Task<ICmdResponce> RemoveNetDevice(ushort cfgFileId, RS485Settings cfg);
        Task<ICmdResponce> WriteNetDevice(NetDevice cfg, RS485Settings rs485Cfg);

        /// <summary>
        /// Reads stored files whose identifiers fall between the two bounds and returns them as
        /// untyped descriptors.
        /// </summary>
        Task<IEnumerable<ICongigFile>> ReadRubiconFiles(ushort from, ushort to);
    }
}
