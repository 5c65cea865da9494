/*
 * View model over an IpPpk configuration: the user picks a panel serial, and the model resolves
 * that panel from the tree to derive the remote IP and the list of areas, while keeping an
 * editable list of remote area IDs. Setting SelectedPPKSerial rewrites CFG.Serial, re-resolves the
 * cached panel, resets the remote IP, clears the areas and zeroes the remote IDs before reloading
 * the areas. ApplyChanges copies the edited IDs back into CFG.Ndids by index. OnUpdate rebuilds
 * all displayed state from CFG without going through the setters that write CFG.
 */
namespace ValreVia.UI.Models.Objects.Children
{
    using Helpers;
    using Models.Children;
    using Prism.Commands;
    using RubiconServer.Configurations.Devices.IP;
    using RubiconServer.Enums;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using RubiconServer;
    using RubiconServer.Devices;
    using RubiconServer.Extensions;

    internal sealed class IpDeviceVM : RubiconObject<IpPpk>
    {
        #region Свойства и поля

        private string _remoteIp;
        private DelegateCommand _setDefaultRemotePortCommand;
        private DelegateCommand _refreshPPKsCommand;
        private ObservableCollection<AreaVM> _currentAreas;

        /// <summary>
        /// Per instance, so the serial list is built on first use from this instance's panel;
        /// refreshPPKs rebuilds it.
        /// </summary>
        private ObservableCollection<ushort> _ppkSerials;
        private DelegateCommand _refreshAreasCommand;
        private PPKVM _selectedPPK;

        /// <summary>
        /// Resolved lazily from CFG.Serial and cached; because ?? re-runs on null, a failed lookup
        /// is retried on every access until a panel is found.
        /// </summary>
        private PPKVM selectedPPK => _selectedPPK ?? (_selectedPPK = TreeHelper.GetPPKBySerialNumber(CFG.Serial));

        public ushort SelectedPPKSerial
        {
            get => CFG.Serial;
            // Order matters: the cache is refreshed first so RemoteIP reads the new panel, the old
            // areas are cleared and every remote ID is zeroed, and only then are the areas
            // reloaded for the new serial.
            set
            {
                CFG.Serial = value;
                _selectedPPK = TreeHelper.GetPPKBySerialNumber(CFG.Serial);
                RemoteIP = selectedPPK is null ? "0.0.0.0" : selectedPPK.Ethernet.CFG.Ip.ToString();
                resetAreas();
                resetRemoteIds();
                initAreas();

                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Built once per instance from the panels under PPKId; later changes in the tree show up
        /// only after refreshPPKs replaces it.
        /// </summary>
        public ObservableCollection<ushort> PPKSerials => _ppkSerials ??
                                                          (
                                                              _ppkSerials =
                                                                  new ObservableCollection<ushort>(
                                                                      TreeHelper.GetPPKs(PPKId)
                                                                          .Select(p => (ushort) p.SerialNumber)));

        public DelegateCommand RefreshPPKsCommand => _refreshPPKsCommand ?? (_refreshPPKsCommand = new DelegateCommand(refreshPPKs));
        public DelegateCommand RefreshAreasCommand => _refreshAreasCommand ?? (_refreshAreasCommand = new DelegateCommand(refreshAreas));

        public override FileID FileID => (FileID) CFG.FileID;

        public ObservableCollection<ValreVia.Helpers.RemoteAreaView> Ndids
        {
            get;
            private set;
        }

        public string RemoteIP
        {
            get => _remoteIp;
            // The text is always kept for display, but CFG.RemoteIp changes only when it parses;
            // typing "abc" leaves CFG holding the last valid address.
            set
            {
                _remoteIp = value;
                if (IPAddress.TryParse(value, out IPAddress ip))
                {
                    CFG.RemoteIp = ip;
                }

                RaisePropertyChanged();
            }
        }

        public DelegateCommand SetDefaultRemotePortCommand => _setDefaultRemotePortCommand ?? (_setDefaultRemotePortCommand = new DelegateCommand(setDefaultRemotePort));

        public ushort RemotePort
        {
            get => CFG.RemotePort;
            set
            {
                CFG.RemotePort = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<AreaVM> CurrentAreas
        {
            // Lazily filled on first read; stays null if initAreas finds no matching serial or
            // panel.
            get
            {
                if (_currentAreas is null)
                    initAreas();
                return _currentAreas;
            }
            private set => SetProperty(ref _currentAreas, value);
        }

        /// <summary>
        /// For example, serial 12 gives the hardware type string followed by " 12".
        /// </summary>
        public override string Name => $"{CFG.HwType.GetString()} {CFG.Serial}";

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public IpDeviceVM(ushort serial, Guid ppkid) : this(new IpPpk(serial), ppkid) { }

        /// <summary>
        /// initRemoteIds must run first so Ndids exists before anything calls resetRemoteIds;
        /// _remoteIp is set on the field so the constructor does not write CFG.RemoteIp back.
        /// </summary>
        public IpDeviceVM(IpPpk cfg, Guid ppkid) : base(cfg, ppkid)
        {
            initRemoteIds();

            _remoteIp = CFG.RemoteIp.ToString();
            Img = "ethernet.png";
            ContextMenu = (ContextMenu) Application.Current.Resources["IpDeviceMenu"];
            UpdateNameInDictionary();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void UpdateNameInDictionary()
        {
            // The key puts FileID in the top 16 bits and ORs the panel's complex ID into the lower
            // bits; FileID 3 gives 0x0003000000000000 | complexID.
            AllDevicesNames[(ulong) CFG.FileID << 48 | TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }

        private void initAreas()
        {
            // A serial missing from the serial list leaves the current areas untouched.
            if (!PPKSerials.Contains(CFG.Serial))
                return;

            // An unresolved panel also leaves the current areas as they were.
            if (!(selectedPPK is null))
                CurrentAreas = new ObservableCollection<AreaVM>(selectedPPK.Areas.Children);
        }

        private void resetAreas()
        {
            // Clears the existing collection in place, so bound views see the removal even if
            // initAreas then keeps this instance.
            CurrentAreas?.Clear();
        }

        private void setDefaultRemotePort()
        {
            // Goes through RemotePort so CFG is updated and change notification fires.
            RemotePort = 2001;
        }

        private void refreshPPKs()
        {
            // Replaces the cached list and notifies; CurrentAreas is not reloaded here, only by
            // refreshAreas or a serial change.
            _ppkSerials = new ObservableCollection<ushort>(TreeHelper.GetPPKs(PPKId).Select(p => (ushort)p.SerialNumber));
            RaisePropertyChanged(nameof(PPKSerials));
        }

        private void refreshAreas()
        {
            initAreas();
        }

        private void resetRemoteIds()
        {
            // Skips the loop when every ID is already 0 (including an empty list), so IsManual is
            // not forced on untouched entries.
            if (Ndids.All(n => n.ID == 0))
                return;

            foreach (var nDid in Ndids)
            {
                nDid.ID = 0;
                nDid.IsManual = true;
            }
        }

        public override void ApplyChanges()
        {
            // Index-aligned copy: initRemoteIds builds exactly one entry per CFG.Ndids element,
            // and only ID is written back, not IsManual.
            for (int i = 0; i < CFG.Ndids.Length; i++)
            {
                CFG.Ndids[i].ID = Ndids[i].ID;
            }
        }

        protected override async Task<RubiconServer.ICmdResponce<IpPpk>> readConfiguration() => await RubiconConnection.Read.IPDevice(CFG.FileID);

        protected override void OnUpdate()
        {
            RaisePropertyChanged(nameof(RemotePort));
            // The field is set directly instead of through RemoteIP so the value just read is not
            // written back into CFG.
            _remoteIp = CFG.RemoteIp.ToString();
            RaisePropertyChanged(nameof(RemoteIP));

            resetAreas();
            initAreas();

            initRemoteIds();

            // Only notification is raised; the SelectedPPKSerial setter is not run, so the remote
            // IDs just loaded from CFG are not zeroed.
            RaisePropertyChanged(nameof(SelectedPPKSerial));
        }

        private void initRemoteIds()
        {
            if (Ndids is null)
            {
                // The first call creates the collection; later calls clear and refill the same
                // instance so existing bindings stay attached.
                Ndids = new ObservableCollection<ValreVia.Helpers.RemoteAreaView>(
                    from n in CFG.Ndids
                    select new ValreVia.Helpers.RemoteAreaView(n.ID, containArea));
            }
            else
            {
                Ndids.Clear();
                Ndids.AddRange(from n in CFG.Ndids
                               select new ValreVia.Helpers.RemoteAreaView(n.ID, containArea));
            }
        }

        private bool containArea(ushort arg)
        {
            // Returns true when no areas are loaded or none has this AreaID; with areas 1 and 2,
            // arg 3 gives true and arg 2 gives false.
            return CurrentAreas is null || !CurrentAreas.Any(a => a.CFG.AreaID.Equals(arg));
        }

        #endregion Методы
    }
}
