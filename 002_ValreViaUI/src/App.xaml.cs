/*
 * Starts the WPF application on Prism with a Unity container. The static constructor creates one
 * shared changed-objects container and captures a dispatcher for the whole program. Prism then
 * calls RegisterTypes, ConfigureViewModelLocator and CreateShell during startup to set up shared
 * services, pair dialog views with their view models, and build the main window. CreateShell stops
 * startup when another copy of the program is already running.
 */
using System.Windows.Threading;
using NLog;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Unity;

namespace ValreVia.UI
{
    using System.Windows;
    using ViewModels;
    using Views;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Markup;
    using Helpers;
    using System.Globalization;
    using Models;
    using Validators;

    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        #region Fields
        public static Dispatcher AppDispatcher { get; }
        internal static ChangedObjectsContainer ChangedObjects { get; }
        #endregion
        
        #region Constructors
        static App()
        {
            ChangedObjects = new ChangedObjectsContainer();
            // Dispatcher.CurrentDispatcher returns the dispatcher of the thread that first touches
            // App, creating one if that thread has none. AppDispatcher is therefore the UI
            // dispatcher only when App is first used on the UI thread.
            AppDispatcher = Dispatcher.CurrentDispatcher;
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// The tree view model, the validator, the editor controls and the status bar are shared:
        /// every view and view model that asks the container for one gets the same instance.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ObjectsTreeViewModel>();
            containerRegistry.RegisterSingleton<ConfigValidator>();
            containerRegistry.RegisterSingleton<ContentControls>();
            containerRegistry.RegisterSingleton<StatusBarViewModel>();
        }

        protected override void ConfigureViewModelLocator()
        {
            // The base call keeps Prism's naming-convention lookup for every view not listed
            // below. The explicit pairs are needed because these views and view models sit in
            // different namespaces, so the convention would not match them.
            base.ConfigureViewModelLocator();
            ViewModelLocationProvider.Register<RubiconServerControls.Views.Dialogs.CreateInstruction,
                ValreVia.ViewModels.CreateInstructionViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.SMSCommandDialog,
                    RubiconServerControls.ViewModels.SMSCommandDialogViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.AddTCODialog, ValreVia.ViewModels.AddTCODialogViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.SelectAreaID, ValreVia.ViewModels.SelectAreaIDViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.SelectPPKType, ValreVia.ViewModels.SelectPPKTypeViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.CardReaderDialog, ValreVia.ViewModels.CardReaderDialogViewModel>();
            ViewModelLocationProvider
                .Register<ValreVia.Views.NetDevicesCtrls.RkBinding, ValreVia.ViewModels.RkBindingViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.ConfirmationDialog,
                    ValreVia.ViewModels.ConfirmationDialogViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.UnsavedObjectsDialog,
                    ViewModels.UnsavedObjectsDialogViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.CopySettingsDialog,
                    ViewModels.CopySettingsDialogViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.FindAUSerialsWindow,
                    ViewModels.FindAUSerialsWindowViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.AddTCOWindow, 
                    ViewModels.AddTCOWindowViewModel>();
            ViewModelLocationProvider
                .Register<RubiconServerControls.Views.Dialogs.ChangeVersionDialog, ValreVia.ViewModels.ChangeVersionDialogViewModel>();
        }


        protected override Window CreateShell()
        {
            // The returned list includes the current process, so a count above 1 means another
            // process with the entry assembly's name is running.
            if (Process.GetProcessesByName(Assembly.GetEntryAssembly().GetName().Name)?.Length > 1)
            {
                MessageBox.Show("Другой экземпляр конфигуратора уже запущен", "Ошибка");
                Current.Shutdown();
                // Returning null gives Prism no window to show while the shutdown just requested
                // completes.
                return null;
            }
            _logger.Info("AppStarted");
            // Without this override WPF formats bound numbers and dates as en-US whatever the
            // system culture is. With it, every FrameworkElement formats them by the current
            // culture. OverrideMetadata may be called only once per type, which holds because the
            // shell is created once.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(
                    XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            // Resolving through the container lets it supply MainWindow's constructor
            // dependencies, including the singletons registered above.
            return Container.Resolve<MainWindow>();
            
        }

        #endregion

        /// <summary>
        /// Written to when the shell is created, once the single-instance check passes.
        /// </summary>
        private NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
