/*
 * Drives a yes/no confirmation dialog. OnDialogOpened copies the buttons, text and icon from the
 * dialog parameters into the properties this class and DialogBaseViewModel expose, and plays the
 * system beep. The inherited CloseCommand then routes the view's string parameter into Close,
 * which turns it into the dialog result.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Media;
using System.Windows.Forms;
using ResourceLibrary.Properties;
using DialogResult = Prism.Services.Dialogs.DialogResult;

namespace ValreVia.ViewModels
{
    public class ConfirmationDialogViewModel : DialogBaseViewModel, IDialogAware
    {
        private string _content;

        #region Свойства

        public string Title => Notifications.ProgramName;

        public string Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        #endregion

        #region Конструктор

        public ConfirmationDialogViewModel()
        {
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

        public void OnDialogOpened(IDialogParameters parameters)
        {
            BoxButtons = parameters.GetValue<MessageBoxButtons>("DialogButtons");
            Content = parameters.GetValue<string>("DialogContent");
            MessageBoxIcon = parameters.GetValue<MessageBoxIcon>("DialogIcon");
            SystemSounds.Beep.Play();
        }

        /// <summary>
        /// A null parameter maps to Cancel. Only the exact, case-sensitive string "yes" maps to
        /// Yes, so "Yes" or "ok" both produce No.
        /// </summary>
        protected override void Close(string responce)
        {
            if (responce == null)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                return;
            }

            RequestClose?.Invoke(responce.Equals("yes")
                ? new DialogResult(ButtonResult.Yes)
                : new DialogResult(ButtonResult.No));
        }

        #endregion
    }
}
