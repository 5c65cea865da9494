/*
 * Shows a checkable list of either areas or scripts and returns the IDs of the checked entries.
 * OnDialogOpened turns the "Areas" or "Scripts" parameter into ID/name items in TCOs and, for
 * scripts, sets TCOType. accept reads TCOType to decide under which of the two keys the checked
 * IDs go back, so the result key always matches the input key.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ValreVia.ViewModels
{
    public class AddTCODialogViewModel : BindableBase, IDialogAware
    {
        
        private IEnumerable<ComboBoxItem<ushort>> _ppks;
        /// <summary>
        /// Backs TCOs and holds either areas or scripts, depending on the parameter given on
        /// opening.
        /// </summary>
        private ObservableCollection<ComboBoxItem<ushort>> _areas;

        private DelegateCommand _acceptCommand;
        private DelegateCommand _closeCommand;
        private TCOType _tcoType;

        public string Title => "Рубикон Конфигуратор";

        public event Action<IDialogResult> RequestClose;

        public IEnumerable<ComboBoxItem<ushort>> PPKs { get => _ppks; set => SetProperty(ref _ppks, value); }
        
        public TCOType TCOType { get => _tcoType; set => SetProperty(ref _tcoType, value); }

        public ObservableCollection<ComboBoxItem<ushort>> TCOs
        {
            get => _areas;
            set => SetProperty(ref _areas, value);
        }

        public DelegateCommand AcceptCommand => _acceptCommand ?? (_acceptCommand = new DelegateCommand(accept));
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(close));

        public AddTCODialogViewModel()
        {
            // Here PPKs only ever holds this single entry with value 0.
            PPKs = new List<ComboBoxItem<ushort>> { new ComboBoxItem<ushort>(0, "Текущий выбор") };
        }

        private void accept()
        {
            // Where and Select are deferred, so the IsChecked flags are read when the receiver
            // enumerates the result, not at this point.
            var checkedID = TCOs.Where(a => a.IsChecked).Select(e => e.Value);

            // "Scripts" when the list came from scripts, otherwise "Areas".
            var parameters = new DialogParameters { { TCOType == TCOType.TCO_SCRIPT ? "Scripts" : "Areas", checkedID } };
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        private void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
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
            // When both keys are present, "Areas" is used and TCOType keeps its default value.
            if (parameters.ContainsKey("Areas"))
            {
                var areas = parameters.GetValue<IEnumerable<Area>>("Areas")
                    .Select(a => new ComboBoxItem<ushort>(a.AreaID, a.Name));

                TCOs = new ObservableCollection<ComboBoxItem<ushort>>(areas);

            }
            else if (parameters.ContainsKey("Scripts"))
            {
                TCOType = TCOType.TCO_SCRIPT;

                var scripts = parameters.GetValue<IEnumerable<Script>>("Scripts")
                    .Select(s => new ComboBoxItem<ushort>(s.FileID, s.Name));

                TCOs = new ObservableCollection<ComboBoxItem<ushort>>(scripts);
            }
        }
    }
}
