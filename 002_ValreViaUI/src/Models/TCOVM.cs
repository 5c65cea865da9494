/*
 * Builds the tree-node view model for one TCO of a panel, including its area and script link
 * forms, with its name, icon, context menu, use-case picker and per-use-case option checkboxes.
 * Setup runs in init, either at once or when the panel raises OnInitChildren. Checkbox edits write
 * bits into a pending 4-byte buffer, which ApplyChanges copies into the configuration. Link nodes
 * follow the Name of the linked area or script through PropertyChanged. Device commands are mapped
 * from command strings and sent through RubiconConnection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Prism.Commands;
using RubiconServer;
using ResourceLibrary.Utils;
using RubiconServer.Configurations.Areas;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Structs;
using ValreVia.Helpers;
using ValreVia.UI.Statuses;
using ValreVia.UI.Models.Statuses;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Helpers;

namespace ValreVia.UI.Models
{
    sealed class TCOVM : RubiconObject<TCO>, IStatus
    {
        /// <summary>
        /// Pending option bytes that checkbox edits write into. ApplyChanges copies this array into
        /// CFG.AdditionParams, and the SelectedUsecase setter replaces it with a fresh zeroed
        /// array.
        /// </summary>
        byte[] _tmpAdditionalParams = new byte[4];
        public StatusTrackerBase<TCOVM> StatusTracker { get;set; }

        public ObservableCollection<UsecaseView>AdditionalParams { get;set; }
        private DelegateCommand<string> _sendCommand;
        public DelegateCommand<string> SendCommand
        {
            get
            {
                return _sendCommand ??
                  (_sendCommand = new DelegateCommand<string>(sendCommand));
            }
        }
        /// <summary>
        /// TCOs have no file identifier, so any caller that reads FileID on this type gets an
        /// exception.
        /// </summary>
        public override FileID FileID =>throw new NotSupportedException("У ТС отсутствуют идентификаторы");
        DelegateCommand<UsecaseView> _checkedCommand;
        public TCUsecase SelectedUsecase
        {
            get { return CFG.Usecase; }
            // Changing the use case clears every option bit, because old bit meanings do not carry
            // over. CFG and the pending buffer then share the same new array, and the checkboxes
            // are rebuilt for the new case.
            set
            {
                CFG.Usecase = value;
                CFG.AdditionParams = _tmpAdditionalParams = new byte[4];
                initAditionalParams();
                RaisePropertyChanged(nameof(SelectedUsecase));
            }
        }

        public DelegateCommand<UsecaseView> CheckedCommand
        {
            get
            {
                return _checkedCommand ??
                  (_checkedCommand = new DelegateCommand<UsecaseView>(onChecked));
            }
        }
        private IEnumerable<ComboBoxItem<TCUsecase>> _useCases;
        public IEnumerable<ComboBoxItem<TCUsecase>> Usecases
        {
            get => _useCases;
            set
            {
                SetProperty(ref _useCases, value, nameof(Usecases));
            }
        }
        private DelegateCommand _showAUSettingsCommand;
        public DelegateCommand ShowAUSettingsCommand
        {
            get
            {
                return _showAUSettingsCommand ??
                  (_showAUSettingsCommand = new DelegateCommand(showAUSettings));
            }
        }

        private string _comment;
        private byte _address;

        public byte Address
        {
            // The getter derives the address from the configured ID and never reads _address, so
            // the setter only raises the change notification.
            get => CFG.ID.GetAddressFromSNID();
            set => SetProperty(ref _address, value, nameof(Address));
        }
        
        public string Comment
        {
            get
            {
                // The comment is loaded lazily from the stored parameters, and a null or empty
                // cache is fetched again on every read.
                if (string.IsNullOrEmpty(_comment))
                    _comment = (string)AdditionalParamsManager.GetParam(CFG.ID, nameof(Comment));
                return _comment;
            }
            set
            {
                // The value is persisted before the backing field changes, so the stored copy is
                // already updated when listeners react.
                AdditionalParamsManager.SaveParam(CFG.ID, value, nameof(Comment));
                SetProperty(ref _comment ,value, nameof(Comment));
            }
        }

        public override ContextMenu ContextMenu
        {
            get
            {
                // The menu is picked by the runtime type of the configuration, and any
                // configuration that is neither kind of link gets the ordinary TCO menu.
                switch (CFG)
                {
                    case ScriptLink _:
                        return (ContextMenu)Application.Current.Resources["ScriptLinkMenu"];
                    case AreaLink _:
                        return (ContextMenu)Application.Current.Resources["AreaLinkMenu"];
                    default:
                        return (ContextMenu)Application.Current.Resources["TCOMenu"];
                }

            }
        }

        public Guid ParentID { get; }

        /// <summary>
        /// When isInit is true, setup waits for the panel's OnInitChildren event. Until init runs,
        /// StatusTracker and AdditionalParams stay null.
        /// </summary>
        public TCOVM(TCO cfg, Guid parentId, Guid ppkid, bool isInit = true) : base(cfg, ppkid)
        {
            ParentID = parentId;
            if (isInit)
                TreeHelper.GetPPK(PPKId).OnInitChildren += ppk_OnInitChildren;
            else
                init();

        }

        public override void Delete()
        {
            if (!AllowDelete())
                return;

            // An area link drops its name-change subscription on the linked area before the node
            // is removed from the tree.
            if (CFG is AreaLink area)
            {
                var ppk = TreeHelper.GetPPK(PPKId);
                if (ppk?.Areas[area.Area.AreaID] != null)
                    ppk.Areas[area.Area.AreaID].PropertyChanged -= link_PropertyChanged;
            }
            TreeHelper.Remove(PPKId, ID);
        }

        public override void ApplyChanges()
        {
            CFG.AdditionParams = _tmpAdditionalParams;
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }

        public override sealed void UpdateNameInDictionary()
        {
            // The key puts the ID in the top 16 bits and ORs in the serial number. For example, ID
            // 3 with serial 0x10 gives 0x0003_0000_0000_0010.
            AllDevicesNames[(ulong)CFG.ID << 48 | CFG.ObjSNID.SerialNumber] = Name;
        }

        public void ResetStatuses()
        {
            StatusInfo = Hint = string.Empty;
            setDefaultProps();
        }

        public void RefreshView() => RaisePropertyChanged(nameof(CFG));

        public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
        {
            foreach (var state in statusesCollection)
            {
                // A status applies only when both the ID and the serial number match, and if
                // several match, the last one wins.
                if (state.ObjSNID.ID == CFG.ID && state.ObjSNID.SerialNumber == CFG.ObjSNID.SerialNumber)
                {
                    StatusTracker.ErrorCode = state.ErrorCode;
                    StatusTracker.Status = state.Status;
                }
            }
        }

        protected override void RaiseChanges(object prop = null)
        {
            // The changed property is ignored here. The change is always reported to the parent
            // node through TreeHelper.
            TreeHelper.RaiseChanges(PPKId, ParentID);
        }

        protected override void OnUpdate() => RaisePropertyChanged(nameof(SelectedUsecase));

        private void ppk_OnInitChildren() => init();

        void init()
        {
            StatusTracker = new TcoStatusTrackerBase(this);
            AdditionalParams = new ObservableCollection<UsecaseView>();
            UpdateNameInDictionary();
            // Link configurations subscribe to the linked area or script on the panel found by its
            // serial number. If that panel or item is absent, the link does not track renames.
            if (CFG is AreaLink areaLink)
            {
                var ppk = TreeHelper.GetPPKBySerialNumber(areaLink.DeviceID.SerialNumber);
                if (ppk != null) {
                    var area = ppk.Areas[areaLink.Area.AreaID];
                    if (area != null)
                        area.PropertyChanged += link_PropertyChanged;
                }
            }
            else if (CFG is ScriptLink scriptLink)
            {
                var ppk = TreeHelper.GetPPKBySerialNumber(scriptLink.DeviceID.SerialNumber);
                if (ppk != null)
                {
                    var script = ppk.Scripts[scriptLink.ID];
                    if (script != null)
                        script.PropertyChanged += link_PropertyChanged;
                }
            }
            else if (CFG == null)
                CFG = new TCO();

            // The picker offers only the use cases that the configuration allows, each labelled by
            // its GetString text.
            Usecases = CFG.AllowUseCases.Select(u => new ComboBoxItem<TCUsecase>(u, u.GetString()));
            // The pending buffer starts as the same array as CFG.AdditionParams, so the views
            // built next read the current bits.
            _tmpAdditionalParams = CFG.AdditionParams;
            initAditionalParams();
            setDefaultProps();
        }

        private void link_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only renames matter, and the new name is copied into the configuration before CFG
            // listeners are notified.
            if (!e.PropertyName.Equals(nameof(Name)))
                return;
            switch (sender )
            {
                case AreaVM area: CFG.Name = area.Name; break;
                case ScriptVM script: CFG.Name = script.Name; break;
                default: Name = Name; break;
            }
            RaisePropertyChanged(nameof(CFG));
        }

        private void setDefaultProps()
        {
            switch (CFG)
            {
                case AreaLink _:
                    // Link nodes show the linked item's name in a "link to" caption. Plain TCOs
                    // show their own configured name.
                    Name = "Ссылка на <<" + CFG.Name + ">>";
                    Img = "AreaDefaultLink.png";
                    break;
                case ScriptLink _:
                    Name = "Ссылка на <<" + CFG.Name + ">>";
                    Img = "ScriptLink.png";
                    break;
                default:
                    Name = CFG.Name;
                    Img = "TcoDefault.png";
                    break;
            }
        }

        private void initAditionalParams()
        {
            // The list is rebuilt from empty each time, and use cases without a case here get no
            // option checkboxes.
            AdditionalParams.Clear();
            switch (CFG.Usecase)
            {
                case TCUsecase.RELAY:
                    createChecks(0, "Отключить звук", "Выполнить сброс");
                    break;
                case TCUsecase.ALARM_INPUT:
                    createChecks(0, "Задержка взятия", "Задержка тревоги", "Устройство с 24 часовой охраной", "Тихая тревога", "Выдавать неисправности на взятом", "Сигнал проникновение");
                    break;
                case TCUsecase.EXTINGUISH_OUTPUT:
                case TCUsecase.START_OTV:
                case TCUsecase.EVACUATION_OUTPUT:
                case TCUsecase.ASPT_AVT:
                case TCUsecase.START_GOEVAK:
                case TCUsecase.START_GOEVAK_AVT:
                case TCUsecase.RELAY_AVT:
                    {
                        createChecks(0, "Звуковой выход", "Выход инвертирован");
                        // RELAY_AVT additionally gets the event reaction flags, which start at
                        // byte 1.
                        if (CFG.Usecase == TCUsecase.RELAY_AVT)
                            createChecks(1, "Реагировать на \"Пожар 2 (Пожар)\"", "Реагировать на \"Пожар 1 (Внимание)\"",
                                          "Реагировать на \"Проникновение\"", "Реагировать на \"Тревогу\"", "Реагировать на \"Задержку тревоги\"",
                                          "Реагировать на \"Взятие с задержкой\"", "Реагировать на \"Не готов\"", "Реагировать на \"На охране/Автоматика вкл.\"",
                                          "Реагировать на \"Эвакуация\"", "Реагировать на \"Пуск пожаротушения\"", "Реагировать на \"Пуск прошел\"",
                                          "Реагировать на \"Неисправность\"", "Реагировать на \"Технологический сигнал\"");
                        break;
                    }
                case TCUsecase.UNIVERSAL_OUTPUT:
                    {
                        createChecks(0, "Звуковой выход");
                        createChecks(1, "Реагировать на \"Пожар 2 (Пожар)\"", "Реагировать на \"Пожар 1 (Внимание)\"",
                                          "Реагировать на \"Проникновение\"", "Реагировать на \"Тревогу\"", "Реагировать на \"Задержку тревоги\"",
                                          "Реагировать на \"Взятие с задержкой\"", "Реагировать на \"Не готов\"", "Реагировать на \"На охране/Автоматика вкл.\"",
                                          "Реагировать на \"Эвакуация\"", "Реагировать на \"Пуск пожаротушения\"", "Реагировать на \"Пуск прошел\"",
                                          "Реагировать на \"Неисправность\"", "Реагировать на \"Технологический сигнал\"");
                        break;
                    }
                case TCUsecase.GKF_PERSONAL_ACCESS:
                    {
                        createChecks(0, "Взятие области под охрану", "Снятие области с охраны",
                            "Взять/снять подобласти по уровню доступа");
                        break;
                    }
                case TCUsecase.GKF_AREALINK_ACCESS:
                    {
                        createChecks(0, "Взятие области под охрану", "Снятие области с охраны", "Вход в область",
                            "Задержка взятия", "Задержка тревоги", "24ч при взломе", "24ч при удержании",
                            "Тихая тревога", "Режим запрос прохода", "Сигнал проникновение",
                            "Взять/снять подобласти по уровню доступа");
                        break;
                    }
                case TCUsecase.GKF_AR_MANAGMENT:
                    {
                        createChecks(0, "Взятие области под охрану", "Снятие области с охраны", "Режим переключения");
                        break;
                    }
                case TCUsecase.SIGNUM_REBOOT:
                    {
                        createChecks(0, "Принудительно", "Без задержки");
                        break;
                    }
                case TCUsecase.START_BKI:
                    {
                        createChecks(0, "Только приостанавливать эвакуацию", "Сбрасывать таймер эвакуации",
                            "Только предотвратить пуск");
                        break;
                    }
            }
        }

        /// <summary>
        /// Settings of the address device of an address TCO: the device on the same wire (line) and
        /// address of the panel or KA2 the TCO belongs to, opened and stored by its wire.
        /// </summary>
        private void showAUSettings()
        {
            if (!CFG.ID.IsAddrAnalogTCO()) return;
            var ppk = TreeHelper.GetPPK(PPKId);
            // For a KA2 device, the wires come from the matching KA2 child on RS485. If no KA2
            // matches, wires is null and nothing is shown.
            var wires = CFG.DeviceID.DeviceType == NetDevType.KA2
                ? ppk.RS485.Children.OfType<Objects.SU.KA2VM>().FirstOrDefault(k => k.CFG.HID.Equals(CFG.DeviceID))?.AddressWires
                : ppk.AddressWires;
            var wire = CFG.ID.AddrGetLineNumber() == 1 ? wires?.Wire1 : wires?.Wire2;
            // The settings open on the AU device whose address equals this TCO's address, or on
            // null when none matches.
            wire?.ShowSettingsCommand.Execute(wire.AUDevices.FirstOrDefault(a => a.Address == Address));
        }

        void usecaseCtrl_Checked()
        {
            TreeHelper.RaiseChanges(PPKId, ParentID);
        }

        private void createChecks(int byteNumber, params string[] paramsNames)
        {
            // Both callers have already made CFG.AdditionParams the same array as the pending
            // buffer, so the views read the current bits.
            var additionalParams = CFG.AdditionParams;
            var bitNumber = 0;
            for (var i = 0; i < paramsNames.Length; i++)
            {
                AdditionalParams.Add(new UsecaseView(additionalParams, byteNumber, bitNumber++, paramsNames[i]));
                // After the eighth name, numbering moves to the next byte. For example,
                // RELAY_AVT's 13 reaction flags from byte 1 use byte 1 bits 0–7, then byte 2 bits
                // 0–4.
                if (i == 7)
                {
                    byteNumber += 1;
                    bitNumber = 0;
                }
            }
        }

        void onChecked(UsecaseView usecase)
        {
            // The bit goes into the pending buffer, not into CFG, so it takes effect only after
            // ApplyChanges.
            usecase.SetValue(_tmpAdditionalParams);
            RaiseChanges();
        }
        void sendCommand(string cmd)
        {
            var code = (CMDCODE) 0;
            switch (cmd)
            {
                case "Reset": code = CMDCODE.CMDCODE_RESET;break;
                case "On": code = CMDCODE.CMDCODE_TURN_ON; break;
                case "Off": code = CMDCODE.CMDCODE_TURN_OFF; break;
                case "Disable": code = CMDCODE.CMDCODE_DISABLE; break;
                case "Enable": code = CMDCODE.CMDCODE_ENABLE; break;
                case "Open": code = CMDCODE.ACCODE_OPEN_DOOR;break;
                case "Block": code = CMDCODE.ACCODE_BLOCK;break;
                case "Release": code = CMDCODE.ACCODE_RELEASE;break;
            }
            // Any string not listed above leaves the code at zero, and nothing is sent.
            if (code == (CMDCODE)0)
                return;
            // Manual switch-on is refused for the extinguishing start output ("Пуск АУПТ") and for
            // START_GOEVAK outputs; the operator is told instead of the command being sent.
            if (code == CMDCODE.CMDCODE_TURN_ON && (CFG.Usecase == TCUsecase.EXTINGUISH_OUTPUT || CFG.Usecase == TCUsecase.START_GOEVAK))
            {
                MessageBox.Show("Запрещен запуск АСПТ в ручном режиме!",
                    "Внимание!", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            RubiconConnection.SendCommand(CFG, 0, code);
        }
    }
}
