using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Users;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using RubiconServer.TransportNamespace;
using RubiconServer.Utils;
using static RunModule.Protocol;

namespace RubiconServer
{
    /// <summary>
    /// The link to one panel. It owns the TransportWrapper that keeps the channel open and polls the
    /// panel, and turns each job into panel commands; failures come back as results.
    /// </summary>
    public sealed class PPKConnection : IDeviceConnection
    {
        /// <summary>
        /// Bytes of a file per CREATE_FILE request, as READ_FILE reads them (Read.readData).
        /// </summary>
        private const int FILE_CHUNK = 240;

        private readonly EventService _eventService = EventService.GetEventService();

        public PPKConnection(PPKSettings cfg)
        {
            CFG = cfg;
            Read = new Read(this);
        }

        public PPKSettings CFG { get; }
        public Read Read { get; }
        internal TransportWrapper Transport { get; } = new TransportWrapper();
        public bool IsConnected => Transport.Connected;

        /// <summary>
        /// Starts the link: Ethernet to HostName:HostPort, RS485 to COM PortNumber. The wrapper keeps
        /// retrying until Disconnect.
        /// </summary>
        public void Connect()
        {
            Transport.Init(CFG, CFG.ConnectionType == ConnectionType.Ethernet
                ? new RunModule.EthernetParams(CFG.HostName, CFG.HostPort)
                : (object)new RunModule.RsParams(CFG.PortNumber, CFG.BaudRate));
        }

        public void Disconnect() => Transport.Disconnect();

        public async Task<ICmdResponce<FirmwareVersion?>> GetVersion()
        {
            var resp = await Transport.GetVersion();
            return isOk(resp, out var msg)
                ? new CmdResponce<FirmwareVersion?>(true, new FirmwareVersion(resp.Data.ToArray()), msg)
                : new CmdResponce<FirmwareVersion?>(false, null, msg);
        }

        public async Task<List<RequestedStatus>> GetStatuses(List<RequestStruct> reqestsList, ushort userID)
        {
            var resp = await Transport.GetStatuses(RequestStruct.GetRequestData(reqestsList, userID));
            return isOk(resp, out _) ? RequestedStatus.Parse(resp.Data.ToArray(), 0) : new List<RequestedStatus>();
        }

        public Task<ICmdResponce> ResetSystem(ushort userID) => command(ppkSNID(), CMDCODE.CMDCODE_RESET, userID);

        public Task<ICmdResponce> SetTestMode(ushort userID, bool mode) => command(ppkSNID(), mode ? CMDCODE.CMDCODE_TEST : CMDCODE.EVCODE_TEST_OFF, userID);

        public async Task<ICmdResponce<DateTime?>> GetSystemTime()
        {
            var resp = await Transport.GetSystemTime(RunModule.Utils.RTC_READ);
            return isOk(resp, out var msg)
                ? new CmdResponce<DateTime?>(true, Clock.UnpackTime(BitConverter.ToUInt32(resp.Data.ToArray(), RunModule.Utils.RTC_TIME_OFFSET)), msg)
                : new CmdResponce<DateTime?>(false, null, msg);
        }

        public async Task<ICmdResponce> SetSystemTime(DateTime dateTime) =>
            result(await Transport.SetSystemTime(RunModule.Utils.GetRtcSetData(Clock.PackTime(dateTime))));

        public async Task<ICmdResponce> WriteUser(User user) =>
            result(await Transport.WriteUser(RunModule.Utils.GetUserWriteData(user.GetData())));

        public async Task<ICmdResponce> DeleteUser(User user) =>
            result(await Transport.DeleteUser(RunModule.Utils.GetUserDeleteData(user.Number)));

        /// <summary>
        /// Starts the serial search on loop wireID (0xA000, 0xB000) of the device sn; the serials
        /// come through EventService while the panel reports the search running.
        /// </summary>
        public async Task<ICmdResponce> StartFindSerials(ushort userID, ushort wireID, uint sn) =>
            result(await Transport.StartSearchingAU(new SNID(sn, wireID), userID));

        public Task<ICmdResponce> SendCommand(ConfigObjectBase obj, ushort userID, CMDCODE cmd) => command(obj.ObjSNID, cmd, userID);

        public Task<ICmdResponce> WriteConfiguration(RubiconConfigInfo rc) => writeFiles(rc.GetStuffedFilePacks().ToList());

        /// <summary>
        /// Removes every file the panel lists.
        /// </summary>
        public Task<ICmdResponce> RemoveAllConfigurations() => removeFiles(1, ushort.MaxValue);

        /// <summary>
        /// Removes every file the panel lists from from to to, one by one.
        /// </summary>
        private async Task<ICmdResponce> removeFiles(ushort from, ushort to)
        {
            foreach (var file in await ReadFiles(from, to))
            {
                var resp = await RemoveConfiguration((FileID)file.ID);
                if (!resp.IsSuccessful)
                    return resp;
            }
            return new CmdResponce(true, string.Empty);
        }

        public async Task<ICmdResponce<SUVersion?>> GetSUVersion(ushort suId)
        {
            var resp = await Transport.GetNedDeviceVersion(BitConverter.GetBytes(suId));
            return isOk(resp, out var msg)
                ? new CmdResponce<SUVersion?>(true, new SUVersion(resp.Data.ToArray()), msg)
                : new CmdResponce<SUVersion?>(false, null, msg);
        }

        /// <summary>
        /// A group id (AREAS, NET_DEVICES, ...) removes every file of the group's id range
        /// (Utils.GetIds), as ConfigManager.Delete does locally; REMOVE_FILE itself takes one file
        /// id (RunModule.Utils.GetRemoveFileData).
        /// </summary>
        public async Task<ICmdResponce> RemoveConfiguration(FileID fileID) =>
            Utils.Utils.GetIds(fileID) is { } group ? await removeFiles(group.Item1, group.Item2)
                : result(await Transport.RemoveFile(RunModule.Utils.GetRemoveFileData((ushort)fileID)));

        /// <summary>
        /// The file id comes from the object's own file.
        /// </summary>
        public Task<ICmdResponce> WriteConfiguration<T>(FileID fileId, T config) where T : ConfigObjectBase =>
            writeFiles(new[] { config.GetFilePack() });

        public Task<ICmdResponce> WriteConfiguration<T>(FileID fileId, IEnumerable<T> configs) where T : ConfigObjectBase =>
            writeFiles(configs.GetFilePacks().ToList());

        /// <summary>
        /// Removes the device's file, then writes the RS485 settings that no longer hold it.
        /// </summary>
        public async Task<ICmdResponce> RemoveNetDevice(ushort cfgFileId, RS485Settings cfg)
        {
            var resp = await RemoveConfiguration((FileID)cfgFileId);
            return resp.IsSuccessful ? await writeFiles(new[] { cfg.GetFilePack() }) : resp;
        }

        public Task<ICmdResponce> WriteNetDevice(NetDevice cfg, RS485Settings rs485Cfg) =>
            writeFiles(new[] { cfg.GetFilePack(), rs485Cfg.GetFilePack() });

        /// <summary>
        /// The panel's files as headers only (id, version, size, CRC), for comparing with the
        /// files of the program.
        /// </summary>
        public async Task<IEnumerable<ICongigFile>> ReadRubiconFiles(ushort from, ushort to) =>
            (await ReadFiles(from, to)).Select(f => new CfgFile
            {
                FileID = (FileID)f.ID,
                FileVersion = f.Version,
                CRC = f.CRC16,
                FileDataSize = f.Size
            }).ToList();

        /// <summary>
        /// FILE_LIST from..to: each reply lists files from its first id on; the next request starts
        /// after the last id listed, until a reply lists none or reaches to.
        /// </summary>
        internal async Task<List<RubiconFileInfo>> ReadFiles(ushort from, ushort to)
        {
            var files = new List<RubiconFileInfo>();
            while (true)
            {
                var resp = await Transport.ReadFileList(RunModule.Utils.GetFileListData(from, to));
                var page = isOk(resp, out _) ? RubiconFileInfo.Parse(resp.Data.ToArray()) : new List<RubiconFileInfo>();
                if (page.Count == 0)
                    return files;
                files.AddRange(page);
                if (page[page.Count - 1].ID >= to)
                    return files;
                from = (ushort)(page[page.Count - 1].ID + 1);
            }
        }

        internal void ShowProgress(string text, int percent, MsgType msgType) =>
            _eventService.RaiseShowProgress(CFG.SerialNumber, text, percent, msgType);

        #region Radio devices (WIRELESS)

        internal Task<ReturnCodes> DoTalraliaStartBind(uint complexId, byte address, TalraliaType type, Action<int, string> progress) =>
            wireless(Transport.TalraliaStartBind(Utils.Utils.GetStartData(complexId, address, type)), progress);

        internal Task<ReturnCodes> DoTalraliaStopBind(uint complexId) =>
            wireless(Transport.TalraliaStopBind(Utils.Utils.GetStopData(complexId)), null);

        internal Task<ReturnCodes> DoTalraliaRemove(uint complexId, byte address, Action<int, string> progress) =>
            wireless(Transport.TalraliaRemove(Utils.Utils.GetRemoveData(complexId, address)), progress);

        internal Task<ReturnCodes> DoTalraliaErase(uint complexId, Action<int, string> progress) =>
            wireless(Transport.TalraliaErase(Utils.Utils.GetEraseData(complexId)), progress);

        /// <summary>
        /// The panel answers a WIRELESS command when it is done; no answer counts as NO_CONNECTION.
        /// </summary>
        private static async Task<ReturnCodes> wireless(Task<RunModule.PPKResponse> request, Action<int, string> progress)
        {
            progress?.Invoke(0, "Команда отправлена прибору");
            var resp = await request;
            progress?.Invoke(100, resp == null ? "Нет ответа от прибора" : resp.ReturnCode.GetString());
            return resp?.ReturnCode ?? ReturnCodes.NO_CONNECTION;
        }

        #endregion

        /// <summary>
        /// Writes the files one after another with CREATE_FILE and reports progress; stops at the
        /// first file the panel does not take.
        /// </summary>
        private async Task<ICmdResponce> writeFiles(IList<ICongigFile> files)
        {
            for (var i = 0; i < files.Count; i++)
            {
                var resp = await writeFile(files[i]);
                if (!resp.IsSuccessful)
                {
                    ShowProgress($"{files[i].Description} : Ошибка записи : {resp.Msg}", 100, MsgType.Error);
                    return resp;
                }
                ShowProgress($"Запись {files[i].Description}", (i + 1) * 100 / files.Count, MsgType.Info);
            }
            return new CmdResponce(true, string.Empty);
        }

        /// <summary>
        /// The .rcf bytes (Utils.GetFileData) go out in FILE_CHUNK pieces (FileWriteRequest), the
        /// last one flagged EOF; each reply (FileWriteResponce) gives the address of the next.
        /// </summary>
        private async Task<ICmdResponce> writeFile(ICongigFile file)
        {
            var data = Utils.Utils.GetFileData(file, out _);
            var request = new FileWriteRequest { ID = file.FileID };
            do
            {
                var length = Math.Min(FILE_CHUNK, data.Length - (int)request.AddrWrite);
                request.Data = data.Skip((int)request.AddrWrite).Take(length).ToArray();
                request.IsEOF = request.AddrWrite + length >= data.Length;
                var resp = await Transport.CreateFile(request.CommonData);
                if (!isOk(resp, out var msg))
                    return new CmdResponce(false, msg);
                request.AddrWrite = new FileWriteResponce(resp.Data.ToArray()).AddrNextWrite;
            } while (!request.IsEOF);
            return new CmdResponce(true, string.Empty);
        }

        private async Task<ICmdResponce> command(SNID snid, CMDCODE cmd, ushort userID) =>
            result(await Transport.SendCommand(new SendCommandRequest(snid, cmd, userID, 0).RequestData));

        /// <summary>
        /// The panel itself as a CONTROL target: its complex id, object 0.
        /// </summary>
        private SNID ppkSNID() => new SNID(new HID(NetDevType.PPK, (ushort)CFG.SerialNumber).ComplexID, 0);

        private static bool isOk(RunModule.PPKResponse resp, out string msg)
        {
            msg = resp == null ? "Нет ответа от прибора" : resp.ReturnCode.GetString();
            return resp != null && resp.ReturnCode == ReturnCodes.OK;
        }

        private static ICmdResponce result(RunModule.PPKResponse resp) => new CmdResponce(isOk(resp, out var msg), msg);
    }
}
