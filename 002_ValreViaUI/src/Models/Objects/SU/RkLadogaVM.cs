/*
 * View model for an RkLadoga device that manages a list of attached devices on addresses 1 to 31.
 * RkDevices mirrors the config's device list, and RkAddresses holds the addresses that list does
 * not use. Adding, removing and OnUpdate keep the two lists in step with the config. Devices are
 * added in batches at consecutive addresses from the popup's RkDeviceData and removed by
 * selection. Binding and erasing go through a dialog that reads the configuration again when it
 * reports success.
 */
using Prism.Commands;
using ValreVia.UI.Helpers;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RkLadoga;
using RubiconServer.Devices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ResourceLibrary.Properties;

namespace ValreVia.UI.Models.Objects.SU
{
    internal sealed class RkLadogaVM : NetDeviceVM
    {
        private DelegateCommand _eraseCommand;

        public ObservableCollection<RkDevice> RkDevices { get; private set; }

        /// <summary>
        /// The base reads and writes the config through this override; a value that is not an
        /// RkLadoga throws InvalidCastException.
        /// </summary>
        public override NetDevice CFG { get => _cfg; protected set => _cfg = (RkLadoga)value; }

        public SortedObservableCollection<byte> RkAddresses { get; set; }

        private RkDevice _selectedDevice;
        private bool _addingDevicePopupIsOpen;
        private DelegateCommand _showAddingDevicePopup;
        private DelegateCommand _addDeviceCommand;
        private DelegateCommand<IList> _removeDeviceCommand;
        private RkDeviceData _rkDeviceData;
        private DelegateCommand _bindCommand;
        private RkLadoga _cfg;

        public RkDevice SelectedDevice { get => _selectedDevice; set => SetProperty(ref _selectedDevice, value); }

        public bool AddingDevicePopupIsOpen { get => _addingDevicePopupIsOpen; set => SetProperty(ref _addingDevicePopupIsOpen, value); }

        /// <summary>
        /// Created on first access and then kept. It carries the popup's address, type, interval,
        /// retry and count values that addDevice uses.
        /// </summary>
        public RkDeviceData RkDeviceData => _rkDeviceData ?? (_rkDeviceData = new RkDeviceData());

        public DelegateCommand EraseCommand => _eraseCommand ?? (_eraseCommand = new DelegateCommand(erase));
        public DelegateCommand BindCommand => _bindCommand ?? (_bindCommand = new DelegateCommand(bind));

        public DelegateCommand AddDeviceCommand => _addDeviceCommand ?? (_addDeviceCommand = new DelegateCommand(addDevice));

        public DelegateCommand ShowAddingDevicePopup => _showAddingDevicePopup ?? (_showAddingDevicePopup = new DelegateCommand(showAddingDevicePopup));


        /// <summary>
        /// Receives the UI's selected items as an untyped IList.
        /// </summary>
        public DelegateCommand<IList> RemoveDeviceCommand => _removeDeviceCommand ?? (_removeDeviceCommand = new DelegateCommand<IList>(removeDevice));

        public RkLadogaVM(RkLadoga cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }       

        private void init()
        {
            // The config's devices are copied first because freeAddresses computes the free
            // addresses from this copy.
            RkDevices = new ObservableCollection<RkDevice>(_cfg.Devices);
            RkAddresses = new SortedObservableCollection<byte>(freeAddresses());

            UpdateNameInDictionary();
        }

        private void showAddingDevicePopup()
        {
            // With no free address left the popup does not open.
            if(RkAddresses.Count == 0)
            {
                return;
            }

            // Toggles the popup and preselects the first address in RkAddresses.
            AddingDevicePopupIsOpen = !AddingDevicePopupIsOpen;
            RkDeviceData.Address = RkAddresses.First();
        }

        /// <summary>
        /// Adds RkDeviceData.Count devices at consecutive addresses starting at
        /// RkDeviceData.Address and stops at the first address the config rejects with null.
        /// Example: Count 3 from address 5 adds 5, 6 and 7 and leaves Address at 8; if 6 is
        /// refused, only 5 is added and Address stays 6.
        /// </summary>
        private void addDevice()
        {
            // Turns false only when the very first add fails; in that case nothing changed, so no
            // notifications are raised.
            bool exited = true;
            for(int i = 0; i < RkDeviceData.Count; i++)
            {
                var device = _cfg.AddDevice(RkDeviceData.Address, RkDeviceData.Type, RkDeviceData.Interval, RkDeviceData.Retry);
                if (device is null)
                {
                    if (i == 0)
                    {
                        exited = false;
                    }

                    break;
                }

                // Each added address leaves the free list, and the next add tries the following
                // address.
                RkAddresses.Remove(device.Address);
                RkDeviceData.Address++;
                RkDevices.Add(device);
            }

            // When the counter has passed the last address, 31, it is not moved to a free address;
            // changes are still raised if at least one device was added.
            if (RkDeviceData.Address == 32)
            {
                if (exited)
                {
                    RaiseChanges();
                    RaisePropertyChanged(nameof(RkAddresses));
                }
                return;
            }

            if (!exited)
            {
                return;
            }

            // If the next consecutive address is already taken, the first free address is
            // preselected instead.
            if (!RkAddresses.Contains(RkDeviceData.Address) && RkAddresses.Count > 0)
            {
                RkDeviceData.Address = RkAddresses.First();
            }

            RaiseChanges();
            RaisePropertyChanged(nameof(RkAddresses));
        }

        private void removeDevice(IList selectedDevices)
        {
            // A null selection is ignored; otherwise every selected item must be an RkDevice, or
            // Cast throws.
            if (selectedDevices is null)
                return;

            var devices = selectedDevices.Cast<RkDevice>().ToList();
            
            // All selected addresses are deleted from the config in one call before the view lists
            // change; each freed address then goes back into RkAddresses.
            _cfg.DeleteDevice(devices.Select(d => d.Address).ToArray());

            foreach (var device in devices)
            {
                RkDevices.Remove(device);
                RkAddresses.Add(device.Address);
            }

            RaiseChanges();
        }

        private void bind()
        {
            // Nothing happens without a selected device. An already bound device gets an error
            // message instead.
            if (SelectedDevice is null)
                return;

            if (!SelectedDevice.Binded)
            {
                // An unbound device opens a read dialog. Only an OK result whose BindingState
                // parameter is true reads the configuration again.
                DialogWindowService.ShowRkBindingDialog(SelectedDevice, _cfg, RubiconConnection, ValreVia.Helpers.RkBindingCmdType.Read, res => 
                {
                    if (res.Result != Prism.Services.Dialogs.ButtonResult.OK)
                        return;

                    if (res.Parameters.GetValue<bool>("BindingState"))
                        ReadConfiguration();
                });
                return;
            }

            MessageBox.Show(Notifications.DeviceAlreadyBinded, Notifications.Error, MessageBoxButton.OK);

        }

        /// <summary>
        /// Asks for confirmation first; any answer other than Yes leaves everything unchanged. Any
        /// exception is shown in a message box and not passed on.
        /// </summary>
        private void erase()
        {
            try
            {
                if (MessageBox.Show("Внимание! Конфигурация устройств в приборе будет удалена. Продолжить?", "Title", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    return;

                DialogWindowService.ShowRkBindingDialog(SelectedDevice, _cfg, RubiconConnection, ValreVia.Helpers.RkBindingCmdType.Erase, res =>
                {
                    if (res.Result != Prism.Services.Dialogs.ButtonResult.OK)
                        return;

                    if (res.Parameters.GetValue<bool>("BindingState"))
                        ReadConfiguration();
                });

                // BindError is cleared once the dialog call returns.
                BindError = string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        public override void GetHelp()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Notifications.HelpLadoga) { UseShellExecute = true });
        }

       

        /// <summary>
        /// Plain auto-property; setting it raises no change notification.
        /// </summary>
        public string BindError { get; set; }

        /// <summary>
        /// The device list is refreshed and RkAddresses is rebuilt from the new config.
        /// </summary>
        protected override void OnUpdate()
        {
            RkDevices.Clear();

            RkDevices.AddRange(_cfg.Devices);

            // RkDevices is refilled before RkAddresses is rebuilt, because freeAddresses reads
            // RkDevices.
            RkAddresses.Clear();
            foreach (var address in freeAddresses())
                RkAddresses.Add(address);
        }

        /// <summary>
        /// Addresses 1 to 31 not taken by a device in RkDevices are offered as free.
        /// </summary>
        private IEnumerable<byte> freeAddresses() => Enumerable.Range(1, 31).Select(d => (byte)d).Except(RkDevices.Select(d => d.Address));
    }
}
