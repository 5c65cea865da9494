/*
 * View model for one address wire of a panel or KA2 device, exposing its addressable elements
 * (SNElement) for editing, search, status display and area lookup. Every add, remove, clear or
 * search result changes both the bound AUDevices collection and CFG.AUDevices, so the two lists
 * hold the same element instances. Edits go through RaiseChanges, which marks the owner as unsaved
 * and then rechecks duplicate addresses. Selecting an element looks up, through TreeHelper, the
 * areas whose children point at that element's address on this wire. Statuses arrive through
 * ShowStatuses, which picks the PPK1 or PPK2 module entry for this panel and passes it to
 * StatusTracker.
 */
namespace ValreVia.UI.Models.Children
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Helpers;
    using Interfaces;
    using Models.Objects;
    using Models.Objects.SU;
    using Models.Statuses;
    using Prism.Commands;
    using Prism.Services.Dialogs;
    using ResourceLibrary.Utils;
    using ValreVia.UI.Statuses;
    using RubiconServer;
    using RubiconServer.Configurations.AddressWires;
    using RubiconServer.ConfigFiles;
    using RubiconServer.Enums;
    using RubiconServer.Extensions;
    using RubiconServer.Structs;
    using RubiconServer.Utils;

    /// <summary>
    /// Шлейф
    /// </summary>
    internal sealed class WireVM : RubiconObject<WireSettings>, IStatus
    {
        #region Конструктор

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="WireVM"/>.
        /// </summary>
        /// <param name="cfg">Конфигурация</param>
        /// <param name="ppkid">Id PPK</param>
        /// <param name="parentType">Тип устройства</param>
        public WireVM(WireSettings cfg, Guid ppkid, NetDevType parentType)
            : base(cfg, ppkid)
        {
            // ParentType must be set before init, because init and RaiseChanges both branch on it.
            ParentType = parentType;
            init();
        }

        #endregion

        #region Поля

        /// <summary>
        /// The collection bound in the UI. It is built as a copy of CFG.AUDevices, so each later
        /// change must be applied to both lists.
        /// </summary>
        private ObservableCollection<SNElement> _auDevices;
        private DelegateCommand _addAUCommand;
        private DelegateCommand _startFindCommand;
        private DelegateCommand _removeAU;
        private DelegateCommand _clearCommand;
        private DelegateCommand<SNElement> _showSettingsCommand;
        private SNElement _selectedAu;
        /// <summary>
        /// Cache of related areas, keyed by element. Selecting the same element again clears and
        /// refills its existing collection rather than creating a new one. Entries are never
        /// removed from the cache.
        /// </summary>
        private readonly Dictionary<SNElement, ObservableCollection<AreaVM>> _relatedAreasDict = new Dictionary<SNElement, ObservableCollection<AreaVM>>();
        private IEnumerable<AreaVM> _relatedAreas = new List<AreaVM>();
        private DelegateCommand _areaClickCommand;
        /// <summary>
        /// Image shown when there is no status, and restored by ResetStatuses.
        /// </summary>
        private static readonly string _defaultUri = "AddressWire.png";
        private bool _areasIsExpanded;
        private bool _settingsIsExpanded;

        #endregion

        #region Свойства

        /// <summary>
        /// Свойство команды выбора связанной зоны представления
        /// </summary>
        public DelegateCommand AreaClickCommand =>
            _areaClickCommand ?? (_areaClickCommand = new DelegateCommand(areaClick));

        /// <summary>
        /// Тип устройства
        /// </summary>
        public NetDevType ParentType { get; }

        /// <summary>
        /// Свойство, значение которого указывает, открыто ли дерево настроек
        /// </summary>
        public bool SettingsIsExpanded
        {
            get => _settingsIsExpanded;
            set => SetProperty(ref _settingsIsExpanded, value);
        }

        /// <summary>
        /// Свойство, значение которого указывает, открыто ли дерево зон представления
        /// </summary>
        public bool AreasIsExpanded
        {
            get => _areasIsExpanded;
            set => SetProperty(ref _areasIsExpanded, value);
        }

        /// <summary>
        /// A wire is never offered for deletion from the tree.
        /// </summary>
        public override bool CanDelete => false;

        /// <summary>
        /// Свойство Id файла
        /// </summary>
        public override FileID FileID =>
            WireNumber == 1 ? FileID.WIRE1 : FileID.WIRE2;

        /// <summary>
        /// Свойство выбранного ан-ого элемента
        /// </summary>
        public SNElement SelectedAU
        {
            get => _selectedAu;
            set
            {
                // The field is stored before the null check, so a null selection still clears the
                // selection and gives an empty RelatedAreas.
                _selectedAu = value;
                if (value is null)
                {
                    RelatedAreas = new List<AreaVM>();
                    return;
                }

                if (!_relatedAreasDict.ContainsKey(value))
                {
                    _relatedAreasDict.Add(value, new ObservableCollection<AreaVM>());
                }
                else
                {
                    _relatedAreasDict[value].Clear();
                }

                // The net device whose children include this wire's ID. A null result means the
                // wire sits directly on the panel, and the other matching rule is used.
                var netDevice =
                    TreeHelper.GetNetDevices(PPKId)
                        .FirstOrDefault(x => x.ContainsChild(ID));
                var areas = TreeHelper.GetAreas(PPKId);
                foreach (var area in areas)
                {
                    if (!(netDevice is null))
                    {
                        if (area.Children.Any(x => checkSnElement(x, value, netDevice)))
                        {
                            _relatedAreasDict[value].Add(area);
                            // The area is already recorded for this element, so the checks below
                            // are skipped for it.
                            continue;
                        }
                    }

                    if (netDevice is null)
                    {
                        if (area.Children.Any(x => checkSnElement(x, value)))
                        {
                            _relatedAreasDict[value].Add(area);
                        }
                    }
                }

                // Publishes the cached collection, so later refills for this element show up in
                // the bound view.
                RelatedAreas = _relatedAreasDict[value];
            }
        }

        /// <summary>
        /// Rule for a wire directly on the panel: the TCO must match the address and line, and it
        /// must belong to a PPK device.
        /// </summary>
        private bool checkSnElement(TCOVM tcovm, SNElement sNElement)
        {
            var tcoAddress = tcovm.Config.ObjSNID.ID.GetAddressFromSNID();
            var tcoLine = tcovm.Config.ObjSNID.ID.AddrGetLineNumber();
            return tcoAddress == sNElement.Address &&
                   WireNumber == tcoLine
                   && tcovm.CFG.DeviceID.DeviceType == NetDevType.PPK;
        }

        /// <summary>
        /// Rule for a wire on a net device: besides the address and line, the TCO's device serial
        /// number and type must equal those of that net device.
        /// </summary>
        private bool checkSnElement(TCOVM tcovm, SNElement sNElement, NetDeviceVM netDevice)
        {
            var tcoAddress = tcovm.Config.ObjSNID.ID.GetAddressFromSNID();
            var tcoLine = tcovm.Config.ObjSNID.ID.AddrGetLineNumber();
            return tcoAddress == sNElement.Address &&
                   WireNumber == tcoLine && tcovm.CFG.DeviceID.SerialNumber == netDevice.SerialNumber &&
                   tcovm.CFG.DeviceID.DeviceType == netDevice.CFG.Type;
        }

        /// <summary>
        /// Менеджер отслеживания статусов шлейфа
        /// </summary>
        public StatusTrackerBase<WireVM> StatusTracker { get; private set; }

        /// <summary>
        /// Свойство связанных зон
        /// </summary>
        public IEnumerable<AreaVM> RelatedAreas
        {
            get => _relatedAreas;
            set => SetProperty(ref _relatedAreas, value);
        }

        /// <summary>
        /// Свойство выбранной зоны
        /// </summary>
        public AreaVM SelectedArea { get; set; }

        /// <summary>
        /// Свойство наименования
        /// </summary>
        public override string Name => $"Шлейф {WireNumber}";

        /// <summary>
        /// Свойство номера Шлейфа
        /// </summary>
        public byte WireNumber => CFG.WireNumber;

        /// <summary>
        /// Свойство команды начала поиска ан-ых устройств
        /// </summary>
        public DelegateCommand StartFindCommand =>
            _startFindCommand ??
            (_startFindCommand = new DelegateCommand(startFind, canStartFind).ObservesProperty(() => Connected));

        /// <summary>
        /// Свойство команды удаления ан-ого элемента из коллекции
        /// </summary>
        public DelegateCommand RemoveAUCommand => _removeAU ?? (_removeAU = new DelegateCommand(removeAU));

        /// <summary>
        /// Свойство команды отображения дополнительных настроек ан-ого устройства
        /// </summary>
        public DelegateCommand<SNElement> ShowSettingsCommand =>
            _showSettingsCommand ?? (_showSettingsCommand = new DelegateCommand<SNElement>(showSettings));

        /// <summary>
        /// Свойство команды добавления ан-ого элемента
        /// </summary>
        public DelegateCommand AddAUCommand => _addAUCommand ?? (_addAUCommand = new DelegateCommand(addAU));

        /// <summary>
        /// Свойство команды очистки коллекции ан-ых устройств
        /// </summary>
        public DelegateCommand ClearCommand => _clearCommand ?? (_clearCommand = new DelegateCommand(clearDevices));

        /// <summary>
        /// Свойство коллекции ан-ых устройств
        /// </summary>
        public ObservableCollection<SNElement> AUDevices
        {
            get => _auDevices;
            set => SetProperty(ref _auDevices, value);
        }

        #endregion

        #region Методы

        public override async Task WriteConfiguration()
        {
            // The UI list is copied into the config before the base write runs.
            ApplyChanges();
            await base.WriteConfiguration();
            var ppk = TreeHelper.GetPPK(PPKId);
            var sn = ppk.SerialNumber;
            // After the write, progress is reported from 0 to 100 at 1.5-second intervals. That
            // gives 101 reports over about 151 seconds, keyed by the panel's serial number.
            for (var i = 0; i <= 100; i++)
            {
                EventService.RaiseShowProgress(sn, "Запись аш", i);
                await Task.Delay(1500);
            }
        }

        /// <summary>
        /// Очистка коллекции ан-ых устройств
        /// </summary>
        public void ClearDevices()
        {
            AUDevices.Clear();
            // The config list is cleared separately, because AUDevices holds a copy of it, not the
            // same list.
            CFG.AUDevices.Clear();
        }

        /// <summary>
        /// Применение изменений
        /// </summary>
        public override void ApplyChanges()
        {
            CFG.Save();
            // CFG.AUDevices is replaced with a new list built from the current UI order.
            CFG.AUDevices = AUDevices.ToList();
        }

        /// <summary>
        /// Получение файла 
        /// </summary>
        /// <returns><see cref="WireSettingsFile"/>.</returns>
        public override ICongigFile GetFile() => new WireSettingsFile(CFG);

        /// <summary>
        /// Сброс статусов
        /// </summary>
        public void ResetStatuses()
        {
            // Clears both the hint and the status text, then restores the default image.
            Hint = StatusInfo = string.Empty;
            Img = _defaultUri;
        }

        /// <summary>
        /// Выставление статусов
        /// </summary>
        /// <param name="statusesCollection">Коллекция статусов</param>
        public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
        {
            // The statuses are materialized once, because the sequence may be searched more than
            // once.
            var statuses = statusesCollection.ToList();
            var ppkid = TreeHelper.GetPPKComplexID(PPKId);
            // Wire 1 reads the status of module PPK1, and any other wire number reads PPK2. The
            // entry must also carry this panel's complex ID as its serial number. If nothing
            // matches, the tracker keeps its old values and no image update is raised.
            if (WireNumber == 1)
            {
                var result =
                    statuses.FirstOrDefault(s => s.ObjSNID.ID.Equals((ushort)ModuleType.PPK1)
                        && ppkid.Equals(s.ObjSNID.SerialNumber));
                if (result is null)
                {
                    return;
                }

                StatusTracker.ErrorCode = result.ErrorCode;
                StatusTracker.Status = result.Status;
            }
            else
            {
                var result =
                    statuses.FirstOrDefault(s => s.ObjSNID.ID.Equals((ushort)ModuleType.PPK2)
                        && ppkid.Equals(s.ObjSNID.SerialNumber));
                if (result is null)
                {
                    return;
                }

                StatusTracker.ErrorCode = result.ErrorCode;
                StatusTracker.Status = result.Status;
            }

            // ImgUri is re-notified so the UI picks up the image that follows from the new tracker
            // state.
            RaisePropertyChanged(nameof(ImgUri));
        }

        protected override Task<ICmdResponce<WireSettings>> readConfiguration()
        {
            // As with FileID, wire 1 maps to Wire1 and every other number maps to Wire2.
            return WireNumber == 1 ? RubiconConnection.Read.Wire1() : RubiconConnection.Read.Wire2();
        }

        protected override void OnUpdate()
        {
            // A new collection instance is created from the freshly read config, and SetProperty
            // notifies the bindings of the replacement.
            AUDevices = new ObservableCollection<SNElement>(CFG.AUDevices);
        }

        protected override void OnInit()
        {
            OnUpdate();
        }

        /// <summary>
        /// Метод события отсылки уведомления об изменениях
        /// Переопределен из <see cref="RubiconObject{TConfig}"/>
        /// </summary>
        /// <param name="property">Вызывающий элемент</param>
        protected override void RaiseChanges(object property = null)
        {
            // For a wire under a KA2, the KA2 device, not the wire, is marked NOTSAVED and
            // registered in App.ChangedObjects. If that device is not found, the method returns
            // before the duplicate check.
            if (ParentType == NetDevType.KA2)
            {
                var ka2 = TreeHelper.GetKA2ByWireID(PPKId, ID);
                if (ka2 is null)
                {
                    return;
                }

                ka2.StateContext.ChangeState(ObjectState.NOTSAVED);
                App.ChangedObjects.Add(PPKId, ka2);
            }
            else
            {
                base.RaiseChanges(property);
            }

            // The duplicate check runs only when the edited control's property name is "Address".
            // Calls without an element, such as those from add or remove, return here.
            var itemname = Helpers.Utils.GetChangedPropertyName(property as FrameworkElement);
            if (string.IsNullOrEmpty(itemname) || !itemname.Equals("Address"))
            {
                return;
            }

            // Example: with addresses 3, 3 and 7, both elements with address 3 are flagged. Flags
            // are cleared only when the list has no duplicates at all.
            var duplicates = RubiconServer.Utils.Utils.GetDublicates(AUDevices).ToList();

            if (duplicates.Any())
            {
                duplicates.ForEach(d => d.IsDoubler = true);
            }
            else
            {
                foreach (var item in AUDevices.Where(au => au.IsDoubler))
                {
                    item.IsDoubler = false;
                }
            }
        }

        private void init()
        {
            // A missing config is replaced by default settings, so the code below can read
            // CFG.AUDevices.
            CFG ??= new WireSettings();
            StatusTracker = new WireStatusTracker(this);
            Img = _defaultUri;
            AUDevices = new ObservableCollection<SNElement>(CFG.AUDevices);
            if (ParentType == NetDevType.KA2)
            {
                // Wires under a KA2 get a disabled, hidden menu. All other wires share the
                // application's "BaseContextMenu" resource.
                ContextMenu = new ContextMenu { IsEnabled = false, Visibility = Visibility.Collapsed };
            }
            else
            {
                ContextMenu = (ContextMenu)Application.Current.Resources["BaseContextMenu"];
            }
        }

        private void addAU()
        {
            // Adding is refused once the list already holds more than 255 elements.
            if (AUDevices.Count > 255)
            {
                return;
            }

            // The new element's address is chosen by Helper.FindEmptyId from the addresses already
            // in use.
            var id = Helper.FindEmptyId(AUDevices.Select(a => a.Address));
            var snElement = new SNElement(AUType.TCO)
            {
                Address = id,
                Description = "name",
                IsSelected = true,
                SerialNumber = 1
            };

            // The previous selection is cleared so that the new element is the one shown as
            // selected. SelectedAU itself is not changed here.
            if (SelectedAU != null)
            {
                SelectedAU.IsSelected = false;
            }

            // The element goes to the top of the UI list but to the end of the config list.
            // ApplyChanges later rewrites the config list in UI order.
            AUDevices.Insert(0, snElement);
            CFG.AUDevices.Add(snElement);
            RaiseChanges();
        }

        private void removeAU()
        {
            // A snapshot is taken with ToList, because removing items from an ObservableCollection
            // while enumerating it throws.
            foreach (var item in AUDevices.Where(au => au.IsSelected).ToList())
            {
                AUDevices.Remove(item);
                CFG.AUDevices.Remove(item);
            }

            RaiseChanges();
        }

        /// <summary>
        /// StartFindCommand observes Connected, so the command's enabled state follows the
        /// connection.
        /// </summary>
        private bool canStartFind() => Connected;

        private void startFind()
        {
            // The search dialog gets the serial numbers already present and a device label: PPK
            // parents get one label and every other parent type gets the KA2 label. It also gets
            // the HID and connection taken from the panel tree.
            var searchingParams = new AUSearchingParams
            {
                ExistAUs = AUDevices.Select(au => au.SerialNumber),
                DeviceName = ParentType == NetDevType.PPK ? "ППК" : "КА2",
                WireNumber = WireNumber,
                HID = TreeHelper.GetHID(PPKId, this),
                Connection = TreeHelper.GetConnection(PPKId)
            };

            DialogWindowService.ShowFindAUSerialsDialog(searchingParams, onFindDialogClosed);
        }

        private void showSettings(SNElement snElement)
        {
            if (snElement is null)
            {
                return;
            }

            // The dialog edits the element's own settings object. Changes are reported only when
            // the dialog closes with OK.
            DialogWindowService.ShowAddAUWireSettings(snElement.CFG, snElement.Type, res =>
            {
                if (res.Result != ButtonResult.OK)
                {
                    return;
                }

                res.Parameters.GetValue<object>("AUSettings");
                RaiseChanges();
            });
        }

        private void onFindDialogClosed(IDialogResult res)
        {
            if (res.Result != ButtonResult.OK)
            {
                return;
            }

            // An empty search result leaves the current list untouched.
            var list = res.Parameters.GetValue<IEnumerable<SNIDElement>>("NewAUDevices").ToList();
            if (!list.Any())
            {
                return;
            }

            // A non-empty result replaces the whole list. Each element's address is derived from
            // its SNID.
            AUDevices.Clear();
            CFG.AUDevices.Clear();
            foreach (var e in list)
            {
                var element = new SNElement(e.Type)
                {
                    SerialNumber = e.SerialNumber,
                    Description = e.AUName,
                    Address = e.Snid.ID.GetAddressFromSNID()
                };
                AUDevices.Add(element);
                CFG.AUDevices.Add(element);
            }

            RaiseChanges();
        }

        private void clearDevices()
        {
            // Clears both lists, then marks the owner as changed.
            ClearDevices();
            RaiseChanges();
        }

        private void areaClick()
        {
            // Without a selected area nothing happens. Otherwise the area's IsSelected flag is
            // set, which the tree can use to select it.
            if (SelectedArea is null)
            {
                return;
            }

            SelectedArea.IsSelected = true;
        }

        #endregion
    }
}
