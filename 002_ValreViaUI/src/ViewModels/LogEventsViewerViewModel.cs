/*
 * Collects log events raised through the shared OnRaisedLogEvent command into a bindable list and
 * lets the view clear it.
 */
using Prism.Commands;
using Prism.Mvvm;
using ValreVia.UI.Helpers;
using ResourceLibrary.Utils;
using System.Collections.ObjectModel;

namespace ValreVia.UI.ViewModels
{
    class LogEventsViewerViewModel : BindableBase
    {
        public ObservableCollection<RubiconLogEvent> Events { get; set; }
        private DelegateCommand<RubiconLogEvent> _onRaisedEventCommand;
        private DelegateCommand _clearLogsCommand;

        public DelegateCommand<RubiconLogEvent> OnRaisedEventCommand => _onRaisedEventCommand ?? (_onRaisedEventCommand = new DelegateCommand<RubiconLogEvent>(onRaisedEvent));

        public DelegateCommand ClearLogsCommand => _clearLogsCommand ?? (_clearLogsCommand = new DelegateCommand(clearLogs));

        public LogEventsViewerViewModel()
        {
            Events = new ObservableCollection<RubiconLogEvent>();
            // Registering in the constructor means this instance receives every log event raised
            // from then on.
            ApplicationCommands.OnRaisedLogEvent.RegisterCommand(OnRaisedEventCommand);
        }
        private void onRaisedEvent(RubiconLogEvent ev)
        {
            // Inserting at index 0 keeps the newest event at the top.
            Events.Insert(0, ev);
        }

        private void clearLogs()
        {
            Events.Clear();
        }
    }
}
