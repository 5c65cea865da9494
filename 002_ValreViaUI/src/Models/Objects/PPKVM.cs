using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using Prism.Commands;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Helpers.Extensions;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.CommonSettings;
using RubiconServer.Configurations.Devices;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.SMS;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace ValreVia.UI.Models.Objects
{
    internal sealed class PPKVM : RubiconVisualObjectBase, IObservable<Msg>, IObservable<bool>, ICloneable, IDeletable
    {
        #region Commands

        private DelegateCommand _syncTime;

        private DelegateCommand<PPKType?> _changeVersionCommand;

        private DelegateCommand _setDefaultNameCommand;

        private DelegateCommand _setSettingsFromEthernetCommand;

        private DelegateCommand<string> _changeSerialNumberCommand;

        private DelegateCommand _showHideChangeSNPopupCommand;

        private DelegateCommand<string> _checkSNCommand;

        private DelegateCommand _openCfgFolder;


        #endregion

        private bool _childrenInitialized;
        private CommonSettingsVM _commonSettings;
        private bool _isSNChangeMode;

        private List<IObserver<Msg>> _observers;
        private List<IObserver<bool>> _connectStateObservers;
        private string _deviceVersion;
        private string _devTime;
        public static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        internal event Action OnInitChildren;
        public IEnumerable<RubiconObjectBase> Children { get; private set; }
        public AddressWiresVM AddressWires { get; private set; }
        public PeripheryVM Periphery { get; private set; }
        public EthernetVM Ethernet { get; private set; }
        public RS232VM Rs232 { get; private set; }

        public CommonSettingsVM CommonSettings
        {
            get => _commonSettings;
            private set => SetProperty(ref _commonSettings, value);
        }

        public RS485VM RS485 { get; private set; }
        public AreasVM Areas { get; private set; }
        public UsersVM Users { get; private set; }
        public SMSCommandsVM SmsCommands { get; private set; }
        public UDPVM Udp { get; private set; }
        public AccessLevelsVM AccessLevels { get; private set; }
        public CalendarVM Calendar { get; private set; }
        public ScriptsVM Scripts { get; private set; }
        public override bool CanDelete => true;
        public override Guid PPKId => ID;
        internal uint ComplexID { get; private set; }

        public override string Name
        {
            get => CFG.Name;
            set
            {
                CFG.Name = value;
                RaisePropertyChanged();
                UpdateNameInDictionary();
            }
        }

        public override System.Windows.Controls.ContextMenu ContextMenu =>
            (System.Windows.Controls.ContextMenu) Application.Current.Resources["PPKMenu"];

        public string DeviceVersion
        {
            get => _deviceVersion;
            set => SetProperty(ref _deviceVersion, value);
        }

        public string DevTime
        {
            get => _devTime;
            set => SetProperty(ref _devTime, value);
        }

        public RubiconObjectCounter Counter { get; private set; }

        public Statistic Statistic
        {
            get
            {
                CFG.Statistic.Area.Value = Counter.Calculate(CompareCondition.AreaCount);
                CFG.Statistic.Cfg.Value = Counter.Calculate(CompareCondition.CfgSize);
                CFG.Statistic.Nets.Value = Counter.Calculate(CompareCondition.NetDeviceCount);
                CFG.Statistic.Node.Value = Counter.Calculate(CompareCondition.NodeCount);
                CFG.Statistic.User.Value = Counter.Calculate(CompareCondition.UserCount);
                CFG.Statistic.File.Value = Counter.Calculate(CompareCondition.FileCount);
                CFG.Statistic.KA2.Value = Counter.Calculate(CompareCondition.Ka2Count);
                return CFG.Statistic;
            }
        }

        public bool ConnectCheck
        {
            get => _connectCheck;
            set
            {
                if (_connectCheck == value) return;
                SetProperty(ref _connectCheck, value);
                if (value)
                    tryConnect();
                else Disconnect();
            }
        }

        public bool MultiHost
        {
            get => _multiHost;
            set
            {
                Img = value ? MULTIHOSTIMG : CONNECTEDIMG;
                SetProperty(ref _multiHost, value);
            }
        }

        public bool IsSNChangeMode
        {
            get => _isSNChangeMode;
            set => SetProperty(ref _isSNChangeMode, value);
        }

        public PPKSettings CFG
        {
            get => _cfg;
            set => SetProperty(ref _cfg, value);
        }

        public PPK IPCFG { get; set; }

        public uint SerialNumber => CFG.SerialNumber;
        public PPKType Version
        {
            get => CFG.PPKVersion;
            set
            {
                CFG.PPKVersion = value;
                if (value == PPKType.PPK_M)
                    ConnectionType = ConnectionType.Ethernet;
                Utils.ShowAndHideVisualTree(this, value);
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(Statistic));
                RaisePropertyChanged(nameof(CFG));
            }
        }

        public ConnectionType ConnectionType
        {
            get => Version == PPKType.PPK_M ? ConnectionType.Ethernet : CFG.ConnectionType;
            set
            {
                CFG.ConnectionType = value;
                RaisePropertyChanged();
            }
        }

        public IDeviceConnection RubiconConnection => CFG.Connection;

        public ConnectionState ConnectionState
        {
            get => _connectionState;
            private set
            {
                Img = value == ConnectionState.Open ? CONNECTEDIMG : DISCONNECTEDIMG;
                SetProperty(ref _connectionState, value);
                RaisePropertyChanged(nameof(ImgUri));
            }
        }

        public override AdditionalParamsManager AdditionalParamsManager { get; }

        #region Commands

        public DelegateCommand SetDefaultNameCommand =>
            _setDefaultNameCommand ?? (_setDefaultNameCommand = new DelegateCommand(setDefaultName));

        public DelegateCommand SetSettingsFromEthernetCommand
        {
            get
            {
                return _setSettingsFromEthernetCommand ??
                       (_setSettingsFromEthernetCommand = new DelegateCommand(setSettingsFromEthernet));
            }
        }

        public DelegateCommand SyncTimeCommand
        {
            get
            {
                return _syncTime ?? (_syncTime =
                                         new DelegateCommand(syncTime).ObservesCanExecute(() => Connected));
            }
        }

        public DelegateCommand<PPKType?> ChangeVersionCommand
        {
            get
            {
                return _changeVersionCommand ??
                       (_changeVersionCommand = new DelegateCommand<PPKType?>(changeVersion));
            }
        }

        public DelegateCommand<string> ChangeSerialNumberCommand
        {
            get
            {
                return _changeSerialNumberCommand ??
                       (_changeSerialNumberCommand = new DelegateCommand<string>(changeSerialNumber));
            }
        }

        public DelegateCommand ShowHideChangeSNPopupCommand
        {
            get
            {
                return _showHideChangeSNPopupCommand ??
                       (_showHideChangeSNPopupCommand = new DelegateCommand(showHideChangeSNPopup));
            }
        }

        public DelegateCommand<string> CheckSNCommand =>
            _checkSNCommand ?? (_checkSNCommand = new DelegateCommand<string>(checkSN));

        private void checkSN(string param)
        {
        }

        public DelegateCommand OpenCfgFolder =>
            _openCfgFolder ?? (_openCfgFolder = new DelegateCommand(openCfgFolder));


        #endregion

        public PPKVM(uint serialNumber, PPKType ppkType)
            : this(new PPKSettings(ppkType) {SerialNumber = serialNumber})
        {
        }

        public Uri SyncImg { get; } = new Uri("..\\connection.png", UriKind.Relative);

        public PPKVM(PPKSettings cfg)
        {
            CFG = cfg;
            AdditionalParamsManager = new AdditionalParamsManager(this);
            init();
            initChildren();

            CFG.RootPin = CommonSettings.CFG.RootPin; //верхний пин
            UpdateNameInDictionary();
        }

        
        public override void Delete()
        {
            if (!AllowDelete())
                return;
            ConfigManager.DeleteConfiguration(CFG);
            EventService.OnConnected -= onConnected;
            EventService.OnDisconnected -= onDisconnected;
            EventService.OnNewLogEvent -= onRaisedNewEvent;
            EventService.OnNewStatuses -= onNewStatus;
            EventService.ShowProgress -= onRaiseProgress;
            EventService.OnRaiseSystemInfo -= EventServiceOnRaisedInfo;
            EventService.OnMultiHost -= EventService_OnMultiHost;
            EventService.OnUpdateStatuses -= onUpdateStatuses;
            PropertyChanged -= RvoPPK_PropertyChanged;
            TreeHelper.Remove(this);
        }

        //обновление конфигурации с форм
        public void UpdateChildren(params object[] cfgs)
        {
            foreach (var tabCfg in cfgs)
            {
                switch (tabCfg)
                {
                    case CommonSettings cfg:
                        CommonSettings.Update(cfg);
                        CommonSettings.RaiseChangesCommand.Execute(null);
                        break;
                    case RS485Settings cfg:
                        RS485.Update(cfg);
                        RS485.RaiseChangesCommand.Execute(null);
                        break;
                    case PeripheryConf cfg:
                        Periphery.Update(cfg);
                        Periphery.RaiseChangesCommand.Execute(null);
                        break;
                    case AISettings cfg:
                        AddressWires.Update(cfg);
                        AddressWires.RaiseChangesCommand.Execute(null);
                        break;
                    case RS232Settings cfg:
                        Rs232.Update(cfg);
                        Rs232.RaiseChangesCommand.Execute(null);
                        break;
                    case IPDeviceSettings cfg:
                        Ethernet.Update(cfg);
                        Ethernet.RaiseChangesCommand.Execute(null);
                        break;
                    case RubiconServer.Configurations.CalendarAndTimeZones.Calendar cfg:
                        Calendar.Update(cfg);
                        Calendar.RaiseChangesCommand.Execute(null);
                        break;
                    case SMSCommands cfg:
                        SmsCommands.Update(cfg);
                        SmsCommands.RaiseChangesCommand.Execute(null);
                        break;
                    case RubiconServer.Configurations.UDP.UDPServerSettings cfg:
                        Udp.Update(cfg);
                        Udp.RaiseChangesCommand.Execute(null);
                        break;
                    default:
                        continue;
                }
            }
        }

        public void Disconnect()
        {
            DeviceVersion = string.Empty;
            DevTime = null;
            MultiHost = false;
            RubiconConnection.Disconnect();
        }

        public object Clone()
        {
            return new object[]
            {
                new PPKSettings(CFG),
                (ConfigObjectBase) CommonSettings.Clone(),
                (ConfigObjectBase) RS485.Clone(),
                (ConfigObjectBase) Periphery.Clone(),
                (ConfigObjectBase) AddressWires.Clone(),
                (ConfigObjectBase) Rs232.Clone(),
                (ConfigObjectBase) Ethernet.Clone(),
                (ConfigObjectBase) Calendar.Clone(),
                (ConfigObjectBase) SmsCommands.Clone()
            };
        }

        //нажатие кнопки: взять настройки из настроек ip устройства
        public void SetSettingsFromEthernet()
        {
            CFG.HostName = Ethernet.CFG.Ip.ToString();
            CFG.HostPort = Ethernet.CFG.Server.Port;
            RaisePropertyChanged(nameof(CFG));
        }

        public override void GetHelp()
        {
            var url = string.Empty;
            switch (CFG.PPKVersion)
            {
                case PPKType.PPK_M:
                    url = ResourceLibrary.Properties.Notifications.HelpPPKM;
                    break;
                case PPKType.PPK_E:
                    url = ResourceLibrary.Properties.Notifications.HelpPPKE;
                    break;
                case PPKType.PPK_T:
                    url = ResourceLibrary.Properties.Notifications.HelpPPKT;
                    break;
            }

            Process.Start(new ProcessStartInfo(url) {UseShellExecute = true});
        }

        public override async void ReadConfiguration()
        {
            if (BusyFlag)
                return;
            if (!confirm(ResourceLibrary.Properties.Notifications.ReadWarning)) return;
            BusyFlag = true;
            notifyObservers(false);
            UpdateChildren(await RubiconConnection.Read.Full());
            SaveChildren();
            BusyFlag = false;
            notifyObservers(true);
            var unsaved = App.ChangedObjects.GetUnsavedObjects().Where(o => o.PPKId == PPKId).ToList();
            foreach (var rvo in unsaved)
                rvo.StateContext.ChangeState(ObjectState.SAVED_WRITED);
            App.ChangedObjects.Remove(PPKId, unsaved);
        }

        private static bool confirm(string warning)
        {
            var allow = false;
            DialogWindowService.ShowConfirmDialog(warning,
                res => allow = res.Result == Prism.Services.Dialogs.ButtonResult.Yes,
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
            return allow;
        }

        private void notifyObservers(bool value)
        {
            foreach (var observer in _connectStateObservers)
                observer.OnNext(value);
        }

        public override async Task WriteConfiguration()
        {
            if (BusyFlag)
                return;
            App.ChangedObjects.SaveChanges(PPKId);
            if (!confirm(ResourceLibrary.Properties.Notifications.WriteWarning))
                return;
            BusyFlag = true;
            notifyObservers(false);
            await RubiconConnection.RemoveAllConfigurations();
            await RubiconConnection.WriteConfiguration(this.GetConfigInfo());
            notifyObservers(true);
            BusyFlag = false;
        }

        public override void UpdateNameInDictionary()
        {
            const ulong console = 0x500UL << 48;
            const ulong web = 0x550UL << 48;
            AllDevicesNames[console | ComplexID] = "Консоль";
            AllDevicesNames[web | ComplexID] = "WEB интерфейс";
        }

        public void UpdateChildren(RubiconConfigInfo configInfo)
        {
            CFG = configInfo.RubiconConfig;
            CommonSettings.Init(configInfo.CommonSettings);
            CFG.RootPin = CommonSettings.CFG.RootPin;
            Periphery.Init(configInfo.PeripheryConf);
            AddressWires.Init(configInfo.AISettings);
            AddressWires.Wire1.Init(configInfo.WireSettings1);
            AddressWires.Wire2.Init(configInfo.WireSettings2);
            RS485.Init(configInfo.RS485Settings);
            Rs232.Init(configInfo.RS232Settings);
            Ethernet.Init(configInfo.IPDeviceSettings);
            Ethernet.UpdateIpDevices(configInfo.IpDevices);
            Scripts.Init(configInfo.Scripts);
            Areas.Init(configInfo.AreasList);
            AccessLevels.Init(configInfo.AccessLevels);
            Users.Init(configInfo.UsersList);
            Calendar.Init(configInfo.Calendar);
            SmsCommands.Init(configInfo.SMSCommands);
            Udp.Init(configInfo.UdpSettings);
            OnInitChildren?.Invoke();
        }

        private void SaveChildren()
        {
            CommonSettings.Save(false);
            Periphery.Save(false);
            AddressWires.Save(false);
            AddressWires.Wire1.Save(false);
            AddressWires.Wire2.Save(false);
            RS485.Save(false);
            Rs232.Save(false);
            Ethernet.Save(false);
            Scripts.Save(false);
            Areas.Save(false);
            AccessLevels.Save(false);
            Users.Save(false);
            Calendar.Save(false);
            SmsCommands.Save(false);
            Udp.Save(false);
        }

        public void ShowConfigurationStatuses(IEnumerable<RequestedStatus> statusCollection)
        {
            try
            {
                var requestedStatuses = statusCollection.ToList();
                Areas.ShowStatuses(requestedStatuses);
                RS485.ShowStatuses(requestedStatuses);
                AddressWires.ShowStatuses(requestedStatuses);
            }
            catch (Exception ex)
            {
#if DEBUG
                throw new Exception($"{Name}.showConfigurationStatuses: {ex.Message}", ex);
#endif
            }
        }

        protected override async void RemoveConfiguration()
        {
            if (BusyFlag)
                return;
            BusyFlag = true;
            await CFG.Connection.RemoveAllConfigurations();
            BusyFlag = false;
        }

        private void RvoPPK_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelected) && IsSelected) RaisePropertyChanged(nameof(Statistic));
        }

        private void onNewStatus(IEnumerable<RequestedStatus> statuses)
        {
            ShowConfigurationStatuses(statuses.ToList());
        }

        private void onRaisedNewEvent(LogEvent @event)
        {
            if (@event.DeviceID != SerialNumber)
                return;
            var ev = new RubiconLogEvent(@event, AllUsersNames, AllDevicesNames);
            App.AppDispatcher.Invoke(() =>
            {
                ApplicationCommands.OnRaisedLogEvent.Execute(ev);
                ApplicationCommands.OnReadCode.Execute(@event);
            });
        }

        #region events

        private void init()
        {
            IPCFG = new PPK(CFG.PPKVersion) {SerialNumber = (ushort) CFG.SerialNumber};
            CFG.SDCardPath = Utils.GetRubiconDirectory(CFG.SerialNumber);
            ComplexID = new HID(NetDevType.PPK, (ushort) SerialNumber).ComplexID;

            _observers = new List<IObserver<Msg>>();
            _connectStateObservers = new List<IObserver<bool>>();
            EventService.OnConnected += onConnected;
            EventService.OnDisconnected += onDisconnected;
            EventService.OnNewLogEvent += onRaisedNewEvent;
            EventService.OnNewStatuses += onNewStatus;
            EventService.ShowProgress += onRaiseProgress;
            EventService.OnRaiseSystemInfo += EventServiceOnRaisedInfo;
            EventService.OnMultiHost += EventService_OnMultiHost;
            EventService.OnUpdateStatuses += onUpdateStatuses;
            Img = DISCONNECTEDIMG;
            Counter = new RubiconObjectCounter(this);
            PropertyChanged += RvoPPK_PropertyChanged;
        }

        private void EventService_OnMultiHost(ulong ppkSn, bool multiHost)
        {
            if (SerialNumber != ppkSn)
                return;
            MultiHost = multiHost;
        }

        private void EventServiceOnRaisedInfo(ulong ppkSn, string info)
        {
            if (SerialNumber != ppkSn)
                return;
            showProgress(info);
        }

        private void initChildren()
        {
            if (!_childrenInitialized)
            {
                CommonSettings = new CommonSettingsVM(ID);
                Periphery = new PeripheryVM(ID);
                AddressWires = new AddressWiresVM(ID, NetDevType.PPK);
                RS485 = new RS485VM(ID);
                Rs232 = new RS232VM(ID);
                Ethernet = new EthernetVM(ID);
                Areas = new AreasVM(ID);
                Users = new UsersVM(ID);
                AccessLevels = new AccessLevelsVM(ID);
                Calendar = new CalendarVM(ID);
                Scripts = new ScriptsVM(ID);
                SmsCommands = new SMSCommandsVM(ID);
                Udp = new UDPVM(ID);
                Children = new List<RubiconObjectBase>
                {
                    CommonSettings, Periphery, AddressWires, RS485, Rs232,
                    Ethernet, Areas, Users, AccessLevels,
                    Calendar, Scripts, SmsCommands, Udp
                };
                foreach (var child in Children)
                {
                    child.UnSubscriber = Subscribe((IObserver<bool>) child);
                    AllDevicesNames[((ulong)child.FileID << 48) | ComplexID] = child.Name;
                }

                AddressWires.Wire1.UnSubscriber = Subscribe((IObserver<bool>) AddressWires.Wire1);
                AddressWires.Wire2.UnSubscriber = Subscribe((IObserver<bool>) AddressWires.Wire2);
                _childrenInitialized = true;
            }

            Utils.ShowAndHideVisualTree(this, CFG.PPKVersion);
        }

        private void onRaiseProgress(ulong sn, string fileName, int percent, MsgType msgType)
        {
            if (sn != SerialNumber) return;
            showProgress(fileName, percent, msgType);
        }

        private void showProgress(string fileName, int percent = 0, MsgType msgType = MsgType.Progress)
        {
            foreach (var observer in _observers)
                observer.OnNext(new Msg(Name, fileName, percent, msgType));
        }

        private void resetStatuses()
        {
            foreach (var child in Children.OfType<IStatus>())
                child.ResetStatuses();
        }

        private async void onConnected(ulong sn, string versionInfo, string time)
        {
            if (SerialNumber != sn) return;
            Connected = true;
            _logger.Info("Connected");
            ConnectionState = ConnectionState.Open;
            showProgress(Name + " : Подключено");
            DeviceVersion = versionInfo;
            DevTime = time;
            if (CFG.IsCompareConfig)
            {
                _logger.Trace("Start to read files");
                var files = await RubiconConnection.ReadRubiconFiles(1, ushort.MaxValue);
                _logger.Trace("Files read");
                try
                {
                    Utils.ShowConfigurationDifferences(this, files);
                }
                catch (Exception ex)
                {
                    _logger.Warn($"ShowConfigurationDifferences {ex.Message}");
                }
            }

            notifyObservers(true);
        }

        private void onDisconnected(ulong sn, string info)
        {
            if (sn != SerialNumber || ConnectionState == ConnectionState.Closed)
                return;
            ConnectionState = ConnectionState.Closed;
            _connectCheck = false;
            RaisePropertyChanged(nameof(ConnectCheck));
            if (string.IsNullOrEmpty(info))
                showProgress("Отключено");
            else
            {
                showProgress("Ошибка подключения: " + info);
                MessageBox.Show(info, "Ошибка подключения", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            notifyObservers(false);
            Connected = false;
            resetStatuses();
        }

        private async void onUpdateStatuses(object sender, EventArgs e)
        {
            if (CFG.IsViewAreaStatus)
            {
                _logger.Trace("Start to update statuses");
                try
                {
                    await updateStatuses();
                }
                catch (Exception ex)
                {
                    _logger.Error($"Updating {ex.Message}");
                }

                _logger.Trace("Statuses updated");
            }
        }

        private async Task updateStatuses()
        {
            if (!CFG.IsViewAreaStatus)
                return;
            var request = new List<RequestStruct>();
            createRequest(request, ComplexID);
            if (request.Count <= 0)
                return;
            var packetsize = 15;
            var nCycles = request.Count / packetsize + (request.Count % packetsize > 0 ? 1 : 0);
            for (var i = 0; i < nCycles; i++)
            {
                var currentRequest = new List<RequestStruct>();
                currentRequest.AddRange(request.Skip(i * packetsize).Take(packetsize));
                var statuses = await RubiconConnection.GetStatuses(currentRequest, 0);
                Trace.WriteLine("rbc " + currentRequest[0].Name + " finished");
                if (statuses.Count > 0)
                    ShowConfigurationStatuses(statuses);
            }
        }

        private void createRequest(ICollection<RequestStruct> list, uint sn)
        {
            Utils.FillWireRequest(list, sn);
            foreach (var netDevice in RS485.Children)
            {
                var sNID = new SNID(netDevice.CFG.HID.ComplexID);
                list.Add(new RequestStruct() {AreaSNID = new SNID(), TcoSNID = sNID, Name = ""});
                if (netDevice is KA2VM)
                    Utils.FillWireRequest(list, netDevice.CFG.HID.ComplexID);
            }

            foreach (var area in Areas.Configs)
            {
                var sNID = new SNID(sn, area.ObjSNID.ID);
                list.Add(new RequestStruct() {AreaSNID = new SNID(), TcoSNID = sNID, Name = area.Name});
                Utils.FillTCORequests(list, area, sNID);
            }
        }

        #endregion

        #region commands

        private bool _connectCheck;
        private ConnectionState _connectionState;
        private const string CONNECTEDIMG = "PpkConnected.png";
        private const string DISCONNECTEDIMG = "PpkDisconnected.png";

        private const string MULTIHOSTIMG = "PpkMuiltiHost.png";

        private PPKSettings _cfg;
        private bool _multiHost;

        private void tryConnect()
        {
            ConnectionState = ConnectionState.Connecting;
            CFG.Connection.Connect();
        }

        private void setDefaultName() => Name = CFG.DefaultName;

        // смена типа прибора: только если конфигурация помещается в пределы нового типа
        private void changeVersion(PPKType? version)
        {
            if (version == null || version == Version) return;
            DialogWindowService.ShowChangeVersionDialog(version.Value, Counter.Calculate, res =>
            {
                if (res.Result != Prism.Services.Dialogs.ButtonResult.OK) return;
                Version = version.Value;
                IPCFG.PPKVersion = version.Value;
            });
        }

        //взять настройки из настроек ip устройства
        private void setSettingsFromEthernet()
        {
            var cfg = Ethernet.CFG;
            if (MessageBox.Show("Из настроек будут взяты следующие параметры:" + Environment.NewLine +
                                $"1.IP-адресс прибора:{cfg.Ip}{Environment.NewLine}" +
                                $"2.IP-порт прибора:{cfg.Server.Port}{Environment.NewLine}Продолжить?",
                    ResourceLibrary.Properties.Notifications.ProgramName, MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            SetSettingsFromEthernet();
        }

        //синхронизация времени
        private async void syncTime()
        {
            if (!Connected)
                return;
            var newDateTime = DateTime.Now;
            var response = await CFG.Connection.SetSystemTime(newDateTime);
            if (response.IsSuccessful)
                DevTime = newDateTime.ToString("G");
        }

        private void showHideChangeSNPopup()
        {
            IsSNChangeMode = !IsSNChangeMode;
        }

        private void changeSerialNumber(string param)
        {
            IsSNChangeMode = false;
            uint newSn;
            if (!uint.TryParse(param, out newSn))
                return;
            if (!ConfigManager.SetNewSerialNumber(CFG, newSn))
                return;
            updateReferences(newSn);
            CFG.SerialNumber = newSn;
            ((NetDevice) IPCFG).SerialNumber = (ushort) newSn;
            RaisePropertyChanged(nameof(SerialNumber));
            ComplexID = new HID(NetDevType.PPK, (ushort) SerialNumber).ComplexID;
        }

        private void updateReferences(uint newSN)
        {
            var tcos = Areas.Children.SelectMany(a => a.Children).Where(t =>
                t.CFG.DeviceID.SerialNumber.Equals((ushort) SerialNumber));
            foreach (var tco in tcos)
            {
                tco.CFG.DeviceID.SerialNumber = (ushort) newSN;
                tco.RefreshView();
                tco.RaiseChangesCommand.Execute(null);
            }
        }

        private void openCfgFolder()
        {
            try
            {
                Process.Start(new ProcessStartInfo(CFG.SDCardPath) {UseShellExecute = true});
            }
            catch
            {
            }
        }

        #endregion
        #region Subscribers

        private class Subscription : IDisposable
        {
            private readonly IObserver<Msg> _observer;
            private readonly IObserver<bool> _connStateObserver;
            private readonly List<IObserver<Msg>> _observers;
            private readonly List<IObserver<bool>> _connStateObservers;

            public Subscription(List<IObserver<Msg>> observers, IObserver<Msg> observer)
            {
                _observer = observer;
                _observers = observers;
            }

            public Subscription(List<IObserver<bool>> connStateObservers, IObserver<bool> observer)
            {
                _connStateObserver = observer;
                _connStateObservers = connStateObservers;
            }

            public void Dispose()
            {
                if (_observer != null && _observers.Contains(_observer))
                    _observers.Remove(_observer);
                else if (_connStateObservers.Contains(_connStateObserver))
                    _connStateObservers.Remove(_connStateObserver);
            }
        }

        public IDisposable Subscribe(IObserver<Msg> observer)
        {
            if (!_observers.Contains(observer))
                _observers.Add(observer);
            return new Subscription(_observers, observer);
        }

        public IDisposable Subscribe(IObserver<bool> observer)
        {
            if (!_connectStateObservers.Contains(observer))
                _connectStateObservers.Add(observer);
            return new Subscription(_connectStateObservers, observer);
        }
        #endregion

    }
}
