/*
 * Checks whether a device's configuration fits a target version before the switch is accepted.
 * OnDialogOpened reads the target version and a counting function from the dialog parameters. It
 * then walks every CompareCondition value in turn: it counts that condition's use on a worker
 * task, compares the count with the limit for the target version, and adds one result row to
 * CheckableParams on the application dispatcher. Cancel stops this loop through the shared token
 * source and closes the dialog, while Accept only closes it with OK.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using RubiconServer;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ValreVia.ViewModels
{
    /// <summary>
    /// Вью модель модального окна проверки возможности смены версии прибора
    /// </summary>
    public class ChangeVersionDialogViewModel : BindableBase, IDialogAware
    {
        #region Поля

        private DelegateCommand _acceptCommand;
        private DelegateCommand _cancelCommand;
        private PPKType _targetVersion;
        /// <summary>
        /// Created in OnDialogOpened and cancelled by cancel. After that, the next Task.Run that
        /// sees the cancelled token ends the open loop.
        /// </summary>
        private CancellationTokenSource _tokenSource;

        #endregion

        #region Свойства

        /// <summary>
        /// Строковое представление целевой версии прибора
        /// </summary>
        public string TargetVersionString => _targetVersion.GetString();

        public string Title => "Смена версии";

        /// <summary>
        /// Set to true only once every condition has produced a row. It stays false when the loop
        /// ends through cancellation, and rows already added remain.
        /// </summary>
        public bool CalculationFinished { get; set; }

        public ObservableCollection<ConditionView> CheckableParams { get; set; }

        public DelegateCommand AcceptCommand =>
            _acceptCommand ?? (_acceptCommand = new DelegateCommand(accept));

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(cancel));

        #endregion

        #region Конструктор

        public ChangeVersionDialogViewModel()
        {
            CheckableParams = new ObservableCollection<ConditionView>();
        }

        #endregion

        #region IDialogAware Members

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public async void OnDialogOpened(IDialogParameters parameters)
        {
            _targetVersion = parameters.GetValue<PPKType>("PPKVersion");
            // Supplied by the caller: given a condition, it returns how many of that item the
            // current configuration uses.
            var counter = parameters.GetValue<Func<CompareCondition, int>>("Counter");
            _tokenSource = new CancellationTokenSource();
            foreach (var condition in Enum.GetValues(typeof(CompareCondition)).OfType<CompareCondition>())
            {
                ConditionView c;
                try
                {
                    // Count and limit are computed off the calling thread. For example, a count of
                    // 10 against a limit of 8 gives IsSuccess false, while 8 against 8 passes
                    // because the test is max >= count.
                    c = await Task.Run(() =>
                    {
                        var count = counter(condition);
                        var max = RubiconManager.GetMax(_targetVersion, condition);
                        return new ConditionView
                        {
                            IsSuccess = max >= count,
                            Name = condition.GetString(),
                            ErrorInfo = RubiconManager.GetConvertConditionDescription(condition, _targetVersion, count, max)
                        };
                    }, _tokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                // CheckableParams is bound to the view, so each row is added through the
                // application dispatcher, one per condition in enum order.
                await ValreVia.UI.App.AppDispatcher.InvokeAsync(() => { CheckableParams.Add(c); });
            }

            CalculationFinished = true;
        }

        #endregion

        #region Методы

        private void accept()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        private void cancel()
        {
            _tokenSource.Cancel();
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        #endregion

        public class ConditionView
        {
            public string Name { get; set; }

            public bool IsSuccess { get; set; }

            public string ErrorInfo { get; set; }
        }
    }
}
