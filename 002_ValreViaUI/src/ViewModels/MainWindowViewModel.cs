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
        /// Returns false while there are unsaved objects and leaves the exit handling to OnAppExit
        /// with the dialog answer.
        /// </summary>
        public bool GetCanClose()
        {
            var result = _objectsTreeViewModel.CanExitApp();
            if (result != null)
            {
                // Passes true to save or false to discard; a cancelled dialog returns true here,
                // so closing goes ahead.
                ApplicationCommands.OnAppExit.Execute(result);
                return false;
            }
            return true;
        }
    }
}
