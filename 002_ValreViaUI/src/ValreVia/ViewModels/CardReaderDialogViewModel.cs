/*
 * Captures an identifier code from a chosen reader and returns it to the caller. OnDialogOpened
 * builds the reader list with a leading "Нет" entry of ID 0, creates Element and sets the title
 * for the reader interface. ReadCodeCommand then clears the code, starts a dot animation and
 * registers OnReadCodeCommand with ApplicationCommands.OnReadCode. Incoming LogEvents are filtered
 * by reader, decoded in onReadCode and applied in OnReadCode through the dispatcher captured at
 * construction. Element.Code also serves as the state: null while waiting, 0 when ready or after
 * an unsuccessful read, and nonzero once read. The can-execute checks follow this state.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using RubiconServer.Configurations.Users;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ReaderSettings = RubiconServer.Enums.ReaderInterface;

namespace ValreVia.ViewModels
{
    public class CardReaderDialogViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Source for the current wait animation; replaced on every read and cancelled when the
        /// dialog closes.
        /// </summary>
        private CancellationTokenSource _threadWaiting;
        private readonly Dispatcher _dispatcher;

        private IEnumerable<ComboBoxItem<SNID>> _readers;

        private DelegateCommand _readCodeCommand;
        private DelegateCommand _acceptCommand;
        private DelegateCommand _cancelComand;
        private DelegateCommand<LogEvent> _onReadCodeCommand;

        /// <summary>
        /// Holds reader, interface and code, and is the object accept returns.
        /// </summary>
        private SelectedReaderElement _element;
        private ComboBoxItem<SNID> _selectedReader;
        private string _info;
        private string _loading;
        private bool _isAutoClose;

        public event Action<IDialogResult> RequestClose;

        public string Loading { get => _loading; set => SetProperty(ref _loading, value); }
        public string Info { get => _info; set => SetProperty(ref _info, value); }

        public string Title { get; private set; }

        #region public Properties
        public ComboBoxItem<SNID> SelectedReader
        {
            get => _selectedReader;
            set
            {
                SetProperty(ref _selectedReader, value);
                // Element must already exist, which OnDialogOpened ensures by creating it before
                // any reader is selected.
                Element.Reader = value.Value;

                if (value.Value.ID != 0)
                    return;

                // Choosing "Нет" sets the code to 0 and stops listening, so a wait in progress no
                // longer receives codes.
                Element.Code = 0;
                stopListening();
                Info = "Выберите считыватель";
            }
        }

        public SelectedReaderElement Element { get => _element; set => SetProperty(ref _element, value); }

        public DelegateCommand ReadCodeCommand => _readCodeCommand ?? (_readCodeCommand =
                    new DelegateCommand(readCode, canRead).ObservesProperty(() => Element.Code).ObservesProperty(() => SelectedReader.Value));

        public DelegateCommand<LogEvent> OnReadCodeCommand => _onReadCodeCommand ?? (_onReadCodeCommand =
                    new DelegateCommand<LogEvent>(onReadCode));

        public DelegateCommand AcceptCommand => _acceptCommand ?? (_acceptCommand =
                    new DelegateCommand(accept, canAccept).ObservesProperty(() => Element.Code));

        public DelegateCommand CancelCommand => _cancelComand ?? (_cancelComand = new DelegateCommand(cancel));

        public IEnumerable<User> Users { get; set; }

        public IEnumerable<ComboBoxItem<SNID>> Readers { get => _readers; set => SetProperty(ref _readers, value); }

        public bool IsAutoClose { get => _isAutoClose; set => SetProperty(ref _isAutoClose, value); }
        #endregion

        /// <summary>
        /// Bound data returned on accept; setting Code also fills CodeString in the format of
        /// ReaderSettings.
        /// </summary>
        public class SelectedReaderElement : BindableBase
        {
            private string _codeString;
            private ulong? _code;

            public ReaderSettings ReaderSettings { get; set; }
            public SNID Reader { get; set; }

            public ulong? Code
            {
                get => _code;
                set
                {
                    SetProperty(ref _code, value);

                    // A null code, or an interface with no case below, leaves CodeString as it
                    // was.
                    if (value.HasValue)
                        switch (ReaderSettings)
                        {
                            case ReaderSettings.Wiegand26:
                                CodeString = value.Value.GetWiegand26String();
                                break;
                            case ReaderSettings.Wiegand44:
                                CodeString = value.Value.GetWiegand44String();
                                break;
                            case ReaderSettings.TouchMemory_IButton:
                                CodeString = value.Value.GetIButtonString();
                                break;
                        }
                }
            }

            public string CodeString
            {
                get => _codeString;
                set => SetProperty(ref _codeString, value);
            }
        }

        public CardReaderDialogViewModel()
        {
            // Posts from OnReadCode run on the dispatcher of the thread that creates this view
            // model.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        #region Dialog methods
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Unregisters the listener and cancels the wait, which ends the animation loop.
            stopListening();

            if (_threadWaiting != null)
            {
                _threadWaiting.Cancel();
                _threadWaiting.Dispose();
            }
        }

        private void stopListening()
        {
            ApplicationCommands.OnReadCode.UnregisterCommand(OnReadCodeCommand);
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var readers = parameters.GetValue<IEnumerable<ComboBoxItem<SNID>>>(nameof(Readers)).ToList();

            // SNID(0, 0) stands for "no reader": every check in this class treats reader ID 0 that
            // way.
            readers.Insert(0, new ComboBoxItem<SNID>(new SNID(0, 0), "Нет"));

            Readers = readers;
            // The panel's users, to name the user of a code read from the event stream.
            Users = parameters.GetValue<IEnumerable<User>>(Consts.Users);

            Element = new SelectedReaderElement { ReaderSettings = parameters.GetValue<ReaderSettings>("ReaderInterface") };


            // Only Wiegand26 and iButton are accepted here; any other interface throws before a
            // reader is selected.
            switch (Element.ReaderSettings)
            {
                case ReaderSettings.Wiegand26:
                    Title = "Считать код Wiegand 26";
                    break;
                case ReaderSettings.TouchMemory_IButton:
                    Title = "Считать код iButton";
                    break;
                default:
                    throw new ArgumentException($"ReaderInterface: '{Element.ReaderSettings}' is not supported.");
            }


            Element.Reader = parameters.GetValue<SNID>("DefaultReader");

            // The default reader is matched by ID alone, without the serial number.
            var reader = Readers.FirstOrDefault(r => r.Value.ID == Element.Reader.ID);

            if (Element.Reader.ID == 0 || reader == null)
            {
                SelectedReader = readers[0];
                Info = "Выберите считыватель";
            }
            else
            {
                // Selecting the "Нет" entry first sets Code to 0; without that, Code stays null
                // and canRead stays false. Example: default reader ID 5 found → Code 0, reader ID
                // 5 → read enabled.
                SelectedReader = readers[0];
                SelectedReader = reader;
            }
        }

        private void listen()
        {
            ApplicationCommands.OnReadCode.RegisterCommand(OnReadCodeCommand);
        }

        private bool canRead()
        {
            // Enabled only when idle: Code exactly 0 (not null while waiting, not a read code) and
            // a real reader selected.
            return Element != null && Element.Code != null && Element.Code == 0 && SelectedReader.Value.ID != 0;
        }

        private void readCode()
        {
            // Null code disables both reading and accepting and keeps the wait loop running.
            Element.Code = null;

            // A wait still in progress is cancelled and unregistered, then the calling thread
            // pauses 300 ms before the new wait starts.
            if (_threadWaiting != null && !_threadWaiting.IsCancellationRequested)
            {
                _threadWaiting.Cancel();
                stopListening();
                Thread.Sleep(300);
            }

            _threadWaiting = new CancellationTokenSource();

            // Not awaited: it returns at its first delay, so listen runs at once while the
            // animation continues.
            Waiting(_threadWaiting.Token);

            listen();
        }

        async Task Waiting(CancellationToken token)
        {
            var index = 1;
            var sb = new StringBuilder();

            switch (Element.ReaderSettings)
            {
                case ReaderSettings.Wiegand26:
                case ReaderSettings.Wiegand44:
                    sb.Append("Приложите бесконтактную карту к считывателю");
                    break;
                case ReaderSettings.TouchMemory_IButton:
                    sb.Append("Приложите контактный ключ к считывателю");
                    break;
            }

            Info = sb.ToString();

            // A dot is added every 250 ms; after the fifth dot index reaches 6 and Loading is
            // cleared, so it cycles from one to five dots until a code arrives or the token is
            // cancelled.
            while (!Element.Code.HasValue && !token.IsCancellationRequested)
            {
                token.ThrowIfCancellationRequested();
                Loading += ".";
                index++;
                await Task.Delay(250);

                if (index == 6)
                {
                    index = 1;
                    Loading = string.Empty;
                }
            }
        }

        private void onReadCode(LogEvent ev)
        {
            ulong code = 0;
            string error = string.Empty;
            var readerSettings = ReaderSettings.TouchMemory_IButton;

            // Events from any other reader, by ID or serial number, are ignored.
            if (ev.SnidSrc.ID != Element.Reader.ID || ev.SnidSrc.SerialNumber != Element.Reader.SerialNumber)
                return;

            var additionalData = new byte[8];

            Array.Copy(ev.AdditionParams, 0, additionalData, 0,
                       additionalData.Length <= ev.AdditionParams.Length ? additionalData.Length : ev.AdditionParams.Length);

            switch (ev.Command)
            {
                // Each known read command records the interface the code came from, which
                // OnReadCode compares with the expected one.
                case RubiconServer.Data.CMDCODE.ACCODE_IBUTTON_READ:
                    readerSettings = ReaderSettings.TouchMemory_IButton;
                    code = ev.GetIButtonFromAdditional(out _);
                    break;
                case RubiconServer.Data.CMDCODE.ACCODE_WIEGAND26_READ:
                    readerSettings = ReaderSettings.Wiegand26;
                    code = ev.GetWiegandFromAdditional(out _);
                    break;
                case RubiconServer.Data.CMDCODE.ACCODE_WIEGAND44_READ:
                    readerSettings = ReaderSettings.Wiegand44;
                    code = ev.GetWiegandFromAdditional(out _);
                    break;
                // Any other command leaves the type as iButton and the code as 0. If a user number
                // between 1 and 65534 is present, this reports that the code already belongs to
                // that user. The name is left empty if no user with that number is in Users.
                default:
                    {
                        if (ev.Command != 0 && ev.UserNum > 0 && ev.UserNum < 65535)
                        {
                            var user = Users.FirstOrDefault(u => u.Number == ev.UserNum);

                            error = string.Format("Ошибка чтения кода! Идентификатор уже привязан к пользователю {0}: '{1}'", user?.Name, ev.UserNum);
                        }
                        break;
                    }
            }

            OnReadCode(readerSettings, code, error);
        }

        /// <summary>
        /// Three outcomes, checked in this order, each applied on the dispatcher. An interface
        /// mismatch without an error sets Code to 0 with a message for the expected type. Any error
        /// sets Code to 0 and shows it, taking priority over the type check. Otherwise the code is
        /// stored.
        /// </summary>
        public void OnReadCode(ReaderSettings readerSettings, ulong code, string error)
        {
            // Example: a Wiegand26 read while iButton is expected shows "…iButton!" and re-enables
            // reading. An unrecognised event without an error counts as iButton with code 0, so
            // with iButton expected it stores 0 and accepting stays disabled.
            if (string.IsNullOrEmpty(error) && readerSettings != Element.ReaderSettings)
            {
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    Element.Code = 0;
                    var sb = new StringBuilder();

                    switch (Element.ReaderSettings)
                    {
                        case ReaderSettings.Wiegand26:
                            sb.Append("Тип идентификатора не соответствует Wiegand 26!");
                            break;
                        case ReaderSettings.Wiegand44:
                            sb.Append("Тип идентификатора не соответствует Wiegand 42!");
                            break;
                        case ReaderSettings.TouchMemory_IButton:
                            sb.Append("Тип идентификатора не соответствует iButton!");
                            break;
                    }

                    Info = sb.ToString();
                }));

                return;
            }


            if (!string.IsNullOrEmpty(error))
            {
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    Element.Code = 0;
                    Info = error;

                }));

                return;
            }

            _dispatcher.BeginInvoke(new Action(() =>
            {
                Element.Code = code;
                Info = string.Empty;

                // With IsAutoClose, a successful read closes the dialog immediately.
                if (IsAutoClose)
                    accept();

            }));
        }

        private bool canAccept()
        {
            // Accept needs a real code: null (waiting) and 0 (none) are both rejected.
            return Element?.Code != null && Element.Code != 0;
        }

        private void accept()
        {
            // The caller receives the whole Element: reader, interface, code and formatted
            // CodeString.
            var parameters = new DialogParameters { { "ReaderElement", Element } };
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        private void cancel()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        #endregion
    }
}
