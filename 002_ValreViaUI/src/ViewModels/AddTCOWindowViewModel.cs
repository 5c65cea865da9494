/*
 * Backs a Prism dialog in which the user picks TCO objects from one PPK and collects them in TCOs,
 * which confirm returns to the caller. OnDialogOpened loads the devices and areas of the PPK whose
 * Guid is passed in. Choosing a net device lists its system TCOs at once. Choosing a wire first
 * lists its AU devices, and the TCOs appear once an AU is chosen. Each list is built once per
 * device or AU and cached, and checking or unchecking an element adds or removes a TCOVM.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using ValreVia.UI.Helpers;
using ValreVia.UI.Helpers.Extensions;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace ValreVia.UI.ViewModels
{
	internal class AddTCOWindowViewModel : BindableBase, IDialogAware
	{
		private Guid _ppkid;

		/// <summary>
		/// Both caches hand back the same collection instance when a device or AU is chosen again,
		/// so the IsChecked and IsEnabled states set earlier are kept.
		/// </summary>
		private readonly Dictionary<ConfigObjectBase, ObservableCollection<CheckableElement>> _tcoNetDevicesCache;
		private readonly Dictionary<SNElement, ObservableCollection<CheckableElement>> _tcoAUCache;

		/// <summary>
		/// Gates ConfirmCommand so it needs at least one collected TCO; because it is computed,
		/// every add or remove raises a change named "_canClose" to make the command re-read it.
		/// </summary>
		private bool _canClose => TCOs != null && TCOs.Any();

		private IEnumerable<AreaVM> _areas;
		public IEnumerable<AreaVM> Areas
		{
			get => _areas;
			set => SetProperty(ref _areas, value);
		}

		private IEnumerable<NetDeviceVM> _netDevices;
		public IEnumerable<NetDeviceVM> NetDevices
		{
			get => _netDevices;
			set => SetProperty(ref _netDevices, value);
		}

		private RubiconVisualObjectBase _selected;
		public RubiconVisualObjectBase SelectedSU
		{
			get => _selected;
			set => SetProperty(ref _selected, value);
		}

		private ObservableCollection<CheckableElement> _selectedNetDeviceTCOs;
		public ObservableCollection<CheckableElement> DeviceTCOs
		{
			get => _selectedNetDeviceTCOs;
			set => SetProperty(ref _selectedNetDeviceTCOs, value);
		}

		private AreaVM _selectedArea;
		public AreaVM SelectedArea
		{
			get => _selectedArea;
			set => SetProperty(ref _selectedArea, value);
		}

		private IEnumerable<SNElement> _auDevices;
		public IEnumerable<SNElement> AUDevices
		{
			get => _auDevices;
			set => SetProperty(ref _auDevices, value);
		}

		private SNElement _selectedAU;
		public SNElement SelectedAU
		{
			get => _selectedAU;

			set
			{
				if (value != null)
				{
					// Reuses the list built for this AU; otherwise it fetches the AU's TCOs by the
					// current wire's number. The cast needs SelectedSU to be a WireVM, which holds
					// because AUDevices is only filled when a wire is picked.
					if (_tcoAUCache.ContainsKey(value))
					{
						DeviceTCOs = _tcoAUCache[value];
					}
					else
					{
						IEnumerable<TCO> cfgs = RubiconServer.Utils.Utils.GetTCOsBySis(value, ((WireVM)SelectedSU).WireNumber);

						DeviceTCOs = new ObservableCollection<CheckableElement>(createCheckableElements(cfgs));

						_tcoAUCache.Add(value, DeviceTCOs);
					}
				}

				// A null value, as set when a wire is picked, skips the lookup; the wire branch
				// clears DeviceTCOs itself.
				SetProperty(ref _selectedAU, value);
			}
		}

		private CheckableElement _selectedTCO;
		public CheckableElement SelectedTCO
		{
			get => _selectedTCO;
			set => SetProperty(ref _selectedTCO, value);
		}

		private ObservableCollection<TCOVM> _tcos;
		public ObservableCollection<TCOVM> TCOs
		{
			get => _tcos;
			set => SetProperty(ref _tcos, value);
		}

		private TCOSelectMode _multiAreaSelectMode;
		public TCOSelectMode MultiAreaSelectMode
		{
			get => _multiAreaSelectMode;
			set => SetProperty(ref _multiAreaSelectMode, value);
		}

		public IEnumerable<TCO> ExistsTCOs { get; private set; }

		public string Title { get; private set; }

		public event Action<IDialogResult> RequestClose;

		public DelegateCommand<TCOVM> RemoveTCOCommand { get; set; }

		private DelegateCommand _confirmCommand;
		public DelegateCommand ConfirmCommand => _confirmCommand ??
				(_confirmCommand = new DelegateCommand(confirm).ObservesCanExecute(
						() => _canClose));

		private DelegateCommand _cancelCommand;
		public DelegateCommand CancelCommand => _cancelCommand ??
				(_cancelCommand = new DelegateCommand(сancel));

		/// <summary>
		/// Per-area record of TCOVMs added outside Script mode; an area's list is created on the
		/// first check made while that area is selected.
		/// </summary>
		private readonly Dictionary<AreaVM, List<TCOVM>> _tcoDictionary = new Dictionary<AreaVM, List<TCOVM>>();
		private DelegateCommand<RubiconVisualObjectBase> _onSelectedChanged;
		public DelegateCommand<RubiconVisualObjectBase> OnSelectedChanged
		{
			get => _onSelectedChanged;
			set => _onSelectedChanged = value;
		}

		private DelegateCommand<CheckableElement> _elementChecked;
		public DelegateCommand<CheckableElement> ElementChecked
		{
			get => _elementChecked;
			set => _elementChecked = value;
		}

		private Visibility _addressWiresVisibility;
		public Visibility AddressWiresVisibility
		{
			get { return _addressWiresVisibility; }
			set { SetProperty(ref _addressWiresVisibility, value); }
		}

		#region Script only
		private Visibility _gridVisibility;
		public Visibility GridVisibility
		{
			get { return _gridVisibility; }
			set { SetProperty(ref _gridVisibility, value); }
		}
		#endregion

		public AddTCOWindowViewModel()
		{
			_tcoNetDevicesCache = new Dictionary<ConfigObjectBase, ObservableCollection<CheckableElement>>();
			_tcoAUCache = new Dictionary<SNElement, ObservableCollection<CheckableElement>>();

			DeviceTCOs = new ObservableCollection<CheckableElement>();

			OnSelectedChanged = new DelegateCommand<RubiconVisualObjectBase>(onSelectedChanged);

			ElementChecked = new DelegateCommand<CheckableElement>(elementChecked);

			RemoveTCOCommand = new DelegateCommand<TCOVM>(removeTCO);
		}

		public bool CanCloseDialog() => true;

		public void OnDialogClosed()
		{
		}

		public void OnDialogOpened(IDialogParameters parameters)
		{
			// Reads "PPKGuid" and "TcoSelectMode" here, and "AreaID" in OneArea mode.
			_ppkid = parameters.GetValue<Guid>("PPKGuid");

			PPKVM ppk = _ppkid.GetPPK();

			NetDevices = ppk.GetDevices();

			MultiAreaSelectMode = parameters.GetValue<TCOSelectMode>("TcoSelectMode");

			Areas = ppk.Areas.Children.ToList();
			// This query is deferred, so it walks the areas' current children each time it is
			// enumerated.
			ExistsTCOs = Areas.SelectMany(a => a.Children).Select(tco => tco.CFG);

			TCOs = new ObservableCollection<TCOVM>();

			switch (MultiAreaSelectMode)
			{
				case TCOSelectMode.OneArea:
					// In OneArea mode the area whose editor opened the dialog is the only target.
					SelectedArea = Areas.First(a => a.ID == parameters.GetValue<Guid>("AreaID"));
					Title = "Добавление ТС в область: " + SelectedArea.Name;
					AddressWiresVisibility = Visibility.Collapsed;
					break;

				case TCOSelectMode.MultiArea:
					Title = "Добавление ТС в области";
					// Starts on the first area; First throws when the PPK has no areas.
					SelectedArea = Areas.First();
					AddressWiresVisibility = Visibility.Collapsed;
					break;

				// Script mode sets neither SelectedArea nor Title, so elementChecked falls back to
				// Guid.Empty for the area.
				case TCOSelectMode.Script:
					AddressWiresVisibility = Visibility.Collapsed;
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private IEnumerable<CheckableElement> createCheckableElements(IEnumerable<TCO> tcos)
		{
			List<CheckableElement> checkableDeviceTCOs = new List<CheckableElement>();

			// The HID comes from SelectedSU, so both callers set it before building. Every TCO is
			// stamped with it in place, and the duplicate check below compares these stamped
			// values.
			HID deviceID = _ppkid.GetHID(SelectedSU);

			foreach (TCO tco in tcos)
			{
				tco.DeviceID = deviceID;

				CheckableElement checkableTco = new CheckableElement(tco.GetFirstName(), tco.ID)
				{
					TCO = tco,
					IsEnabled = true
				};

				// Отключаем возможность выбора, если данный ТС уже добавлен на какую либо область
				if (MultiAreaSelectMode != TCOSelectMode.Script && ExistsTCOs.FirstOrDefault(existTco => existTco.ID == tco.ID &&
						 existTco.DeviceID.DeviceType == tco.DeviceID.DeviceType && existTco.DeviceID.SerialNumber == tco.DeviceID.SerialNumber) != null)
				{
					// A match needs the same object ID, device type and serial number. Script mode
					// skips this check and leaves every entry selectable.
					checkableTco.IsEnabled = false;
					checkableTco.IsChecked = false;

					// Finds the area that holds the TCO, matching serial number and object SNID,
					// only to show that area's name next to the disabled entry.
					AreaVM area = Areas.FirstOrDefault(a => a.Children.Any(x => tco.DeviceID.SerialNumber == x.CFG.DeviceID.SerialNumber && tco.ID == x.Config.ObjSNID.ID));
					if (area != null)
					{
						checkableTco.Area = area.Name;
					}
				}

				checkableDeviceTCOs.Add(checkableTco);
			}

			return checkableDeviceTCOs;
		}

		private void onSelectedChanged(RubiconVisualObjectBase obj)
		{
			SelectedSU = obj;

			switch (obj)
			{
				// выбрать НУ
				case NetDeviceVM netDevice:
				{
					if (_tcoNetDevicesCache.ContainsKey(netDevice.CFG))
					{
						DeviceTCOs = _tcoNetDevicesCache[netDevice.CFG];

						AddressWiresVisibility = Visibility.Collapsed;

						break;
					}

					// Materialised once and then kept in the cache under the device config.
					IEnumerable<TCO> cfgs = netDevice.CFG.GetSystemTCOs().ToList();

					DeviceTCOs = new ObservableCollection<CheckableElement>(createCheckableElements(cfgs));

					_tcoNetDevicesCache.Add(netDevice.CFG, DeviceTCOs);

					AddressWiresVisibility = Visibility.Collapsed;
				}
				break;

				// выбрать УС
				case WireVM wire:
					// The TCO list stays empty until an AU is chosen through SelectedAU.
					AddressWiresVisibility = Visibility.Visible;
					AUDevices = wire.CFG.AUDevices;
					SelectedAU = null;
					DeviceTCOs = null;
					break;
			}
		}

		private void elementChecked(CheckableElement obj)
		{
			TCOVM tco = null;
			// Kept so that removeTCO can uncheck this element in Script mode.
			SelectedTCO = obj;
			if (obj.IsChecked)
			{
				if (MultiAreaSelectMode == TCOSelectMode.Script)
				{
					// Script mode collects one TCO: the grid is hidden after the first check and
					// made visible again by removeTCO.
					GridVisibility = Visibility.Collapsed;
					tco = new TCOVM(obj.TCO, SelectedArea?.ID ?? Guid.Empty, _ppkid, false)
					{
						Name = obj.Name
					};
				}
				else
				{
					if (!_tcoDictionary.ContainsKey(SelectedArea))
						_tcoDictionary.Add(SelectedArea, new List<TCOVM>());

					tco = new TCOVM(obj.TCO, SelectedArea.ID, _ppkid, false)
					{
						Name = obj.Name
					};
					_tcoDictionary[SelectedArea].Add(tco);
				}


				TCOs.Add(tco);
				RaisePropertyChanged("_canClose");

				return;
			}

			// The unchecked element is matched to its TCOVM by serial number and object ID; with
			// no match tco is null, nothing is removed and no list entry is touched.
			tco = TCOs.FirstOrDefault(x => x.CFG.DeviceID.SerialNumber == obj.TCO.DeviceID.SerialNumber && x.Config.ObjSNID.ID == obj.ID);

			removeTCO(tco);
			RaisePropertyChanged("_canClose");
		}

		private void removeTCO(TCOVM tco)
		{
			// Runs both when an element is unchecked and from RemoveTCOCommand.
			TCOs.Remove(tco);
			RaisePropertyChanged("_canClose");

			if (MultiAreaSelectMode == TCOSelectMode.Script)
			{
				GridVisibility = Visibility.Visible;
				// SelectedTCO is the element checked last, which in Script mode is the single
				// collected one.
				SelectedTCO.IsChecked = false;
			}

			// Также ищем выбранный в списке объекта с НУ и СУ
			if (tco != null && DeviceTCOs != null)
			{
				// When removal comes from the collected list, this clears the matching checkmark;
				// only the list currently shown in DeviceTCOs is searched.
				CheckableElement checkable = DeviceTCOs.FirstOrDefault(
					 x => x.TCO.DeviceID.SerialNumber == tco.CFG.DeviceID.SerialNumber &&
						  x.ID == tco.Config.ObjSNID.ID);

				if (checkable != null) checkable.IsChecked = false;
			}
		}

		private void confirm()
		{
			var parameters = new DialogParameters();
			// Outside Script mode the caller gets the whole TCOVM collection under "TCO". In
			// Script mode it gets only the first entry's TCO config, and First cannot throw here
			// because ConfirmCommand runs only while TCOs is non-empty.
			if (MultiAreaSelectMode != TCOSelectMode.Script)
			{
				parameters.Add("TCO", TCOs.AsEnumerable());
			}
			else
			{
				// Ожидается, что в коллекции только 1 объект.
				// Именно это гарантирует логика приложения. Но все равно получаем первый
				parameters.Add("TCO", TCOs.First().CFG);
			}

			var result = new DialogResult(ButtonResult.OK, parameters);
			RequestClose?.Invoke(result);
		}

		private void сancel()
		{
			// Cancel closes with no parameters.
			RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
		}
	}
}
