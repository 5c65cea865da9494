/*
 * Base view model for network devices on a panel, holding a NetDevice config for the tree view. At
 * construction it sets the device menu, the default image and a status tracker. It keeps the
 * shared name dictionary current under two keys. User and access-level combo-box sources are
 * rebuilt from the panel on each read. ShowStatuses applies status results and ResetStatuses
 * clears them; both also hand off to the address wires when the instance is a KA2VM. The version
 * is fetched from the server by command, cached under the device ID and restored by InitVersion.
 */
using Prism.Commands;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Statuses;
using ValreVia.UI.Statuses;
using RubiconServer;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Structs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ValreVia.UI.Models.Objects.SU
{
    internal abstract class NetDeviceVM : RubiconObject<NetDevice>, IStatus
    {
        /// <summary>
        /// Shared entry with value 0; it stays first in Users, and the access-level lists of
        /// subclasses put it in front too.
        /// </summary>
        protected static readonly ComboBoxItem<ushort> _empty = new ComboBoxItem<ushort>(0, "Не применять");
        /// <summary>
        /// Static, so one list is shared by every device view model; Users cuts it back to its
        /// first item on each read.
        /// </summary>
        protected static List<ComboBoxItem<ushort>> users = new List<ComboBoxItem<ushort>> { _empty };
        private DelegateCommand _getVersionCommand;

        private static readonly string _defaultUri = "Rs485Device.png";
        private SUVersionView _versionView;

        public override FileID FileID => (FileID)CFG.FileID;

        public DelegateCommand GetVersionCommand => _getVersionCommand ?? (_getVersionCommand = new DelegateCommand(getVersion));

        internal StatusTrackerBase<NetDeviceVM> StatusTrackerBase { get; private set; }

        public IEnumerable<ComboBoxItem<ushort>> Users
        {
            get
            {
                // Example: a panel with users 3 and 7 gives [entry 0, user 3, user 7]; a second
                // read gives the same three items and does not append again, because the list is
                // first cut back to its first item.
                var panelUsers = TreeHelper.GetUserConfigs(PPKId)
                                                       .Select(u => new ComboBoxItem<ushort>(u.Number, u.Name));
                users = users.Take(1).ToList();
                users.AddRange(panelUsers);
                return users;
            }
        }

        public virtual IEnumerable<ComboBoxItem<ushort>> AccessLevels
        {
            get
            {
                return TreeHelper.GetPPK(PPKId).AccessLevels.Configs.Select(al => new ComboBoxItem<ushort>(al.FileID, al.Name) { IsDeny = al.IsDeny });
            }
        }

        public SUVersionView VersionView { get => _versionView; set => SetProperty(ref _versionView, value); }

        public string FriendlyName { get => (string)AdditionalParamsManager.GetParam(CFG.FileID, nameof(FriendlyName)); set => AdditionalParamsManager.SaveParam(CFG.FileID, value, nameof(FriendlyName)); }
        public string Description { get => (string)AdditionalParamsManager.GetParam(CFG.FileID, nameof(Description)); set => AdditionalParamsManager.SaveParam(CFG.FileID, value, nameof(Description)); }

        public override string Name => CFG.Name;

        public ushort SerialNumber
        {
            get => CFG?.SerialNumber ?? 0;
            set
            {
                if (CFG is null)
                    return;

                // The query is deferred but runs in the foreach before CFG.SerialNumber changes,
                // so it matches area children whose device ID still carries the old serial number.
                var tcos = TreeHelper.GetAreas(PPKId).SelectMany(a => a.Children).Where(t => t.CFG.DeviceID.SerialNumber.Equals(SerialNumber));

                foreach (var tco in tcos)
                {
                    // Each match is pointed at a HID built from this device's type and the new
                    // serial number, then redrawn.
                    tco.CFG.DeviceID = new RubiconServer.Configurations.HID(CFG.Type, value);
                    tco.RefreshView();
                }
                CFG.SerialNumber = value;
                // Name, the dictionary entries and SerialNumber are announced again after the
                // change so that bindings pick up the new value.
                RaisePropertyChanged(nameof(Name));
                UpdateNameInDictionary();
                RaisePropertyChanged(nameof(SerialNumber));
            }
        }

        protected NetDeviceVM(NetDevice cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init<NetDevice>();
        }

        /// <summary>
        /// Creates a blank config of type T if none was passed, then sets the menu, image, status
        /// tracker and dictionary entry. The constructor calls it with T set to NetDevice.
        /// </summary>
        private void init<T>() where T: NetDevice, new()
        {
            if (CFG is null)
                CFG = new T();


            // Reads the DeviceMenu entry from the application resources, so Application.Current
            // must exist when a device view model is built.
            ContextMenu = (System.Windows.Controls.ContextMenu)Application.Current.Resources["DeviceMenu"];
            Img = _defaultUri;

            StatusTrackerBase = new NetDeviceStatusTrackerBase<NetDevice>(this);

            UpdateNameInDictionary();

            RaisePropertyChanged(nameof(SerialNumber));
        }

        /// <summary>
        /// The base returns null for every property name; KA2VM overrides this.
        /// </summary>
        protected override object GetValueFromCFG(string propName)
        {
            return null;
        }

        protected override void OnUpdate()
        {
            UpdateNameInDictionary();
            RaisePropertyChanged(nameof(SerialNumber));
        }

        public override ICongigFile GetFile() => CFG.GetFile();

        public sealed override void UpdateNameInDictionary()
        {
            // Two keys point at the same name: the device's HID complex ID, and the FileID shifted
            // into the top 16 bits and OR-ed with the panel's complex ID. Example: FileID 5 sets
            // bits 48 to 50 to 101, with the panel ID in the lower bits.
            AllDevicesNames[CFG.HID.ComplexID] = Name;
            AllDevicesNames[(ulong)CFG.FileID << 48 | TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }

        public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
        {
            // The input is materialized once so it can be filtered here and then passed on to the
            // address wires.
            var statusesCollectionList = statusesCollection.ToList();

            // A status applies only when its area and object IDs are both zero and its object
            // serial equals this device's complex ID; if several match, the last one wins.
            foreach (var s in statusesCollectionList.Where(s => s.AreaSNID.ID.Equals(0) && s.ObjSNID.ID.Equals(0) && CFG.HID.ComplexID.Equals(s.ObjSNID.SerialNumber)))
            {
                StatusTrackerBase.ErrorCode = s.ErrorCode;
                StatusTrackerBase.Status = s.Status;
            }

            if(this is KA2VM)
            {
                (this as KA2VM).AddressWires.ShowStatuses(statusesCollectionList);
            }

            // ImgUri is announced even when no status matched.
            RaisePropertyChanged(nameof(ImgUri));
        }

        public void ResetStatuses()
        {
            StatusInfo = string.Empty;
            Hint = string.Empty;
            Img = _defaultUri;

            if (this is KA2VM)
            {
                (this as KA2VM).AddressWires.ResetStatuses();
            }
        }

        private void getVersion()
        {
            // The work runs on a thread-pool task and the command returns at once. A failed
            // response or a null result leaves VersionView unchanged.
            Task.Run(async () => {
                var responce = await RubiconConnection.GetSUVersion(CFG.FileID);
                if (!responce.IsSuccessful || responce.Result is null)
                    return;

                var ver = responce.Result.Value;
                    
                VersionView = new SUVersionView(ver);
                // The version is cached under the HID complex ID, which is where InitVersion looks
                // for it.
                AdditionalParamsManager.SaveParam(CFG.HID.ComplexID, ver, "SUVersion");
            });
        }

        protected void InitVersion()
        {
            // Restores VersionView only when a version was cached earlier; otherwise it is left as
            // it is.
            if (AdditionalParamsManager.Contains(CFG.HID.ComplexID, "SUVersion"))
            {
                VersionView = new SUVersionView((SUVersion)AdditionalParamsManager.GetParam(CFG.HID.ComplexID, "SUVersion"));
            }
        }

        protected override Task<ICmdResponce<NetDevice>> readConfiguration() => RubiconConnection.Read.OneNetDevice((FileID)CFG.FileID);
    }
}
