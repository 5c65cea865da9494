/*
 * Edits one script instruction for a device chosen by its Guid. OnDialogOpened looks the device up
 * through TreeHelper, builds the area, script and network device lists, and wraps them in an
 * InstructionView, optionally loading an existing Instruction passed in. The TCO commands fill or
 * clear the instruction's Ndid through a separate TCO selection dialog. Accept validates the
 * InstructionView before returning the instruction together with the device list.
 */
using FluentValidation.Results;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Helpers.Extensions;
using ValreVia.Views.ScriptInstructions;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Scripts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ValreVia.ViewModels
{
    public class CreateInstructionViewModel : BindableBase, IDialogAware
    {
        private List<ComboBoxItem<ushort>> _areas;
        private DelegateCommand _acceptCommand;
        private DelegateCommand _selectTCOCommand;
        private DelegateCommand _removeTCOCommand;
        private List<ComboBoxItem<ushort>> _scripts;
        private InstructionView _instruction;
        private DelegateCommand _cancelCommand;
        /// <summary>
        /// Guid of the device being edited, reused when the TCO selection dialog is opened.
        /// </summary>
        private Guid _ppk;

        public InstructionView Instruction
        {
            get => _instruction;
            set => SetProperty(ref _instruction, value);
        }

        #region Свойства

        public string Title => "Настройка инструкции";

        /// <summary>
        /// Holds a deferred LINQ query, so each enumeration (in getNdid, or by whoever reads the
        /// Devices result parameter) runs the Select over the collection GetDevices returned again.
        /// </summary>
        public IEnumerable<NetDevice> NetDevices { get; set; }

        public List<ComboBoxItem<ushort>> Areas
        {
            get => _areas;
            set
            {
                // The setter inserts a fixed first entry with ID 16384 into the list it receives,
                // in place, so a list assigned twice gains the entry twice.
                value.Insert(0, new ComboBoxItem<ushort>(16384, "Своя область"));
                SetProperty(ref _areas, value);
            }
        }

        public List<ComboBoxItem<ushort>> Scripts
        {
            get => _scripts;
            set
            {
                // Likewise prepends an entry with ID 0 ahead of the device's scripts.
                value.Insert(0, new ComboBoxItem<ushort>(0, "Нет"));
                SetProperty(ref _scripts, value);
            }
        }

        public DelegateCommand SelectTCOCommand => _selectTCOCommand ?? (_selectTCOCommand = new DelegateCommand(selectTCO));

        public DelegateCommand AcceptCommand => _acceptCommand ?? (_acceptCommand = new DelegateCommand(accept));

        public DelegateCommand RemoveTCOCommand => _removeTCOCommand ?? (_removeTCOCommand = new DelegateCommand(removeTCO));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(cancel));

        #endregion

        public event Action<IDialogResult> RequestClose;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            _ppk = parameters.GetValue<Guid>("PPKGuid");
            var ppk = TreeHelper.GetPPK(_ppk);
            NetDevices = ppk.GetDevices().Select(d => d.CFG);
            // Areas and Scripts are assigned before InstructionView is built, so it receives the
            // lists with the prepended entries already in them.
            Areas = ppk.Areas.Children.Select(a => new ComboBoxItem<ushort>(a.CFG.AreaID, a.Name)).ToList();
            Scripts = ppk.Scripts.Children.Select(s => new ComboBoxItem<ushort>(s.CFG.FileID, s.Name)).ToList();
            Instruction = new InstructionView(Areas, Scripts, NetDevices);

            // Without an Instruction parameter the dialog edits the fresh instruction as
            // InstructionView set it up.
            if (!parameters.ContainsKey("Instruction"))
                return;
            var instruction = parameters.GetValue<Instruction>("Instruction");
            Instruction.Init(instruction);
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        private void selectTCO()
        {
            TreeHelper.AddTCO(_ppk, onTCOWindowClosed, TCOSelectMode.Script);
        }

        private void onTCOWindowClosed(IDialogResult res)
        {
            // Any result other than OK, including Cancel, leaves the current TCO binding
            // untouched.
            if (res.Result != ButtonResult.OK)
                return;

            var tco = res.Parameters.GetValue<TCO>("TCO");
            Instruction.InstructionInstance.Ndid.ID = tco.ID;
            // ND stores the FileID of the network device whose ComplexID matches the TCO's device,
            // not the ComplexID itself.
            Instruction.InstructionInstance.Ndid.ND = getNdid(tco.DeviceID.ComplexID);
            Instruction.TCOName = $"{tco.Name}/{tco.DeviceName}";
        }

        private ushort getNdid(uint complexID)
        {
            // First throws InvalidOperationException when no device has that ComplexID.
            return NetDevices.First(d => d.HID.ComplexID == complexID).FileID;
        }

        private void removeTCO()
        {
            Instruction.InstructionInstance.Ndid.ID = 0;
            Instruction.InstructionInstance.Ndid.ND = 0;
            Instruction.TCOName = string.Empty;
        }

        private void accept()
        {
            ValidationResult validationResult = Instruction.Validate();
            // Only the first validation error is shown, and the dialog stays open until the
            // instruction validates.
            if (!validationResult.IsValid)
            {
                MessageBox.Show(validationResult.Errors[0].ErrorMessage);
                return;
            }

            DialogParameters parameters = new DialogParameters();
            parameters.Add("Instruction", Instruction.InstructionInstance);
            parameters.Add("Devices", NetDevices);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        private void cancel()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel, null));
        }
    }
}
