using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using RubiconServer.Enums;
using RubiconServer.Extensions;

namespace ValreVia.UI.ViewModels
{
    /// <summary>
    /// Settings of one address device: the device's settings object is edited in place, OK hands
    /// it back under "AUSettings".
    /// </summary>
    internal class AUSettingsDialogViewModel : BindableBase, IDialogAware
    {
        private DelegateCommand _acceptCommand;
        private DelegateCommand _cancelCommand;

        public event Action<IDialogResult> RequestClose;

        public string Title => $"Настройки {AUType.GetString()}";

        public object AUSettings { get; private set; }

        public AUType AUType { get; private set; }

        public DelegateCommand AcceptCommand => _acceptCommand ??= new DelegateCommand(accept);
        public DelegateCommand CancelCommand => _cancelCommand ??= new DelegateCommand(cancel);

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            AUSettings = parameters.GetValue<object>("AUSettings");
            AUType = parameters.GetValue<AUType>("AUType");
        }

        private void accept()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "AUSettings", AUSettings } }));
        }

        private void cancel()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
