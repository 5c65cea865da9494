/*
 * Manages the tree of configuration objects (PPK and KD2), the selected object and the content
 * pane that shows it. It registers its commands with the shared ApplicationCommands, so menu and
 * toolbar invocations reach it. The constructor builds the non-lazy commands before registering
 * them, then loads the saved configurations. On exit, CanExitApp asks about unsaved objects and
 * onAppExit receives the answer; it disconnects and saves each PPK's configuration, then saves
 * changed objects unless the answer was No.
 */
using FluentValidation.Results;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Validators;
using ValreVia.ViewModels;
using ResourceLibrary.Properties;
using ResourceLibrary.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Unity;
using DialogResult = Prism.Services.Dialogs.DialogResult;
using ResultButton = Prism.Services.Dialogs.ButtonResult;

namespace ValreVia.UI.ViewModels
{
    class ObjectsTreeViewModel : BindableBase
    {
        private RubiconVisualObjectBase _selected;

        private ConfigValidator _validator;

        /// <summary>
        /// Resolved from the container on first use, then reused.
        /// </summary>
        private ConfigValidator Validator => _validator ?? (_validator = _container.Resolve<ConfigValidator>());

        private readonly IUnityContainer _container;

        #region Команды

        private DelegateCommand _saveAllCommand;
        private DelegateCommand _loadConfiguration;
        private ContentControl _content;
        private DelegateCommand _checkConfiguration;
        private DelegateCommand _connect;
        private DelegateCommand _disconnect;
        private DelegateCommand _copySettingsCommand;
        private DelegateCommand _readConfiguration;
        private DelegateCommand _writeConfiguration;
        private DelegateCommand<bool?> _onAppExit;

        #endregion

        /// <summary>
        /// Команды
        /// </summary>

        #region Commands

        public DelegateCommand CreatePPKCommand { get; set; }

        public ContentControls ContentControls { get; set; }

        public DelegateCommand RemoveSelected { get; set; }

        public DelegateCommand SaveAllCfgCommand => _saveAllCommand ?? (_saveAllCommand = new DelegateCommand(saveAll));

        public DelegateCommand<RubiconVisualObjectBase> SelectionChanged { get; set; }

        public DelegateCommand CheckConfigurationCommand => _checkConfiguration ?? (_checkConfiguration = new DelegateCommand(checkConfiguration, canCheckConfiguration));

        public DelegateCommand LoadConfiguration => _loadConfiguration ?? (_loadConfiguration = new DelegateCommand(loadConfigurationsAsync));

        public DelegateCommand ConnectCommand => _connect ?? (_connect = new DelegateCommand(connect));

        public DelegateCommand DisconnectCommand => _disconnect ?? (_disconnect = new DelegateCommand(disconnect));

        public DelegateCommand CopySettingsCommand => _copySettingsCommand ?? (_copySettingsCommand = new DelegateCommand(copySettings));

        /// <summary>
        /// Enabled only while a selected object is connected. Observing both Selected and
        /// Selected.Connected re-queries CanExecute when either changes, which also keeps
        /// readConfiguration from running with a null selection.
        /// </summary>
        public DelegateCommand ReadConfiguration => _readConfiguration ?? 
            (_readConfiguration = new DelegateCommand(readConfiguration, connected).ObservesProperty(() => Selected).ObservesProperty(() => Selected.Connected));

        public DelegateCommand WriteConfiguration => _writeConfiguration ?? 
            (_writeConfiguration = new DelegateCommand(writeConfiguration, connected).ObservesProperty(() => Selected).ObservesProperty(() => Selected.Connected));

        public DelegateCommand<bool?> OnAppExit => _onAppExit ?? (_onAppExit = new DelegateCommand<bool?>(onAppExit));

        #endregion

        /// <summary>
        /// Свойства
        /// </summary>

        #region Properties

        public ContentControl Content
        {
            get => _content;
            set => SetProperty(ref _content, value);
        }

        public RubiconVisualObjectBase Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        #endregion

        /// <summary>
        /// initCommands must run before the registrations, because CreatePPKCommand, RemoveSelected
        /// and SelectionChanged are plain properties that are null until then.
        /// </summary>
        public ObjectsTreeViewModel(IUnityContainer container, ContentControls contentControls)
        {
            ContentControls = contentControls;
            _container = container;
            initCommands();

            ApplicationCommands.AddObject.RegisterCommand(CreatePPKCommand);
            ApplicationCommands.RemoveSelected.RegisterCommand(RemoveSelected);
            ApplicationCommands.SaveAll.RegisterCommand(SaveAllCfgCommand);

            ApplicationCommands.LoadConfigurations.RegisterCommand(LoadConfiguration);
            ApplicationCommands.CheckConfiguration.RegisterCommand(CheckConfigurationCommand);
            ApplicationCommands.Connect.RegisterCommand(ConnectCommand);
            ApplicationCommands.Disconnect.RegisterCommand(DisconnectCommand);
            ApplicationCommands.CopySettings.RegisterCommand(CopySettingsCommand);
            ApplicationCommands.ReadConfiguration.RegisterCommand(ReadConfiguration);
            ApplicationCommands.WriteConfiguration.RegisterCommand(WriteConfiguration);
            ApplicationCommands.OnAppExit.RegisterCommand(OnAppExit);

            loadConfigurationsAsync();
        }

        public bool? CanExitApp()
        {
            // Having nothing unsaved counts the same as answering Yes.
            if (!App.ChangedObjects.HasUnsavedObjects) { return true; }

            var unsavedObjs = App.ChangedObjects.GetUnsavedObjects();
            // The callback sets this through the closure. The returned value is whatever the
            // callback has set by the time the dialog call returns, and it stays null if the
            // callback has not run.
            bool? result = null;
            DialogWindowService.ShowUnsavedOjectsDialog(unsavedObjs, (res) => {
                switch (res.Result)
                {
                    case ResultButton.Yes:
                        result = true;
                        break;
                    case ResultButton.No:
                        result = false;
                        break;
                    // Cancel or any other button maps to null, which GetCanClose treats as keeping
                    // the window open.
                    default:
                        result = null;
                        break;
                }
            }, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning);

            return result;
        }

        public void AddObject(RubiconVisualObjectBase rubiconObject)
        {
            // A pane hidden by removeSelected is shown again when an object is added.
            if (Content?.Visibility == Visibility.Hidden)
            {
                Content.Visibility = Visibility.Visible;
            }

            var statusBarVM = _container.Resolve<StatusBarViewModel>();
            switch (rubiconObject)
            {
                // Only PPKs are subscribed to the status bar before being added; KD2 objects are
                // added as they are, and any other type is ignored.
                case PPKVM ppk:
                    ppk.Subscribe(statusBarVM);
                    TreeHelper.Add(ppk);
                    break;
                case KD2StdVM kd2:
                    TreeHelper.Add(kd2);
                    break;
                default:
                    break;
            }
        }

        private void initCommands()
        {
            CreatePPKCommand = new DelegateCommand(createPPK);
            // Observing Selected re-evaluates canRemoveObj whenever the selection changes.
            RemoveSelected = new DelegateCommand(removeSelected, canRemoveObj).ObservesProperty(() => Selected); ;
            SelectionChanged = new DelegateCommand<RubiconVisualObjectBase>(selectionChanged);
        }

        private void readConfiguration()
        {
            Selected.ReadConfiguration();
        }

        private bool canRemoveObj()
        {
            if (Selected == null) return false;
            // Only objects that implement IDeletable and report CanDelete can be removed; a null
            // or other selection disables the command.
            if (Selected is IDeletable deletable)
            {
                return deletable.CanDelete;
            }
            return false;
        }

        private void removeSelected()
        {
            if (Content != null)
            {
                // The pane is hidden and its DataContext detached before deleting, so the view
                // stops binding to the object being removed.
                Content.Visibility = Visibility.Hidden;
                Content.DataContext = null;
            }

            if (Selected is IDeletable deletable)
            {
                deletable.Delete();
            }
        }

        private void writeConfiguration()
        {
            Selected.WriteConfiguration();
        }

        private bool connected()
        {
            return Selected != null && Selected.Connected;
        }

        private void selectionChanged(RubiconVisualObjectBase obj)
        {
            // A null selection, or in multi-select mode an object that cannot join it, leaves the
            // current selection and pane unchanged.
            if (obj == null) return;
            if (RubiconVisualObjectBase.MultiSelect.IsMultiSelectMode && !obj.CanMultiSelect) return;

            if (Content?.Visibility == Visibility.Hidden)
            {
                Content.Visibility = Visibility.Visible;
            }

            Selected = obj;
            // GetContent may return null, so DataContext is assigned only when a pane exists.
            Content = ContentControls.GetContent(obj);
            if (Content != null)
            {
                Content.DataContext = obj;
            }
        }

        private void createPPK()
        {
            List<uint> numList = TreeHelper.GetSerialNumbers().ToList();
            (RubiconObjType? Type, uint? Id) newObjWindow = DialogWindowService.SelectObjTypeDialog(numList);

            uint id;
            // When the dialog returns no id, the ?? falls through to FindEmptyId, which picks a
            // free id based on the existing serial numbers.
            if (!newObjWindow.Id.HasValue)
            {
                id = newObjWindow.Id ?? Helper.FindEmptyId(numList);
            }
            else id = newObjWindow.Id.Value;

            // With no type chosen, nothing is created, even though an id has already been worked
            // out.
            if (!newObjWindow.Type.HasValue) return;

            // KD2 goes to createKD2, and every other type goes to the PPK factory, which throws
            // ArgumentException for anything that is not PPK_E, PPK_M or PPK_T.
            switch (newObjWindow.Type)
            {
                case RubiconObjType.KD2: createKD2(id);
                    break;
                default: createPPK(newObjWindow.Type, id);
                    break;
            }
        }

        private void createKD2(uint id)
        {
            // The cast keeps only the low 16 bits of the id, so 65537 would become 1.
            var kd2 = new KD2StdVM((ushort)id);
            TreeHelper.Add(kd2);
            ConfigManager.CreateConfiguration(kd2);
        }

        private void createPPK(RubiconObjType? type, uint id)
        {
            PPKVM ppk = type switch
            {
                RubiconObjType.PPK_E => new PPKVM(id, RubiconServer.Enums.PPKType.PPK_E),
                RubiconObjType.PPK_M => new PPKVM(id, RubiconServer.Enums.PPKType.PPK_M),
                RubiconObjType.PPK_T => new PPKVM(id, RubiconServer.Enums.PPKType.PPK_T),
                _ => throw new ArgumentException()
            };
            // AddObject runs first so the PPK is subscribed and in the tree before its default
            // access levels and configuration are created.
            AddObject(ppk);
            ppk.AccessLevels.DefaultACUpdate();
            ConfigManager.CreateConfiguration(ppk.CFG);
        }

        private void loadConfigurationsAsync()
        {
            // The completion notice goes out as soon as LoadConfigurations returns; AddObject is
            // called back for each loaded object.
            ApplicationCommands.Notify.Execute(new Msg(Notifications.LoadConfigs));
            TreeHelper.Clear();
            ConfigManager.LoadConfigurations(AddObject);
            ApplicationCommands.Notify.Execute(new Msg(Notifications.LoadConfigsComplete));
        }

        private void saveAll()
        {
            if (Selected == null) return;

            // Saves only the changes that belong to the PPK owning the current selection.
            App.ChangedObjects.SaveChanges(Selected.PPKId);
        }

        private void connect()
        {
            if (Selected == null) return;
            var ppk = TreeHelper.GetPPK(Selected.PPKId);          
            // Toggling means the same command both connects and disconnects the owning PPK,
            // whereas disconnect always clears the flag.
            ppk.ConnectCheck = !ppk.ConnectCheck;
        }

        private void disconnect()
        {
            if (Selected == null) return;
            var ppk = TreeHelper.GetPPK(Selected.PPKId);
            ppk.ConnectCheck = false;
        }

        private bool canCheckConfiguration()
        {
            return Selected != null;
        }

        private void checkConfiguration()
        {
            if (Selected == null) return;
            var ppk = TreeHelper.GetPPK(Selected.PPKId);

            // The whole owning PPK is validated, whatever node is selected, and only the first
            // error is shown.
            FluentValidation.Results.ValidationResult result = Validator.Validate(ppk);
            if (!result.IsValid)
            {
                System.Windows.MessageBox.Show(result.Errors[0].ErrorMessage);
            }
        }

        private void copySettings()
        {
            if (Selected == null) return;

            DialogWindowService.ShowCopySettingsDialog(TreeHelper.GetPPKs(Selected.PPKId), Selected, (res) =>
            {
                // Nothing is copied unless the dialog returns OK and the selection implements
                // ICloneable.
                if (res.Result != ResultButton.OK) return;
                PPKVM selectedPPK = res.Parameters.GetValue<PPKVM>("SelectedPPK");

                var cloneable = Selected as ICloneable;
                if (cloneable == null) return;

                var copy = cloneable.Clone();

                // A cloned PPK is handed over as an object array, and any other object as the
                // single clone.
                if (Selected is PPKVM)
                {
                    selectedPPK.UpdateChildren(copy as object[]);
                }
                else
                {
                    selectedPPK.UpdateChildren(copy);
                }
            });
        }

        private void onAppExit(bool? save)
        {
            var ppks = TreeHelper.GetPPKs();
            // Every PPK is disconnected if connected and has its additional parameters and
            // configuration saved, whatever the user answered.
            foreach (PPKVM ppk in ppks)
            {
                if (ppk.Connected)
                {
                    ppk.Disconnect();
                }

                ppk.AdditionalParamsManager.Serialize();
                ConfigManager.Save(ppk.CFG);
            }

            // Only an explicit false (No) skips saving changed objects; true or null both save.
            if (save.HasValue && !save.Value) return;

            App.ChangedObjects.SaveChanges();
        }
    }
}
