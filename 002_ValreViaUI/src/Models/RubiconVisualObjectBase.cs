/*
 * Base type for items in the configuration tree. It holds bindable display state (name, hint,
 * image, visibility, selection, expansion), a StateContext, and Prism commands built on first use
 * that call abstract or virtual members supplied by subclasses. Connection state arrives through
 * IObserver<bool>.OnNext. Connected and BusyFlag together decide whether the context menu is
 * available. Static members shared by every instance hold the user and device name dictionaries,
 * an event service, and the Ctrl-click multi-select state used by the IsSelected setter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.State;
using ResourceLibrary.Properties;
using RubiconServer.ConfigFiles;
using RubiconServer.Utils;
using ValreVia.UI.Models.Interfaces;
using ContextMenu = System.Windows.Controls.ContextMenu;

namespace ValreVia.UI.Models
{
    internal abstract class RubiconVisualObjectBase : BindableBase, IObserver<bool>, IRubiconVisualObject
    {
        internal const int IDOFFSET = 0x030, NDOFFSET = 0x020, USEROFFSET = 0x020;
        /// <summary>
        /// A WPF pack URI prefix for images in the ResourceLibrary assembly. The Img setter appends
        /// a file name to it.
        /// </summary>
        internal const string IMGPATHPATTERN = "pack://application:,,,/ResourceLibrary;component/Images/";

        #region Fields
        private StateContext _stateContext;
        private string _hint, _statusInfo;
        private Uri _imgUri;
        private string _name;
        private bool _isSelected;
        private bool _isExpanded;
        private Visibility _visibility;
        private bool _connected;
        #endregion

        #region Commands
        public abstract bool CanDelete { get; }
        public DelegateCommand WriteConfigurationCommand => _writeConfigurationCommand ??= new DelegateCommand(writeConfiguration);
        /// <summary>
        /// Wraps the Task-returning WriteConfiguration for a void command. The Task is dropped, so
        /// the command does not wait for the write to finish.
        /// </summary>
        private void writeConfiguration() => WriteConfiguration();

        public DelegateCommand ReadConfigurationCommand => _readConfigurationCommand ??= new DelegateCommand(ReadConfiguration);

        public DelegateCommand RemoveConfigurationCommand => _removeConfigurationCommand ??= new DelegateCommand(RemoveConfiguration);
        public DelegateCommand CloneCommand => _cloneCommand ??= new DelegateCommand(CreateClone);

        public DelegateCommand GetHelpCommand => _getHelpCommand ??= new DelegateCommand(GetHelp);

        public DelegateCommand<object> RaiseChangesCommand => _raiseChangesCommand ??= new DelegateCommand<object>(RaiseChanges);

        /// <summary>
        /// CanExecute reads CanDelete each time the command is queried.
        /// </summary>
        public DelegateCommand DeleteCommand => _deleteCommand ??=
            new DelegateCommand(Delete, () => CanDelete);

        /// <summary>
        /// A getter-only property with no backing field here, so it is null unless a subclass
        /// overrides it.
        /// </summary>
        public virtual DelegateCommand CreateChildCommand { get; }
        private DelegateCommand _cloneCommand;
        private DelegateCommand _getHelpCommand;
        private DelegateCommand<object> _raiseChangesCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _readConfigurationCommand;
        private DelegateCommand _removeConfigurationCommand;
        private DelegateCommand _writeConfigurationCommand;
        #endregion

        public abstract Guid PPKId { get; }
        public abstract AdditionalParamsManager AdditionalParamsManager { get; }

        public abstract void ReadConfiguration();
        protected abstract void RemoveConfiguration();
        public abstract Task WriteConfiguration();
        public abstract void Delete();


        /// <summary>
        /// True only while the object is connected and no read or write is running.
        /// </summary>
        public bool ContextMenuAvalaible => Connected && !BusyFlag;
        private bool _busyFlag;
        public bool BusyFlag
        {
            get => _busyFlag;
            // The setter raises change notification for ContextMenuAvalaible, which derives from
            // this flag, but not for BusyFlag itself.
            protected set { _busyFlag = value; RaisePropertyChanged(nameof(ContextMenuAvalaible)); }
        }

        public Guid ID { get; protected set; }
        internal static Dictionary<ulong, string> AllUsersNames { get; }
        internal static Dictionary<ulong, string> AllDevicesNames { get; }
        internal static EventService EventService { get; }
        /// <summary>
        /// Compares exact runtime types, so a subclass of the type that started multi-select cannot
        /// join it.
        /// </summary>
        public bool CanMultiSelect => GetType() == MultiSelect.SelectionObjectType;
        public Visibility Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        public StateContext StateContext
        {
            get => _stateContext;
            set => SetProperty(ref _stateContext, value);
        }
        public string StatusInfo
        {
            get => _statusInfo;
            set => SetProperty(ref _statusInfo, value);
        }
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                // With left Ctrl held, an IMultiSelect item turns multi-select mode on if it is
                // off and records its own type as the allowed type. After that, deselect requests
                // and items of another type leave the selection unchanged.
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    if (this is IMultiSelect)
                    {
                        if (!MultiSelect.IsMultiSelectMode)
                        {
                            MultiSelect.IsMultiSelectMode = true;
                            MultiSelect.SelectionObjectType = GetType();
                            MultiSelectModeSelectedItems.Add(this);
                        }
                        if (!value || !CanMultiSelect) { return; }
                        SetProperty(ref _isSelected, true);
                        MultiSelectModeSelectedItems.Add(this);
                        return;
                    }
                    else
                    if (!MultiSelect.IsMultiSelectMode)
                    {
                        SetProperty(ref _isSelected, value);
                        return;
                    }
                }
                else
                {
                    // Without Ctrl, any active multi-select ends first. Each collected item is set
                    // to false through this setter, and because mode is already off, each one
                    // takes the plain branch. The list is then cleared before this item's value is
                    // applied.
                    if (MultiSelect.IsMultiSelectMode && MultiSelectModeSelectedItems is not null)
                    {
                        MultiSelect.IsMultiSelectMode = false;
                        if (MultiSelectModeSelectedItems.Count > 0)
                        {
                            MultiSelectModeSelectedItems.ForEach(a => { a.IsSelected = false; });
                            MultiSelectModeSelectedItems.Clear();
                        }
                    }
                    SetProperty(ref _isSelected, value);
                }
            }
        }

        /// <summary>
        /// True when the runtime type implements IChildren.
        /// </summary>
        public bool HasChildren => this is IChildren;

        protected static List<RubiconVisualObjectBase> MultiSelectModeSelectedItems { get; }
        internal static MultiSelectModeHelper MultiSelect { get; }

        /// <summary>
        /// Raised by the Connected setter after its property notifications.
        /// </summary>
        protected event EventHandler _changConnected;
        public bool Connected
        {
            get => _connected;
            set
            {
                // The lines after SetProperty run on every assignment, even when the value does
                // not change, so the trace, the notification and the event all fire each time.
                SetProperty(ref _connected, value);
                Trace.WriteLine($"connected {value}, busy - {BusyFlag}");
                RaisePropertyChanged(nameof(ContextMenuAvalaible));
                _changConnected?.Invoke(this, new EventArgs());
            }
        }

        public virtual ContextMenu ContextMenu { get; protected set; }

        public virtual string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string Hint
        {
            get => _hint;
            set => SetProperty(ref _hint, value);
        }
        public Uri ImgUri
        {
            get => _imgUri;
            set => SetProperty(ref _imgUri, value);
        }

        /// <summary>
        /// A write-only property. For example, "x.png" becomes IMGPATHPATTERN followed by "x.png".
        /// </summary>
        public string Img
        {
            set { ImgUri = new Uri(IMGPATHPATTERN + value, UriKind.RelativeOrAbsolute); }
        }

        public IDisposable UnSubscriber { get; set; }

        protected RubiconVisualObjectBase()
        {
            // Each instance gets its own StateContext bound to itself, starts visible, and gets a
            // new random ID.
            StateContext = new StateContext(this);
            Visibility = Visibility.Visible;
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// Runs once for the type, and creates the collections and services that all instances
        /// share.
        /// </summary>
        static RubiconVisualObjectBase()
        {
            AllUsersNames = new Dictionary<ulong, string>();
            AllDevicesNames = new Dictionary<ulong, string>();
            EventService = EventService.GetEventService();
            MultiSelectModeSelectedItems = new List<RubiconVisualObjectBase>();
            MultiSelect = new MultiSelectModeHelper();
        }

        #region IObserver

        public void OnNext(bool value)
        {
            // Values pushed by the connection subscription set Connected, which in turn raises the
            // menu-availability change and _changConnected.
            Connected = value;
        }
        public void OnError(Exception error) { }
        public void OnCompleted() { }

        public void ChangeImg(string uri)
        {
            // Unlike Img, the given string is used as a relative URI without the image prefix.
            ImgUri = new Uri(uri, UriKind.Relative);
        }

        public virtual void UpdateNameInDictionary() { }

        protected virtual void OnChangedState() { }

        public virtual void ApplyChanges() { }

        public virtual ICongigFile GetFile() => null;

        protected virtual object GetValueFromCFG(string propName) => null;
        #endregion

        #region Commands
        protected virtual void CreateClone() { }
        public virtual void GetHelp() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnInit() { }
        protected virtual void RaiseChanges(object prop = null) { }
        #endregion
        /// <summary>
        /// Returns false without asking when CanDelete is false. Otherwise result starts true and
        /// the dialog callback overwrites it with whether Yes or OK was chosen, and the method
        /// returns whatever result holds when ShowConfirmDialog returns.
        /// </summary>
        public virtual bool AllowDelete()
        {
            if (!CanDelete) { return false; }
            var result = true;
            DialogWindowService.ShowConfirmDialog(Notifications.RemoveWarning, res =>
            {
                result = res.Result is Prism.Services.Dialogs.ButtonResult.Yes or Prism.Services.Dialogs.ButtonResult.OK;
            }, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return result;
        }
    }
}
