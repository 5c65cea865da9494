/*
 * Shows a device's Ethernet settings as a tree node whose children are IP-device view models; the
 * settings cover address, mask, gateway, server, web and client ports. Children come from a read
 * of the device, from IpPpk entries passed to UpdateIpDevices, or from the add commands.
 * OnAddChild and OnRemoveChild mirror every child's config into Configs. The IP-device list is
 * written as one IP_DEVICES configuration built from Configs, separately from the Ethernet
 * settings themselves. Writing the Ethernet settings ends with a disconnect, an update of the
 * PPK's connection settings and a reconnect.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Controls;
using Prism.Commands;
using ValreVia.UI.Models.Objects.Children;
using ResourceLibrary;
using ResourceLibrary.Utils;
using RubiconServer;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Enums;
using RubiconServer.Configurations.Ethernet;
using System.Collections.Generic;
using ValreVia.UI.Helpers;
using AreasVisualGraph;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.Devices;

namespace ValreVia.UI.Models
{
    sealed class EthernetVM : RubiconObject<IPDeviceSettings, IpPpk, IpDeviceVM>
    {
        #region private DelegateCommand<string> _setDefaultProperties
        private DelegateCommand<string> _setDefaultProperties;
        #endregion private DelegateCommand<string> _setDefaultProperties
        #region private DelegateCommand _readIpDevicesCommand
        private DelegateCommand _readIpDevicesCommand;
        #endregion private DelegateCommand _readIpDevicesCommand
        #region private DelegateCommand _addIpDeviceCommand
        private DelegateCommand _addIpDeviceCommand;
        #endregion private DelegateCommand _addIpDeviceCommand
        #region private DelegateCommand _writeIpDevicesCommand
        private DelegateCommand _writeIpDevicesCommand;
        #endregion private DelegateCommand _writeIpDevicesCommand

        public override FileID FileID => FileID.IP_CONF;
        public override bool CanDelete => false;

        #region public DelegateCommand WriteIpDevicesCommand
        public DelegateCommand WriteIpDevicesCommand
        {
            get
            {
                // All four commands are created lazily on first access and cached in their backing
                // fields.
                return _writeIpDevicesCommand ?? (_writeIpDevicesCommand = new DelegateCommand(writeIpDevices));
            }
        }
        #endregion public DelegateCommand WriteIpDevicesCommand
        #region public DelegateCommand ReadIpDevicesCommand
        public DelegateCommand ReadIpDevicesCommand
        {
            get
            {
                return _readIpDevicesCommand ?? (_readIpDevicesCommand = new DelegateCommand(readIpDevices));
            }
        }
        #endregion public DelegateCommand ReadIpDevicesCommand
        #region public DelegateCommand AddIpDeviceCommand
        public DelegateCommand AddIpDeviceCommand
        {
            get
            {
                return _addIpDeviceCommand ?? (_addIpDeviceCommand = new DelegateCommand(addIpDevice));
            }
        }
        #endregion public DelegateCommand AddIpDeviceCommand
        #region public DelegateCommand<string> SetDefaultPropertiesCommand
        public DelegateCommand<string> SetDefaultPropertiesCommand
        {
            get
            {
                return _setDefaultProperties ?? (_setDefaultProperties = new DelegateCommand<string>(setDefaultProperties));
            }
        }
        #endregion public DelegateCommand<string> SetDefaultPropertiesCommand
        #region public bool CanRemoveSelectedChild
        /// <summary>
        /// Always true, so this node never blocks removing the selected child.
        /// </summary>
        public bool CanRemoveSelectedChild { get => true; }
        #endregion public bool CanRemoveSelectedChild

        #region constructor
        public EthernetVM(Guid ppkid) : base(new RubiconObject<IPDeviceSettings>(new IPDeviceSettings(), ppkid), ppkid) 
        { 
            init(); 
        }

        public override void ApplyChanges()
        {
            // Forwards ApplyChanges to every child; this node changes no state of its own here.
            foreach (var child in Children)
            {
                child.ApplyChanges();
            }
        }

        public override ICongigFile GetFile()
        {
            return new IPDeviceSettingsFile(CFG);
        }
        #endregion

        #region public void UpdateIpDevices(IEnumerable<IpDeviceBase> ipDevices)
        public void UpdateIpDevices(IEnumerable<IpDeviceBase> ipDevices)
        {
            // Children are cleared before the null check, so passing null leaves the node with no
            // children.
            ClearChildren();
            if (ipDevices == null)
            {
                return;
            }
            // Only IpPpk entries become children; other IpDeviceBase kinds in the list are
            // skipped.
            foreach (var ip in ipDevices.OfType<IpPpk>())
            {
                AddChild(new IpDeviceVM(ip, PPKId));
            }
        }
        #endregion public void UpdateIpDevices(IEnumerable<IpDeviceBase> ipDevices)

        #region public override void UpdateNameInDictionary()
        public override void UpdateNameInDictionary()
        {
            RubiconVisualObjectBase.AllDevicesNames[0x1600UL << 48 | Helpers.TreeHelper.GetPPKComplexID(PPKId)] = $"Настройки {Name}";
        }
        #endregion public override void UpdateNameInDictionary()
        protected override void OnAddChild(IpDeviceVM child)
        {
            base.OnAddChild(child);
            Configs.Add(child.CFG);
        }
        #region protected override void OnRemoveChild(IpDeviceVM child)
        protected override void OnRemoveChild(IpDeviceVM child)
        {
            // Removes the child's config from the list that writeIpDevices sends, and deletes its
            // stored file by the child's FileID.
            Configs.Remove(child.CFG);
            ConfigManager.Delete(PPKId, ((IpDeviceBase)child.CFG).FileID);
        }
        #endregion protected override void OnRemoveChild(IpDeviceVM child)
        #region public override void CreateChild()
        public override void CreateChild()
        {
            // Unlike addIpDevice, this builds a device from a fixed IpPpk(1), leaves its FileID as
            // constructed and does not save it through ConfigManager.
            var child = new IpDeviceVM(new IpPpk(1), this.PPKId);
            AddChild(child);
        }
        #endregion public override void CreateChild()
        #region private void init()
        private void init()
        {
            if (CFG == null)
            {
                Update(new IPDeviceSettings());
            }
            Img = "ethernet.png";
            Name = ResourceLibrary.Properties.Notifications.Ethernet;
            ContextMenu = (System.Windows.Controls.ContextMenu)System.Windows.Application.Current.Resources["EthernetMenu"];
        }
        #endregion private void init()

        #region  private void setDefaultProperties(string param)
        private void setDefaultProperties(string param)
        {
            // Restores defaults for one settings group, chosen by the command parameter. An
            // unknown name changes nothing but still raises the CFG notification.
            switch (param)
            {
                case "Ethernet":
                    CFG.Ip = IPAddress.Parse("192.168.0.199");
                    CFG.Mask = IPAddress.Parse("255.255.255.0");
                    CFG.Gateway = IPAddress.Parse("0.0.0.0");
                    break;
                case "PCConnection":
                    CFG.Server.Timeout = 10_000;
                    CFG.Server.Port = 2000;
                    CFG.Server.Interval = 100;
                    break;
                case "Web":
                    CFG.WebSettings.Port = 80;
                    break;
                case "RemoteSever":
                    CFG.Client.Port = 14000;
                    break;
                default:
                    break;
            }
            // One CFG notification makes every binding into the configuration re-read, whichever
            // group was reset.
            RaisePropertyChanged("CFG");
        }
        #endregion  private void setDefaultProperties(string param)

        #region private async void readIpDevices()
        /// <summary>
        /// Считывает значения устройств определённого ПРИ
        /// </summary>
        private async void readIpDevices()
        {
            // The children are replaced with the devices read from the device. The stored
            // IP_DEVICES data is then deleted and replaced with that same list, and the node is
            // marked written, since local and device data now match.
            var rp = (await RubiconConnection.Read.IPDevices()).ToList();
            UpdateIpDevices(rp);
            ConfigManager.Delete(PPKId, FileID.IP_DEVICES);
            ConfigManager.Save(PPKId, rp);
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }
        #endregion private async void readIpDevices()

        #region private void addIpDevice()
        /// <summary>
        /// Добавляет другой ПРИ
        /// </summary>
        private void addIpDevice()
        {
            // Each child's id is the low 12 bits of its FileID, cast to byte so only the low 8
            // bits remain, and FindEmptyId picks a free one. New FileIDs are 0x7000 plus that id;
            // for example, id 3 gives FileID 0x7003, which masks back to 3.
            byte _id = Children.Select(ip => (byte)(((IpDeviceBase)ip.CFG).FileID & 0xFFF)).ToList().FindEmptyId<byte>();
            IpDeviceVM newChild = new IpDeviceVM((ushort)_id, this.PPKId);
            ((IpDeviceBase)newChild.CFG).FileID = (ushort)(_id + 0x7000);
            AddChild(newChild);
            ConfigManager.Save(PPKId, newChild.CFG);
        }
        #endregion private void addIpDevice()

        #region private async void writeIpDevices()
        /// <summary>
        /// Записывает конфигурацию всех устройств ПРИ
        /// </summary>
        private async void writeIpDevices()
        {
            // SaveChanges for this PPK's IpDeviceVM objects runs before Configs is sent, so the
            // write carries the latest edits.
            App.ChangedObjects.SaveChanges<IpDeviceVM>(PPKId);
            // On a failed write the method returns and every child keeps its current state. Only a
            // successful write marks each child SAVED_WRITED.
            if (!(await RubiconConnection.WriteConfiguration(FileID.IP_DEVICES, Configs)).IsSuccessful)
                return;
            foreach (var child in Children)
            {
                child.StateContext.ChangeState(ObjectState.SAVED_WRITED);
            }
        }
        #endregion private async void writeIpDevices()
        public override async System.Threading.Tasks.Task WriteConfiguration()
        {
            // After the base write, the connection is dropped and the PPK takes its connection
            // settings from this Ethernet configuration. Connect then runs with those new values;
            // this order matters because the settings change before the reconnect.
            await base.WriteConfiguration();
            ApplicationCommands.Disconnect.Execute(null);
            TreeHelper.GetPPK(PPKId).SetSettingsFromEthernet();
            ApplicationCommands.Connect.Execute(null);
        }

        #region protected override void readConfiguration()
        protected override System.Threading.Tasks.Task<ICmdResponce<IPDeviceSettings>> readConfiguration()
        {
            return RubiconConnection.Read.EthernetSettings();
        }
        #endregion protected override void readConfiguration()
    }
}
