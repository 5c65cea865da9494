using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using ResourceLibrary.Utils;
using ValreVia.UI.Views;
using ValreVia.UI.Properties;

namespace ValreVia.UI.ViewModels
{
    class MainWindowViewModel : BindableBase
    {
        private DelegateCommand _onWindowClosed;
        private readonly ObjectsTreeViewModel _objectsTreeViewModel;
        public DelegateCommand OnWindowClosed => _onWindowClosed ?? (_onWindowClosed = new DelegateCommand(onClosed));

        public MainWindowViewModel(IRegionManager regionManager, ObjectsTreeViewModel objectsTreeViewModel)
        {
            _objectsTreeViewModel = objectsTreeViewModel;
            regionManager.RegisterViewWithRegion("LogEventsViewer", typeof(LogEventsViewer));
        }

        private void onClosed()
        {
            Settings.Default.Save();
        }

        /// <summary>
        /// The result cancels the closing (MainWindow_OnClosing): false hands the exit to OnAppExit
        /// (nothing unsaved, or the dialog's Yes/No), true keeps the window open on Cancel.
        /// </summary>
        public bool GetCanClose()
        {
            var result = _objectsTreeViewModel.CanExitApp();
            if (result != null)
            {
                // Passes true to save or false to discard; a cancelled dialog returns true below,
                // so closing is cancelled.
                ApplicationCommands.OnAppExit.Execute(result);
                return false;
            }
            return true;
        }
    }
}
