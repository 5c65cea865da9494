/*
 * View model for the main toolbar, exposing commands that open a configuration folder, save
 * everything, check the configuration and open the user guide and the about box, most of them
 * forwarded to ApplicationCommands. HasChanges mirrors App.ChangedObjects and is re-raised on its
 * HasChanges event or through OnRaiseChangesCommand. SearchMode and HasErrors follow a
 * configuration check: SearchMode turns on when a check starts, and both are updated when the
 * validator reports through OnCFGChecked.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using ResourceLibrary;
using ResourceLibrary.Properties;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Properties;
using ValreVia.UI.Validators;

namespace ValreVia.UI.ViewModels
{
    internal class ToolBarViewModel : BindableBase
    {
        private bool? _hasErrors;
        private bool _searchMode;
        private DelegateCommand _openFolder;
        private DelegateCommand _checkCFGCommand;
        private readonly ConfigValidator _validator;
        private DelegateCommand _openUserGuideCommand;
        private bool _connect;
        private DelegateCommand _openAboutBoxCommand;
        private DelegateCommand _onRaiseChanges;

        /// <summary>
        /// Computed on read with no backing field, so the view refreshes only when
        /// RaisePropertyChanged is called for it.
        /// </summary>
        public bool HasChanges { get => App.ChangedObjects.HasUnsavedObjects; }

        public bool Connected
        {
            get => _connect;
            // The Connect command runs on every set, even when SetProperty found no change.
            set { SetProperty(ref _connect, value); ApplicationCommands.Connect.Execute(null); }
        }

        public DelegateCommand OnRaiseChangesCommand => _onRaiseChanges ??= new DelegateCommand(onRaiseChanges);

        public DelegateCommand OpenAboutBoxCommand => _openAboutBoxCommand ??= new DelegateCommand(openAboutBox);

        public DelegateCommand OpenUserGuideCommand => _openUserGuideCommand ??= new DelegateCommand(openUserGuide);

        /// <summary>
        /// Unlike the other commands, this one is created eagerly in the constructor and can be
        /// replaced.
        /// </summary>
        public DelegateCommand SaveAllCommand { get; set; }

        public DelegateCommand OpenFolderCommand => _openFolder ??= new DelegateCommand(openFolder);

        public DelegateCommand CheckCFGCommand => _checkCFGCommand ??= new DelegateCommand(checkConfiguration);

        /// <summary>
        /// Stays null until the first check completes, so a view can tell "not checked" apart from
        /// pass or fail.
        /// </summary>
        public bool? HasErrors
        {
            get => _hasErrors;
            set => SetProperty(ref _hasErrors, value);
        }

        public bool SearchMode { get => _searchMode;
            set => SetProperty(ref _searchMode, value); }

        public ToolBarViewModel(ConfigValidator validator)
        {
            _validator = validator;
            _validator.OnCFGChecked += _validator_OnCFGChecked;
            SaveAllCommand = new DelegateCommand(saveAll);

            App.ChangedObjects.HasChanges += ChangedObjects_HasChanges;
        }

        private void ChangedObjects_HasChanges()
        {
            RaisePropertyChanged(nameof(HasChanges));
        }

        private void _validator_OnCFGChecked(FluentValidation.Results.ValidationResult res)
        {
            SearchMode = false;
            // This handler ends search mode, pairing with checkConfiguration, which turns it on.
            HasErrors = !res.IsValid;
        }

        private static void openFolder()
        {
            var fbDlg = new System.Windows.Forms.FolderBrowserDialog
            {
                SelectedPath = Settings.Default.Path
            };
            if (fbDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The folder is saved to settings before a reload is requested; cancelling the
                // dialog changes nothing.
                Settings.Default.Path = fbDlg.SelectedPath;
                Settings.Default.Save();
                ApplicationCommands.LoadConfigurations.Execute(null);
            }
        }

        private static void saveAll()
        {
            ApplicationCommands.SaveAll.Execute(null);
        }

        private static void openAboutBox()
        {
            DialogWindowService.ShowAboutBox();
        }

        private static void openUserGuide()
        {
            try
            {
                var module = Process.GetCurrentProcess().MainModule;
                if(module is null) return;
                var path = module.FileName;
                Trace.WriteLine(path);
                // Takes the parent of the executable's folder: an exe at C:\App\bin\ValreVia.exe
                // gives C:\App, under which the documentation catalog name is combined.
                var binDirectory = Directory.GetParent(Path.GetDirectoryName(path));
                var docsPath = Path.Combine(binDirectory.FullName, Notifications.DocumentationCatalog);
                Trace.WriteLine(docsPath);
                if (!Directory.Exists(docsPath))
                {
                    DialogWindowService.ShowConfirmDialog(Notifications.DocumentationNotFound, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    Trace.WriteLine("dir doesn't exist");
                    return;
                }

                // Only the first PDF in the order GetFiles returns is opened.
                var files = Directory.GetFiles(docsPath, "*.pdf");
                if(!files.Any())
                {
                    Trace.WriteLine("file doesn't exist");
                    DialogWindowService.ShowConfirmDialog(Notifications.DocumentationNotFound, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                // UseShellExecute opens the PDF with the system's associated viewer instead of
                // running it as a program.
                Process.Start(new ProcessStartInfo(files[0]) { UseShellExecute = true });
            }
            catch
            {
                // ignored
            }

        }

        private void checkConfiguration()
        {
            // When the check cannot run, SearchMode stays unchanged and nothing is executed.
            if(!ApplicationCommands.CheckConfiguration.CanExecute(null)) return;

            // Set before Execute so the view shows search mode while the check runs; OnCFGChecked
            // clears it afterwards.
            SearchMode = true;
            ApplicationCommands.CheckConfiguration.Execute(null);
        }

        private void onRaiseChanges()
        {
            RaisePropertyChanged(nameof(HasChanges));
        }
    }
}
