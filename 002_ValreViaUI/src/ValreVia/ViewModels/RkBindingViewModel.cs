/*
 * Runs one binding operation against an RkLadoga receiver and reports its progress. OnDialogOpened
 * takes the device, operation code, receiver and connection from the parameters and starts the
 * operation at once; the receiver reports back through bindProgress and onBindCompleted. The
 * _isBinding flag is set when the operation starts and cleared on the first completion. It decides
 * whether cancelBinding must ask for confirmation and stop the receiver, and it keeps a repeated
 * completion from closing the dialog twice.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ValreVia.Helpers;
using RubiconServer;
using RubiconServer.Configurations.RkLadoga;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ResourceLibrary.Properties;

namespace ValreVia.ViewModels
{
    public class RkBindingViewModel : BindableBase, IDialogAware
    {
        #region Поля

        private string _progressInfo;
        private RkBindingCmdType _cmdcode;
        private DelegateCommand _cancelBindingCommand;
        private RkLadoga _ladoga;
        private RkDevice _device;
        private int _progress;
        private bool _isBinding;
        private IDeviceConnection _connection;
        /// <summary>
        /// Captured in the constructor from the thread creating the view model; onBindCompleted
        /// runs its message box and close request on it.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        #endregion

        #region Свойства

        public event Action<IDialogResult> RequestClose;
        public string Title => "";

        /// <summary>
        /// Степень выполнения операции
        /// </summary>
        public int Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        public DelegateCommand CancelBindingCommand => _cancelBindingCommand ?? (_cancelBindingCommand = new DelegateCommand(cancelBinding));

        public RkDevice Device
        {
            get => _device;
            set => SetProperty(ref _device, value);
        }

        /// <summary>
        /// Сообщение о ходе выполнения операции
        /// </summary>
        public string ProgressInfo
        {
            get => _progressInfo;
            set => SetProperty(ref _progressInfo, value);
        }

        #endregion

        public RkBindingViewModel()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        #region IDialogAware Members

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            Device = parameters.GetValue<RkDevice>("RkDevice");
            _cmdcode = parameters.GetValue<RkBindingCmdType>("BindingCmd");
            _ladoga = parameters.GetValue<RkLadoga>("RkLadoga");
            _connection = parameters.GetValue<IDeviceConnection>("Connection");
            startProc();
        }

        #endregion

        #region Методы

        /// <summary>
        /// Because this is async void, any exception from the receiver calls is caught here and
        /// shown in a message box rather than leaving the method. That includes the
        /// ArgumentOutOfRangeException for an unknown code.
        /// </summary>
        private async void startProc()
        {
            try
            {
                // Set before awaiting, so a completion callback that fires during the call is not
                // discarded by the guard in onBindCompleted.
                _isBinding = true;
                switch (_cmdcode)
                {
                    case RkBindingCmdType.Read:
                        // Read needs the device address and type, Delete only the address, and
                        // Erase works on the whole receiver through the connection alone.
                        await _ladoga.StartBindDeviceAsync(_device.Address, _device.Type, _connection,
                            bindProgress, onBindCompleted);
                        break;
                    case RkBindingCmdType.Delete:
                        await _ladoga.RemoveDeviceAsync(Device.Address, _connection, bindProgress,
                            onBindCompleted);
                        break;
                    case RkBindingCmdType.Erase:
                        await _ladoga.AsyncErase(_connection, bindProgress, onBindCompleted);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void onBindCompleted(bool state, string error)
        {
            _dispatcher.Invoke(() =>
            {
                // Only the first completion is handled; later ones return without showing anything
                // or closing again.
                if (!_isBinding) return;

                _isBinding = false;
                Progress = 0;
                string msg = string.Empty;
                switch (_cmdcode)
                {
                    case RkBindingCmdType.Read:
                        msg = Notifications.BindingCompleted;
                        break;
                    case RkBindingCmdType.Delete:
                        msg = Notifications.BindingDeviceDeleted;
                        break;
                    case RkBindingCmdType.Erase:
                        msg = Notifications.ErasingCompleted;
                        break;
                }

                // On success the completion text serves as both message and caption. When error is
                // non-empty it replaces the message, but the caption stays the completion text.
                MessageBox.Show(string.IsNullOrEmpty(error) ? msg : error, msg);
                // The caller receives the operation's success flag as BindingState.
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "BindingState", state } }));
            });
        }

        /// <summary>
        /// Called by the receiver with a percentage and a status line, which the view reads through
        /// Progress and ProgressInfo.
        /// </summary>
        private void bindProgress(int progressPercent, string msg)
        {
            Progress = progressPercent;
            ProgressInfo = msg;
        }

        private async void cancelBinding()
        {
            if (_isBinding)
            {
                var result = MessageBox.Show("Вы уверены, что хотите остановить процесс?", "Внимание!",
                    MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Declining leaves the operation running and the dialog open.
                if (result != MessageBoxResult.Yes)
                    return;

                await stopBinding();
            }

            // Closes with a null result both after a confirmed stop and when no operation is
            // running.
            RequestClose?.Invoke(null);
        }

        private async Task stopBinding()
        {
            // The stop request runs on a thread-pool thread, so the calling thread is not held
            // while it is sent.
            await Task.Run(() => { _ladoga.AsyncStopBindDevice(_connection); });
        }
        #endregion
    }
}
