/*
 * Asks for a device type and a serial number that is unique among those passed in. OnDialogOpened
 * stores the taken serial numbers and proposes one from FindEmptyId, which is also kept as the
 * fallback for a zero entry. The SerialNumber setter fills Error when the number is taken, and
 * Accept, observing Error, is enabled only while Error is empty. accept returns the chosen type
 * and number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;

namespace ValreVia.ViewModels
{
    public class SelectPPKTypeViewModel : BindableBase, IDialogAware
    {
        private DelegateCommand _accept;
        private DelegateCommand _closeCommand;
        private RubiconObjType _objectType;

        private uint _serialNumber, _emptyId;
        private IEnumerable<uint> _serialNumbers;
        private string _error;

        public event Action<IDialogResult> RequestClose;

        public string Title => "Выбор типа прибора";

        public string Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }

        public uint SerialNumber
        {
            get => _serialNumber;
            set
            {
                // Zero is replaced by the proposed number, but the duplicate check below tests the
                // value as entered.
                _serialNumber = value == 0 ? _emptyId : value;
                Error = _serialNumbers.Contains(value) ? "*Устройство с таким серийным номером уже существует." : string.Empty;
                // Raised every time, so the view shows the substituted number when 0 was typed.
                RaisePropertyChanged();
            }
        }

        public RubiconObjType ObjectType
        {
            get => _objectType;
            set => SetProperty(ref _objectType, value);
        }

        public DelegateCommand Accept => _accept ?? (_accept = new DelegateCommand(accept, canClose)
            .ObservesProperty(() => Error));

        public DelegateCommand CloseCommand => _closeCommand ??
                                               (_closeCommand = new DelegateCommand(close));

        #region Методы IDialogAware

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            _serialNumbers = parameters.GetValue<IEnumerable<uint>>("SerialNumbers");
            // The setter runs before _emptyId is assigned, and _emptyId then takes the same
            // FindEmptyId result. For example, if it yields 5, both fields become 5, and a later
            // entry of 0 is stored as 5.
            _emptyId = SerialNumber = _serialNumbers.FindEmptyId();
        }

        #endregion

        #region Методы

        private void accept()
        {
            DialogParameters parameters = new DialogParameters
            {
                {"ObjectType", ObjectType},
                {"SerialNumber", _serialNumber}
            };
            DialogResult result = new DialogResult(ButtonResult.OK, parameters);
            RequestClose?.Invoke(result);
        }

        private void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        #endregion

        #region Вспомогательные методы

        private bool canClose()
        {
            // An empty or null Error enables Accept; any duplicate message disables it.
            return string.IsNullOrEmpty(Error);
        }

        #endregion
    }
}
