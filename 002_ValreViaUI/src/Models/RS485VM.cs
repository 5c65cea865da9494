/*
 * Builds the tree node for one panel's RS485 line. CFG is an RS485Settings whose Devices list
 * holds one NetDevice config per attached device, and each config has one NetDeviceVM child.
 * Devices arrive in two ways. Loading wraps configs that already exist in the matching view model.
 * The add command builds a new config and view of the chosen type, gives it a free file id and
 * saves it locally. Configs mirrors the device configs; writeNetDevices sends it to the panel as
 * NET_DEVICES, then sends the line settings as RS485_CONF.
 */
using Prism.Commands;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Configurations.RS485;
using RubiconServer.ConfigFiles;
using RubiconServer.Devices;
using RubiconServer.Enums;
using ResourceLibrary.Properties;
using ResourceLibrary.Utils;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.UI.Models
{
    sealed class RS485VM : RubiconObject<RS485Settings, NetDevice, NetDeviceVM>, IStatus
    {
        #region Fields
        private const string _defaultUri = "Rs485.png";
        private Visibility _speedInfoVisibility;

        #endregion

        #region Properties

        public override FileID FileID => FileID.RS485_CONF;

        /// <summary>
        /// Counts the children shown in the tree; OnUpdate, OnAddChild and OnRemoveChild raise its
        /// change so bound counts refresh.
        /// </summary>
        public int DeviceCount => InternalChildren.Count;

        public override bool CanDelete => false;

        /// <summary>
        /// An SPPK95 panel is offered the full speed list and shows the speed note; any other panel
        /// type gets only the first two entries and the note is collapsed. The getter sets
        /// SpeedInfoVisibility itself, so the note follows the current panel type each time a
        /// binding reads the list.
        /// </summary>
        public IEnumerable<ComboBoxItem<ushort>> Speeds
        {
            get
            {
                PPKType type = TreeHelper.GetPPKType(PPKId);
                SpeedInfoVisibility = type == PPKType.SPPK95 ? Visibility.Visible : Visibility.Collapsed;
                return TreeHelper.GetPPKType(PPKId) == PPKType.SPPK95 ? ItemSources.Speeds : ItemSources.Speeds.Take(2);
            }
        }

        public Visibility SpeedInfoVisibility { get => _speedInfoVisibility; set => SetProperty(ref _speedInfoVisibility, value); }


        #region Commands

        /// <summary>
        /// A new command instance is built on every read; its parameter must be a NetDevType value,
        /// see addDevice(object).
        /// </summary>
        public DelegateCommand<object> AddNetDevice => new DelegateCommand<object>(addDevice);

        public DelegateCommand WriteNetDevices => new DelegateCommand(writeNetDevices);

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// The base receives a fresh settings object for this panel; init then fills in defaults
        /// and builds children from the devices CFG holds.
        /// </summary>
        public RS485VM(Guid ppkid) : base(new RubiconObject<RS485Settings>(new RS485Settings(), ppkid), ppkid)
        {
            init();
        }
        #endregion

        #region Indexator

        /// <summary>
        /// Finds a device by serial number; gives null if no child has it, and the first match if
        /// several share it.
        /// </summary>
        internal NetDeviceVM this[ushort sn] => Children.FirstOrDefault(su => su.SerialNumber == sn);
        #endregion

        #region Events

        protected override void OnUpdate()
        {
            // Children are rebuilt from scratch out of CFG.Devices, so a view not backed by a
            // config in that list disappears; three configs there give three view models.
            ClearChildren();
            if (CFG.Devices == null || CFG.Devices.Count == 0)
                return;

            foreach (var device in CFG.Devices)
                addDevice(device);
            RaisePropertyChanged(nameof(DeviceCount));
        }

        protected override void OnInit() => OnUpdate();


        #endregion

        #region Public methods

        public override ICongigFile GetFile()
        {
            return new RS485SettingsFile(CFG);
        }

        public override void UpdateNameInDictionary()
        {
            // The key joins the RS485 object type bits with the panel's complex ID, so each
            // panel's RS485 node has its own entry; the stored name is the node name with a
            // settings prefix.
            AllDevicesNames[(ulong)ObjectType.RS485 | TreeHelper.GetPPKComplexID(PPKId)] = $"Настройки {Name}";
        }

        public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
        {
            // The statuses are copied into a list once, so every child gets the same list and the
            // source is enumerated only once.
            List<RequestedStatus> statuses = statusesCollection.ToList();
            foreach (NetDeviceVM child in Children)
            {
                child.ShowStatuses(statuses);
            }
        }

        public void ResetStatuses()
        {
            foreach (var child in Children)
            {
                child.ResetStatuses();
            }
        }

        #endregion

        #region Protected methods

        protected override void OnAddChild(NetDeviceVM child)
        {
            base.OnAddChild(child);
            // A new device has to be in both CFG.Devices, which is written as RS485_CONF, and
            // Configs, which is written as NET_DEVICES.
            CFG.Devices.Add(child.CFG);
            Configs.Add(child.CFG);
            RaisePropertyChanged(nameof(DeviceCount));
        }

        protected override void OnRemoveChild(NetDeviceVM child)
        {
            // Removal undoes both lists that OnAddChild keeps in step, and deletes the device's
            // locally saved config file by its FileID.
            CFG.Devices.Remove(child.CFG);
            Configs.Remove(child.CFG);
            ConfigManager.Delete(PPKId, child.CFG.FileID);
            RaisePropertyChanged(nameof(DeviceCount));
        }

        protected override Task<ICmdResponce<RS485Settings>> readConfiguration()
            => RubiconConnection.Read.RS485();

        protected override void OnReadConfiguration()
        {
            // Drops the locally stored NET_DEVICES file for this panel as part of reading the
            // settings from it.
            ConfigManager.Delete(PPKId, FileID.NET_DEVICES);
        }

        #endregion

        #region Private methods

        private void init()
        {
            // A null CFG is replaced with empty settings so the loop below has a Devices list.
            if (CFG == null)
                Update(new RS485Settings());
            Img = _defaultUri;
            Name = Notifications.RS485Devices;
            ContextMenu = Application.Current.Resources["RS485Menu"] as ContextMenu;
            foreach (NetDevice netDevCfg in CFG.Devices)
                addDevice(netDevCfg);
        }

        private void addDevice(object devType)
        {
            // The command parameter is unboxed as NetDevType, so a value of any other boxed type
            // throws; a NetDevType with no case here adds nothing.
            switch ((NetDevType) devType)
            {
                case NetDevType.SKSHS01: createSU<SKSHS01VM, SKSHS01>(); break;
                case NetDevType.SKSHS02: createSU<SKSHS02VM, SKSHS02>(); break;
                case NetDevType.SKSHS04: createSU<SKSHS04VM, SKSHS04>(); break;
                case NetDevType.SKIU01: createSU<SKIU01VM, SKIU01>(); break;
                case NetDevType.PPD01: createSU<PPD01VM, PPD>(); break;
                case NetDevType.SKIU02: createSU<SKIU02VM, SKIU02>(); break;
                case NetDevType.PUO3R: createSU<PU03rVM, PUO03r>(); break;
                case NetDevType.PUO3: createSU<PUO03VM, PU03>(); break;
                case NetDevType.BIS_01: createSU<BIS01VM, BIS01>(); break;
                case NetDevType.BIS: createSU<BISRVM, BISR>(); break;
                case NetDevType.KA2: createSU<KA2VM, KA2>(); break;
                case NetDevType.KD2: createSU<NetKD2VM, KD2>(); break;
                case NetDevType.TI: createSU<TIVM, TI>(); break;
                case NetDevType.RK: createSU<RkLadogaVM, RkLadoga>(); break;
                case NetDevType.IBP12: createSU<IBPVM, IBP>(); break;
                case NetDevType.SKIU06: createSU<SKIU06VM, SKIU06>(); break;
                case NetDevType.SKSHS16: createSU<SKSHS16VM, SKSHS16>(); break;
                case NetDevType.SKUP: createSU<RvoSKUP, SKUP>(); break;
                case NetDevType.PPO01: createSU<PPOVM, PPO>();break;
            }
        }

        private void createSU<TView, TCfg>() where TView : NetDeviceVM
                                                             where TCfg : NetDevice
        {
            // The free id comes from the low 12 bits of the existing children's file ids; adding
            // FileID.ID_DEVICE_DRIVER to it gives the new config's file id.
            ushort id = getEmptyId();
            // Each config type needs a parameterless constructor, and each view type a constructor
            // taking the config and the panel Guid, because both are built through Activator.
            TCfg cfg = (TCfg)Activator.CreateInstance(typeof(TCfg));
            cfg.FileID = (ushort)(id + FileID.ID_DEVICE_DRIVER);
            TView view = (TView)Activator.CreateInstance(typeof(TView), cfg, PPKId);
            AddChild(view);
            // The new config is saved locally right after being attached, under the file id just
            // assigned.
            ConfigManager.Save(PPKId, view.CFG);     
        }

        private ushort getEmptyId()
        {
            // Masking with 0x0FFF keeps only the low 12 bits; a file id of 0x1203 contributes
            // 0x203 to the ids passed to FindEmptyId.
            return Children.Select(ch => (ushort) (ch.CFG.FileID & 0x0FFF)).FindEmptyId();
        }

        /// <summary>
        /// The order matters: local changes are saved, the old SU_SETTINGS on the panel is removed,
        /// and then the device list and the line settings are written. Only when the panel took
        /// both are the unwritten children marked as written.
        /// </summary>
        private async void writeNetDevices()
        {
            App.ChangedObjects.SaveChanges(PPKId);
            await RubiconConnection.RemoveConfiguration(FileID.NET_DEVICES);
            // The NET_DEVICES write goes out only after the old file on the panel has been
            // removed.
            var written = (await RubiconConnection.WriteConfiguration(FileID.NET_DEVICES, Configs)).IsSuccessful;
            // The &= still runs the RS485_CONF write when the NET_DEVICES write failed, and leaves
            // written true only if both succeeded.
            written &= (await RubiconConnection.WriteConfiguration(FileID.RS485_CONF, CFG)).IsSuccessful;
            if (!written)
                return;
            // Only children still flagged as not written change state; the rest keep theirs.
            foreach (NetDeviceVM child in Children.Where(c => c.StateContext.NotWrited))
                child.StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }

        private void addDevice(NetDevice device)
        {
            NetDeviceVM su;
            // Each config type maps to one view model class; a config of any type not listed gives
            // null and is skipped.
            if (device is KD2 kd)
                su = new NetKD2VM(kd, PPKId);

            else if (device is KA2 ka)
                su = new KA2VM(ka, PPKId);

            else if (device is BIS01 bis)
                su = new BIS01VM(bis, PPKId);

            else if (device is BISR bisr)
                su = new BISRVM(bisr, PPKId);

            else if (device is PPO ppo)
                su = new PPOVM(ppo, PPKId);

            else if (device is PU03 pu)
                su = new PUO03VM(pu, PPKId);

            else if (device is PUO03r pur)
                su = new PU03rVM(pur, PPKId);

            else if (device is SKSHS01 shs)
                su = new SKSHS01VM(shs, PPKId);

            else if (device is SKSHS02 shs2)
                su = new SKSHS02VM(shs2, PPKId);

            else if (device is SKSHS04 shs4)
                su = new SKSHS04VM(shs4, PPKId);

            else if (device is SKSHS16 shs16)
                su = new SKSHS16VM(shs16, PPKId);

            else if (device is PPD ppd)
                su = new PPD01VM(ppd, PPKId);

            else if (device is SKIU01 skiu)
                su = new SKIU01VM(skiu, PPKId);

            else if (device is SKIU02 skiu2)
                su = new SKIU02VM(skiu2, PPKId);

            else if (device is SKIU06 skiu6)
                su = new SKIU06VM(skiu6, PPKId);

            else if (device is TI ti)
                su = new TIVM(ti, PPKId);
    
            else if (device is IBP ibp)
                su = new IBPVM(ibp, PPKId);

            else if (device is SKUP skup)
                su = new RvoSKUP(skup, PPKId);

            else if (device is RkLadoga ladoga)
                su = new RkLadogaVM(ladoga, PPKId);

            else
                su = null;

            if (su == null) return;
            // The view goes straight into InternalChildren rather than through AddChild, so
            // OnAddChild does not append a config already in CFG.Devices to that list again;
            // Configs gets it here instead.
            InternalChildren.Add(su);
            Configs.Add(su.CFG);
            // The handle returned by the subscription is kept on the child as UnSubscriber.
            su.UnSubscriber = TreeHelper.SubscribeToPPK(PPKId, su);
        }

        public async Task RemoveNetDevCfg(ushort id)
        {
            // Sends the removal of the device with this id to the panel together with the current
            // line settings.
            await RubiconConnection.RemoveNetDevice(id, CFG);
        }


        #endregion
    }
}
