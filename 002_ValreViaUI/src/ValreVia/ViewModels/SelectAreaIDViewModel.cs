/*
 * Lets the user pick an unused area ID. OnDialogOpened stores the IDs already taken and proposes
 * one through FindEmptyId. Every assignment to AreaID re-runs canAccept, which shows or hides the
 * error image and, through ObservesProperty, re-evaluates whether AcceptCommand is enabled. Accept
 * returns the chosen ID as AreaID; Close returns Cancel with no parameters.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using RubiconServerControls.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ResourceLibrary.Utils;

namespace ValreVia.ViewModels
{
    /// <summary>
    /// Вью модель выбора ID-области
    /// </summary>
    public class SelectAreaIDViewModel : BindableBase, IDialogAware
    {
        #region Поля

        private int _areaID;
        /// <summary>
        /// IDs already taken, as given by the caller. This must be set before AreaID is first
        /// assigned, because canAccept enumerates it.
        /// </summary>
        private IEnumerable<int> _areaIDs;
        private DelegateCommand _acceptCommand;
        private DelegateCommand _closeCommand;
        private DelegateCommand _findFirstFreeIDCommand;
        private Visibility _errorImgVisibility = Visibility.Collapsed;

        #endregion

        #region Свойства

        /// <summary>
        /// Заголовок окна
        /// </summary>
        public string Title => Resources.AreaIDSelecting;

        public event Action<IDialogResult> RequestClose;

        public Visibility ErrorImgVisibility
        {
            get => _errorImgVisibility;
            set => SetProperty(ref _errorImgVisibility, value);
        }

        /// <summary>
        /// ID выбранной области
        /// </summary>
        public int AreaID
        {
            get => _areaID;
            set
            {
                // The check runs even when the value is unchanged, so the image always matches
                // canAccept.
                SetProperty(ref _areaID, value);
                if (canAccept())
                {
                    ErrorImgVisibility = Visibility.Collapsed;
                    return;
                }

                ErrorImgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Команда подтверждения
        /// </summary>
        public DelegateCommand AcceptCommand =>
            _acceptCommand ?? (_acceptCommand = new DelegateCommand(ExecuteAcceptCommand, canAccept)
                .ObservesProperty(() => AreaID));

        /// <summary>
        /// Команда закрытия окна
        /// </summary>
        public DelegateCommand CloseCommand =>
            _closeCommand ?? (_closeCommand = new DelegateCommand(ExecuteCloseCommand));

        /// <summary>
        /// Команда поиска первого свободного ID
        /// </summary>
        public DelegateCommand FindFirstFreeIDCommand =>
            _findFirstFreeIDCommand ?? (_findFirstFreeIDCommand = new DelegateCommand(ExecuteFindFirstFreeIDCommand));

        #endregion

        #region Методы

        /// <summary>
        /// Команда подтверждения
        /// </summary>
        private void ExecuteAcceptCommand()
        {
            DialogParameters parameters = new DialogParameters
            {
                {
                    "AreaID", AreaID
                }
            };
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        /// <summary>
        /// Команда закрытия окна
        /// </summary>
        private void ExecuteCloseCommand()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// Команада поиска первого свободного ID
        /// </summary>
        private void ExecuteFindFirstFreeIDCommand()
        {
            // Assigning through the property setter, not the field, updates the error image and
            // the Accept state for the proposed ID.
            AreaID = _areaIDs.FindEmptyId();
        }

        #endregion

        #region Методы IDialogAware

        /// <summary>
        /// Обработчик открытия окна
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            _areaIDs = parameters.GetValue<IEnumerable<int>>("AreaIDs");
            ExecuteFindFirstFreeIDCommand();
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Zero is rejected as well as any taken ID. With taken IDs 1, 2 and 4, the value 2 shows
        /// the error and disables Accept, while 3 passes.
        /// </summary>
        private bool canAccept() => AreaID != 0 && !_areaIDs.Contains(AreaID);

        #endregion
    }
}
