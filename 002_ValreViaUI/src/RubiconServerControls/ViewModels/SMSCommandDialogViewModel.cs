/*
 * Edits one SMS command in a dialog. OnDialogOpened builds the area list with an extra leading
 * area, creates the per-area zone cache and loads the command's pattern, area, zone and event code
 * into the bound properties. accept calls validate, which checks the input and writes it into the
 * SMSCommand held by _smsCommandView; accept then refreshes the view's display names and returns
 * the view under "SMSCommand". OnDialogOpened must run first, because TCOs and accept both rely on
 * fields that only it sets.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.SMS;
using RubiconServer.Data;
using RubiconServer.Extensions;
using RubiconServerControls.Helpers;
using RubiconServerControls.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RubiconServerControls.ViewModels
{
    public class SMSCommandDialogViewModel : BindableBase, IDialogAware
    {
        private List<Area> _areas;
        private Area _selectedArea;
        /// <summary>
        /// Per-area zone lists filled lazily by TCOs; the dictionary is only created in
        /// OnDialogOpened, so TCOs cannot be read before the dialog opens.
        /// </summary>
        private Dictionary<Area, IEnumerable<ComboBoxItem<TCO>>> _tcosCache;
        private ComboBoxItem<TCO> _selectedTCO;
        private CMDCODE _selectedCommand;

        private DelegateCommand _acceptCommand;
        private DelegateCommand _cancelCommand;
        private string _keyWord;

        /// <summary>
        /// Shared first entry of every zone list; its null Value means "no zone", which validate
        /// writes as zone 0.
        /// </summary>
        private readonly ComboBoxItem<TCO> _empty = new ComboBoxItem<TCO>(null, "Нет");

        public event Action<IDialogResult> RequestClose;

        private SmsCommandView _smsCommandView { get; set; }

        /// <summary>
        /// The command inside the view; validate writes the edited values straight into this
        /// object.
        /// </summary>
        private SMSCommand _smsCommand => _smsCommandView.SmsCommand;

        public string Title => "Добавление команды";

        public IEnumerable<Area> Areas => _areas;

        public string KeyWord { get => _keyWord; set => SetProperty(ref _keyWord, value); }

        public DelegateCommand AcceptCommand => _acceptCommand ?? (_acceptCommand = new DelegateCommand(accept));
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(cancel));

        public Area SelectedArea
        {
            get => _selectedArea;
            set
            {
                // After the area changes, the zone resets to the empty entry (which through
                // SelectedTCO also sets SelectedCommand to 0), and the view is told to reread TCOs
                // for the new area.
                SetProperty(ref _selectedArea, value);
                SelectedTCO = _empty;
                RaisePropertyChanged(nameof(TCOs));
            }
        }

        public CMDCODE SelectedCommand { get => _selectedCommand; set => SetProperty(ref _selectedCommand, value); }

        public IEnumerable<ComboBoxItem<TCO>> TCOs
        {
            get
            {
                if (SelectedArea == null)
                    return null;

                // Each area's list is built once, so later reads return the same list and item
                // instances. Example: an area with two zones gives three items: "Нет", then "Name
                // / DeviceName" for each zone.
                if (_tcosCache.ContainsKey(SelectedArea))
                    return _tcosCache[SelectedArea];

                var tcos = new List<ComboBoxItem<TCO>> { _empty };
                tcos.AddRange(SelectedArea.TCOs.Select(t => new ComboBoxItem<TCO>(t, t.Name + " / " + t.DeviceName)));

                _tcosCache.Add(SelectedArea, tcos);
                return _tcosCache[SelectedArea];
            }
        }

        public ComboBoxItem<TCO> SelectedTCO
        {
            get => _selectedTCO;
            set
            {
                // Any zone change clears the command, so validate keeps the dialog open until a
                // command is chosen again.
                SelectedCommand = 0;
                SetProperty(ref _selectedTCO, value);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The order of the steps below matters: setting the area resets both zone and command,
            // and setting the zone resets the command, so the command is restored last.
            _areas = new List<Area> { new Area(16384) { Name = "Любая область" } };
            _areas.AddRange(parameters.GetValue<IEnumerable<Area>>("Areas"));

            // Without a "SMSCommand" parameter, a new empty view is edited.
            _smsCommandView = parameters.GetValue<SmsCommandView>("SMSCommand") ?? new SmsCommandView();
            _tcosCache = new Dictionary<Area, IEnumerable<ComboBoxItem<TCO>>>();

            KeyWord = _smsCommand.Pattern;
            SelectedArea = _areas.Find(a => a.AreaID.Equals(_smsCommand.Area.ID));
            // If the area is not found, TCOs is null here. If the zone is not found, SelectedTCO
            // becomes null. The "Нет" entry stands for zone 0.
            SelectedTCO = TCOs.FirstOrDefault(t => (t.Value?.ID ?? (ushort)0).Equals(_smsCommand.TC.ID));
            SelectedCommand = _smsCommand.EvCode;

            RaisePropertyChanged(nameof(Areas));
        }

        private void accept()
        {
            if (!validate())
                return;

            // validate has already written the command's values; only the view's display texts are
            // updated here.
            _smsCommandView.KeyWord = KeyWord;
            _smsCommandView.AreaName = SelectedArea.Name;
            _smsCommandView.TcoName = SelectedTCO.Name;
            _smsCommandView.CommandName = Extensions.GetString(SelectedCommand);

            var parameters = new DialogParameters { { "SMSCommand", _smsCommandView } };
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        /// <summary>
        /// Checks before writing: an empty keyword or a command of 0 shows a warning and returns
        /// false with nothing changed, so the dialog stays open.
        /// </summary>
        private bool validate()
        {
            if (string.IsNullOrEmpty(KeyWord))
            {
                MessageBox.Show(Resources.EnterSMSKeyWord, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (SelectedCommand == 0)
            {
                MessageBox.Show(Resources.SelectSMSCommand, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            _smsCommand.Pattern = KeyWord;
            _smsCommand.Area.ID = SelectedArea.AreaID;

            // The "Нет" entry holds null: a zone of 0 is written for it.
            if (SelectedTCO.Value == null)
            {
                _smsCommand.TC.ID = 0;
                _smsCommand.TC.ND = 0;
            }
            else
            {
                // ND is cleared only for the empty entry; with a real zone it keeps its previous
                // value.
                _smsCommand.TC.ID = SelectedTCO.Value.ID;
            }

            _smsCommand.EvCode = SelectedCommand;
            return true;
        }

        private void cancel()
        {
            // Cancel returns no parameters, and the command is untouched because only validate
            // writes to it.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
