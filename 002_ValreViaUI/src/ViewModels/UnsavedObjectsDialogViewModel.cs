/*
 * Shows a list of unsaved objects as a Prism dialog and closes with the button the user picks. The
 * caller passes the objects, the buttons and the icon as parameters. Close maps the view's "yes",
 * "no" and "cancel" strings to Yes, No and Cancel, which CanExitApp turns into true, false and
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using ResourceLibrary.Properties;
using ValreVia.UI.Models;
using ValreVia.ViewModels;
using System.Windows.Forms;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using DialogResult = Prism.Services.Dialogs.DialogResult;

namespace ValreVia.UI.ViewModels
{
    class UnsavedObjectsDialogViewModel : DialogBaseViewModel, IDialogAware
    {
        private ObservableCollection<RubiconVisualObjectBase> _unsavedObjects;
        public ObservableCollection<RubiconVisualObjectBase> UnsavedObjects { get => _unsavedObjects; set => SetProperty(ref _unsavedObjects, value); }


        public string Title => Notifications.ProgramName;
        public event Action<IDialogResult> RequestClose;


        public UnsavedObjectsDialogViewModel() : base()
        {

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
            // The objects are copied into a new collection, so the dialog works on its own list.
            // BoxButtons and MessageBoxIcon come from the base class and decide which buttons and
            // icon the view shows.
            UnsavedObjects = new ObservableCollection<RubiconVisualObjectBase>(parameters.GetValue<IEnumerable<RubiconVisualObjectBase>>("DialogContent"));
            BoxButtons = parameters.GetValue<MessageBoxButtons>("DialogButtons");
            MessageBoxIcon = parameters.GetValue<MessageBoxIcon>("DialogIcon");
        }

        /// <summary>
        /// Any string other than the three handled ones leaves the dialog open, because
        /// RequestClose is not raised.
        /// </summary>
        protected override void Close(string obj)
        {
            switch (obj)
            {
                case "yes":
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                    break;
                case "no":
                    RequestClose?.Invoke(new DialogResult(ButtonResult.No));
                    break;
                case "cancel":
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                    break;
                default:
                    break;
            }
        }
    }
}
