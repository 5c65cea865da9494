/*
 * Shared base for message-box style dialogs. It holds the buttons and icon the view shows, and a
 * CloseCommand that passes its string parameter to the virtual Close. Close does nothing here, so
 * each derived dialog decides the result.
 */
using System.Windows.Forms;
using Prism.Commands;
using Prism.Mvvm;

namespace ValreVia.ViewModels
{
    public class DialogBaseViewModel : BindableBase
    {
        private MessageBoxIcon _messageBoxIcon;
        private MessageBoxButtons _messageBoxButtons;
        private DelegateCommand<string> _closeCommand;

        public MessageBoxButtons BoxButtons
        {
            get => _messageBoxButtons;
            set => SetProperty(ref _messageBoxButtons, value);
        }

        public MessageBoxIcon MessageBoxIcon
        {
            get => _messageBoxIcon;
            set => SetProperty(ref _messageBoxIcon, value);
        }

        /// <summary>
        /// Created on first access and then reused, so the view always binds the same command
        /// instance.
        /// </summary>
        public DelegateCommand<string> CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand<string>(Close));

        protected virtual void Close(string obj)
        {
        }
    }
}
