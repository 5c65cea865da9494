/*
 * Runs a search for addressable devices on one connection as a Prism dialog. Opening reads the
 * search parameters, subscribes to the shared event service and starts the search; closing stops
 * it and unsubscribes. The connection's find-state event drives IsSearching and the status text.
 * Each batch of serials is added to the bound list only while IsSearching is true, and serials
 * missing from the known ones are counted as new. Accept returns the selected devices to the
 * caller, and Close returns Cancel.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models;
using RubiconServer;
using RubiconServer.SNIDs;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;

namespace ValreVia.UI.ViewModels
{
    public class FindAUSerialsWindowViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Recreated each time the dialog opens, and cleared by startSearch, so it must exist
        /// before the first search starts.
        /// </summary>
        private ObservableCollection<SNIDElement> _findedAUDevices;

        /// <summary>
        /// Dispatcher of the thread that constructed the view model; onSerialsFinded uses it so the
        /// bound list and text change on that thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private string _findedAUTextInfo;
        /// <summary>
        /// {0} is the total number of devices found so far and {1} is how many of them are not in
        /// ExistAUs.
        /// </summary>
        private readonly string _textInfoPattern = "Найденные устройства: {0} (новых {1})";
        /// <summary>
        /// Set only by the find-state event and by stopSearch; startSearch never sets it, so its
        /// guard relies on the event having already arrived.
        /// </summary>
        private bool _isSearching;

        private readonly EventService _eventService = EventService.GetEventService();
        private bool _checkAll;

        /// <summary>
        /// Reset on open and on every stop; unlike the device list, startSearch does not reset it.
        /// </summary>
        private int _newAUDevicesCount;

        private string _info;
        
        /// <summary>
        /// Командыы
        /// </summary>

        #region Commands

        private DelegateCommand _accept;
        private AUSearchingParams _searchParams;
        private DelegateCommand _startSearch;
        private DelegateCommand _stopSearchCommand;
        private DelegateCommand _closeCommand;
        #endregion
        public event Action<IDialogResult> RequestClose;

        public AUSearchingParams SearchParams
        {
            get => _searchParams;
            set => SetProperty(ref _searchParams, value);
        }

        public FindAUSerialsWindowViewModel()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public DelegateCommand AcceptCommand => 
            _accept ?? (_accept = new DelegateCommand(accept));

        public DelegateCommand StartSearchCommand => 
            _startSearch ?? (_startSearch = new DelegateCommand(startSearch));

        public DelegateCommand StopSearchCommand => 
            _stopSearchCommand ?? (_stopSearchCommand = new DelegateCommand(stopSearch));

        public DelegateCommand CloseCommand => 
            _closeCommand ?? (_closeCommand = new DelegateCommand(close));

        public string Info
        {
            get => _info;
            set => SetProperty(ref _info, value);
        }

        public bool CheckAll
        {
            get => _checkAll;
            set
            {
                // Every current item takes the new value first, so rows bound to IsSelected update
                // even when the flag is unchanged and SetProperty raises no notification.
                foreach (SNIDElement au in FindedAUDevices)
                    au.IsSelected = value;

                SetProperty(ref _checkAll, value);
            }
        }

        public string Title => "Поиск адресных устройств";

        public string FindedAUTextInfo
        {
            get => _findedAUTextInfo;
            set => SetProperty(ref _findedAUTextInfo, value);
        }

        public IDeviceConnection DeviceConnection { get; set; }
        public ObservableCollection<SNIDElement> FindedAUDevices
        {
            get => _findedAUDevices;
            set => SetProperty(ref _findedAUDevices, value);
        }

        public bool IsSearching
        {
            get => _isSearching;
            set => SetProperty(ref _isSearching, value);
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Stopping first makes onSerialsFinded ignore any batch that arrives after closing.
            stopSearch();

            // The service holds these delegates, so without removing them it would keep calling
            // this closed dialog's handlers.
            _eventService.OnNewSerialsFinded -= onSerialsFinded;
            _eventService.FindStateChanged -= rubiconConnection_FindStateChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            SearchParams = parameters.GetValue<AUSearchingParams>("SearchAUsParams");
            DeviceConnection = SearchParams.Connection;

            // Subscribing before startSearch means no state change or batch raised by the new
            // search is missed.
            _eventService.OnNewSerialsFinded += onSerialsFinded;
            _eventService.FindStateChanged += rubiconConnection_FindStateChanged;

            // The list has to exist before startSearch runs, because startSearch calls Clear on
            // it.
            FindedAUDevices = new ObservableCollection<SNIDElement>();
            _newAUDevicesCount = 0;

            startSearch();
        }

        /// <summary>
        /// The id argument is ignored; true only updates IsSearching and the text, while false also
        /// runs stopSearch, which resets the new-device count.
        /// </summary>
        private void rubiconConnection_FindStateChanged(bool state, ulong id)
        {
            IsSearching = state;

            if (state)
            {
                Info = "Идёт поиск адресных устройств. Дождитесь окончания";
                return;
            }

            stopSearch();
            Info = "Поиск окончен";
        }

        private void stopSearch()
        {
            // Only the local flag changes and nothing is sent to the connection, but
            // onSerialsFinded drops every later batch because it checks this flag.
            if (IsSearching)
            {
                IsSearching = false;
            }

            _newAUDevicesCount = 0;
        }

        private async void startSearch()
        {
            if (IsSearching)
            {
                return;
            }

            Info = "Инициализация поиска...";
            FindedAUDevices.Clear();
            // WireNumber + 9 goes into the top four bits of a 16-bit value, so wire 1 gives 10 <<
            // 12 = 40960. The cast keeps only the low 16 bits, so a sum of 16 becomes 0. The await
            // covers only starting; results come back through the event service.
            await DeviceConnection.StartFindSerials(0, (ushort)((SearchParams.WireNumber + 9) << 12), SearchParams.HID.ComplexID);
        }

        private void onSerialsFinded(ulong id, RubiconServer.Structs.GetSerialsResponce getSerialsResponce)
        {
            Trace.WriteLine(">>>>> Serials found");

            // Batches that arrive outside an active search are discarded before any work is done
            // on the UI thread.
            if (!IsSearching)
            {
                return;
            }

            // Invoke blocks the calling thread until the dispatcher has applied the whole batch.
            _dispatcher.Invoke(() =>
            {
                IEnumerable<SNIDElement> devices = from snid in getSerialsResponce.Serials
                                                   select new SNIDElement(snid, true);

                foreach (SNIDElement au in devices)
                {
                    FindedAUDevices.Add(au);
                    // Serials are not deduplicated. For a batch A, B, C where only B is in
                    // ExistAUs, the total becomes 3 and the new count 2.
                    if (!SearchParams.ExistAUs.Contains(au.SerialNumber))
                    {
                        _newAUDevicesCount++;
                    }

                    // Refreshed after each device, so the text tracks progress within a batch.
                    FindedAUTextInfo = string.Format(_textInfoPattern, FindedAUDevices.Count.ToString(), _newAUDevicesCount.ToString());
                }
            });
        }

        private void accept()
        {
            // Where is deferred, so selection is read when the receiver enumerates the sequence,
            // not at this call.
            var newAUDevices = FindedAUDevices.Where(au => au.IsSelected);
            var param = new DialogParameters
            {
                { "NewAUDevices", newAUDevices }
            };

            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, param));
        }

        private void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
