using System;
using System.Collections.Generic;
using RubiconServer.Enums;
using RubiconServer.Structs;

namespace RubiconServer.Utils
{
    /// <summary>
    /// One shared hub between the device link and the program: the link raises, the view models
    /// listen. Panels are told apart by the serial number each event carries.
    /// </summary>
    public class EventService
    {
        private static readonly EventService _eventService = new EventService();

        public static EventService GetEventService() => _eventService;

        public event Action<ulong, string, string> OnConnected;
        public event Action<ulong, string> OnDisconnected;
        public event Action<LogEvent> OnNewLogEvent;
        public event Action<IEnumerable<RequestedStatus>> OnNewStatuses;
        public event Action<ulong, string, int, MsgType> ShowProgress;
        public event Action<ulong, string> OnRaiseSystemInfo;
        public event Action<ulong, bool> OnMultiHost;
        public event EventHandler OnUpdateStatuses;
        public event Action<ulong, GetSerialsResponce> OnNewSerialsFinded;
        public event Action<bool, ulong> FindStateChanged;

        /// <summary>
        /// The panel answered: its version text and its clock.
        /// </summary>
        public void RaiseConnected(ushort serial, string version, string time) => OnConnected?.Invoke(serial, version, time);

        /// <summary>
        /// info is null for a disconnect the user asked for, else the reason.
        /// </summary>
        public void RaiseDisconnected(ushort serial, string info) => OnDisconnected?.Invoke(serial, info);

        public void OnMultihost(ushort serial, bool multiHost) => OnMultiHost?.Invoke(serial, multiHost);

        public void RaiseUpdateStatuses() => OnUpdateStatuses?.Invoke(this, EventArgs.Empty);

        public void SystemInfo(ushort serial, string info) => OnRaiseSystemInfo?.Invoke(serial, info);

        public void StartSearchAU(ushort serial) => FindStateChanged?.Invoke(true, serial);

        public void SearchAUFinished(ushort serial) => FindStateChanged?.Invoke(false, serial);

        public void RaiseNewSerials(ushort serial, GetSerialsResponce serials) => OnNewSerialsFinded?.Invoke(serial, serials);

        public void RaiseNewLogEvent(LogEvent logEvent) => OnNewLogEvent?.Invoke(logEvent);

        public void RaiseNewStatuses(IEnumerable<RequestedStatus> statuses) => OnNewStatuses?.Invoke(statuses);

        public void RaiseShowProgress(ulong serial, string text, int percent, MsgType msgType = MsgType.Info) => ShowProgress?.Invoke(serial, text, percent, msgType);
    }
}
