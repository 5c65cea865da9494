using Prism.Commands;
using Prism.Services.Dialogs;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Objects;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Scripts;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using RubiconServer.Extensions;
using RubiconServer.SNIDs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Application = System.Windows.Application;
using AreaStatus = RubiconServer.Configurations.Scripts.AreaStatus;
using TCOStatus = RubiconServer.Configurations.Scripts.TCOStatus;

namespace ValreVia.UI.Models.Children
{
    /// <summary>
    /// View-model for one script: keeps the Instructions view collection and CFG.Instructions in
    /// step, so every add, remove and edit below touches both lists.
    /// </summary>
    internal sealed class ScriptVM : RubiconObject<Script>
    {
        #region Private fields

        private DelegateCommand? _showInstructionCreationWindow;
        private DelegateCommand<Instruction>? _editInstructionCommand;
        private DelegateCommand<InstructionView>? _removeInstructionCommand;
        private DelegateCommand<string>? _moveScriptCommand;
        private ObservableCollection<InstructionView>? _instructions;
        private InstructionView? _selectedInstruction;

        #endregion

        #region Public properties

        /// <summary>Идентификатор файла. Этот идентификатор используется при откравке отдельной конфигурации</summary>
        public override FileID FileID => (FileID)CFG.FileID;

        /// <summary>Команда, которая вызывает панель с редактированием инструкций</summary>
        public DelegateCommand<Instruction> EditInstructionCommand => _editInstructionCommand ?? (_editInstructionCommand = new DelegateCommand<Instruction>(editInstructionCommand));

        /// <summary>Команда, которая вызывает панель с редактированием инструкций при создании конфигурации</summary>
        public DelegateCommand ShowInstructionCreationWindow => _showInstructionCreationWindow ?? (_showInstructionCreationWindow = new DelegateCommand(showInstructionCreationWindow));

        /// <summary>Команда для удаления инструкции из коллекции</summary>
        public DelegateCommand<InstructionView> RemoveInstructionCommand => _removeInstructionCommand ?? (_removeInstructionCommand = new DelegateCommand<InstructionView>(removeInstruction));

        /// <summary>Команда для перемещения сценария, в параметры принимается направление ('Up' или 'Down')</summary>
        public DelegateCommand<string> MoveScriptCommand => _moveScriptCommand ?? (_moveScriptCommand = new DelegateCommand<string>(moveScript));

        /// <summary>Название конфигурации</summary>
        public override string? Name
        {
            get => CFG?.Name;
            set
            {
                CFG.Name = value;
                RaisePropertyChanged(nameof(Name));

                UpdateNameInDictionary();
            }
        }

        /// <summary>Список все инструкций</summary>
        public ObservableCollection<InstructionView> Instructions
        {
            // Built lazily from CFG.Instructions on first read; OnUpdate nulls the field so the
            // next read rebuilds it from freshly loaded data.
            get
            {
                if (_instructions != null)
                    return _instructions;

                _instructions = new ObservableCollection<InstructionView>();
                foreach (var instruction in CFG.Instructions)
                {
                    // Display names are filled in before wrapping, so the view sees object,
                    // operator and argument names on first display.
                    initInstruction(instruction);
                    // Adds through the property, not the field; this works only because
                    // _instructions is already set above, so the getter returns it instead of
                    // recursing.
                    Instructions.Add(new InstructionView(instruction));
                }

                return _instructions;
            }
        }

        /// <summary>Выбранная инструкция</summary>
        public InstructionView? SelectedInstruction
        {
            get => _selectedInstruction;
            set => SetProperty(ref _selectedInstruction, value);
        }

        #endregion

        #region Класс создается

        /// <summary>Инициализирует конфигурацию</summary>
        /// <param name="cfg">Конфигурация сценария</param>
        /// <param name="ppkid">ID виртуального объекта, в котором хранится объект</param>
        public ScriptVM(Script cfg, Guid ppkid) : base(cfg, ppkid)
        {
            Img = "script.png";
            ContextMenu = (ContextMenu)Application.Current.Resources["ScriptMenu"];

            UpdateNameInDictionary();
        }

        ///<summary>Создает базовую конфигурацию сценария и инициализирует его</summary>
        ///<param name="id">Номер сценария</param>
        ///<param name="ppkid">ID виртуального объекта, в котором хранится объект</param>
        public ScriptVM(ushort id, Guid ppkid) : this(new Script(id), ppkid)
        {

        }

        #endregion

        #region Конфигурация читается/клонируется/переименовывается/сохраняется

        /// <summary>Обновляет конфигурацию при чтении</summary>
        protected override void OnUpdate()
        {
            // Data is reloaded before the cache is dropped, so the rebuilt Instructions list
            // reflects the data read from the device.
            CFG.LoadData();

            _instructions = null;
            RaisePropertyChanged(nameof(Instructions));
            RaisePropertyChanged(nameof(Name));
        }

        ///<summary>Клонирует конфигурацию сценария</summary>
        public override object? Clone()
        {
            // A clone needs a free script number in this device; when none is left, Clone returns
            // null and nothing is copied.
            var emptyID = TreeHelper.GetEmptyID(PPKId, FileID.SCRIPTS);
            if (emptyID is null)
                return null;

            // The copy is built from a copy of the raw data of this script, brought up to date with
            // its instructions first, under the new number and then unpacked, so its instructions
            // and flags are separate from the source's.
            CFG.SaveData();
            var cfg = new Script(emptyID.Value, (byte[])CFG.GetData().Clone());
            cfg.LoadData();
            // The name is cleared so the copy does not carry the source's name.
            cfg.Name = string.Empty;
            return new ScriptVM(cfg, PPKId);
        }

        ///<summary>Возвращает файл сценария</summary>
        public override ICongigFile GetFile() => new ScriptFile(CFG);

        ///<summary>Сохраняет и перезаписывает конфигурацию сценария в памяти</summary>
        public override void ApplyChanges() => CFG.SaveData();

        /// <summary>Создает клон конфигурации</summary>
        protected override void CreateClone()
        {
            var clone = Clone() as ScriptVM;
            // Relies on Clone returning a ScriptVM; when no free number exists, null is passed on
            // here.
            TreeHelper.AddScript(PPKId, clone!);
        }

        #endregion

        #region Методы работы с инструкциями выполнения сценария

        /// <summary>Вызывает окно создания/редактирования инструкции</summary>
        /// <param name="instruction">Содержит ссылку на инструкцию: null - создается новая инструкция, не null - редактируется существующая</param>
        private void editInstructionCommand(Instruction instruction)
        {
            // The dialog edits the instruction in place, so anything but OK puts its bytes back.
            var data = (byte[])instruction?.GetData().Clone();
            DialogWindowService.ShowInstructionCreationDialog(PPKId, res =>
            {
                if (res.Result != ButtonResult.OK && data != null)
                    Array.Copy(data, instruction.GetData(), data.Length);
                onClose(res);
            }, instruction);
        }

        /// <summary>Показывает окно создания инструкции</summary>
        private void showInstructionCreationWindow() => editInstructionCommand(null!);

        /// <summary>Обработчик закрытия окна создания/редактирования инструкции</summary>
        private void onClose(IDialogResult res)
        {
            // Cancel or close of the dialog leaves the script untouched.
            if (res.Result != ButtonResult.OK)
                return;

            var instruction = res.Parameters.GetValue<Instruction>(nameof(Instruction));

            initInstruction(instruction);
            // The dialog returns the same object it was given when editing, so reference
            // membership tells an edit from a new instruction; only new ones are appended to both
            // lists.
            if (!Instructions.Select(i => i.Instruction).Contains(instruction))
            {
                Instructions.Add(new InstructionView(instruction));
                CFG.Instructions.Add(instruction);
            }
            else
            {
                Instructions.First(i => i.Instruction == instruction).Instruction = instruction;
                var index = CFG.Instructions.First(i => i == instruction);
            }

            // Changes are written into the script data right after each dialog confirm, unlike
            // removal and reordering, which only raise changes.
            CFG.SaveData();
            RaiseChanges();
        }

        /// <summary>Заполняет поля инструкции именами объектов</summary>
        /// <param name="instruction">Инструкция</param>
        private void initInstruction(Instruction instruction)
        {
            switch (instruction.Type)
            {
                case InstructionType.Command:
                case InstructionType.Condition:
                    instruction.ObjectName = getObjectName(instruction.Ndid);
                    // An event code of 0 is shown as "нет"; any other value is shown as its
                    // command name.
                    instruction.OperatorName = instruction.Evcode == 0 ? "нет" : ((RubiconServer.Data.CMDCODE)instruction.Evcode).GetString();
                    break;
                case InstructionType.Label:
                    // For a jump the object column shows the target label; Label is assumed set
                    // for this type.
                    instruction.ObjectName = instruction.Label!.ToString();
                    instruction.OperatorName = "-";
                    break;
            }

            instruction.ArgumentName = getArgumentName(instruction);
        }

        /// <summary>Возвращает название аргумента</summary>
        /// <param name="instruction">Инструкция</param>
        private string? getArgumentName(Instruction instruction)
        {
            var id = instruction.Ndid.ID;
            switch (instruction.Type)
            {
                case InstructionType.Command:
                    switch (instruction.ArgType)
                    {
                        case ArgumentType.Default:
                            // A positive argument on a real object is shown as a number; with an
                            // object ID of 0 the number is always shown.
                            if ((instruction.Argument > 0) && (instruction.Ndid.ID != 0))
                                return instruction.Argument.ToString();
                            // The high byte of the ID picks the object group; groups 42, 47 and 56
                            // are shown with their numeric argument in both actions and
                            // conditions.
                            if (id >> 8 == 42 || id >> 8 == 47 || id >> 8 == 56)
                                return instruction.Argument.ToString();
                            else return instruction.Ndid.ID == 0 ? instruction.Argument.ToString() : "-";

                        case ArgumentType.Usecase:
                            return $"Техн. средство: {instruction.Usecase.GetString()}";

                        case ArgumentType.Varndid:
                            return getObjectName(instruction.NdidOper!);
                    }
                    break;

                case InstructionType.Condition:
                    switch (instruction.ArgType)
                    {
                        case ArgumentType.Default:
                        case ArgumentType.Usecase:
                            // High byte 64 selects area status text; other objects outside the
                            // numeric groups get TCO status text.
                            if (instruction.Ndid.ID >> 8 == 64)
                                return getAreaStatus(instruction.AreaStatus);
                            else if (id >> 8 == 42 || id >> 8 == 47 || id >> 8 == 56)
                                return instruction.Argument.ToString();
                            else return getTcoStatus(instruction.TcoStatus);

                        case ArgumentType.Varndid:
                            return getObjectName(instruction.NdidOper!);
                    }
                    break;

                case InstructionType.Label:
                    return "-";
            }

            // Unhandled type or argument kind leaves the argument name null.
            return null;
        }

        /// <summary>Возвращает имя объекта по запасному идентификатору и ID устройства, к которому он привязан в конфигурации объекта</summary>
        /// <param name="ndid">Расширенный идентификатор объекта</param>
        private string getObjectName(NDID ndid)
        {
            var id = ndid.ID;
            // The high byte selects the object group. For example, ID 0x2A05 gives key 42 and
            // label "<type name> 5" from its low byte.
            var key = id >> 8;

            switch (key)
            {
                case 42: case 47: case 56:
                    foreach (var comboItem in ItemSources.VarTypes)
                    {
                        if (comboItem.Value == id >> 8)
                            return comboItem.Name + " " + (byte)id;
                    }
                    // Falls back to the hex form when the group is missing from VarTypes, e.g.
                    // 0x2A05 gives "[2a05]".
                    return getDefaultName(id);

                case >= 64 and <= 79: // Области

                    // 16384 is 0x4000, area group with number 0; it is shown as the own area.
                    if (id == 16384)
                        return "Своя область";

                    // Areas configured in this device are matched by full ID; otherwise a default
                    // area object supplies the name.
                    var area = TreeHelper.GetAreasConfigs(PPKId).FirstOrDefault(a => a.AreaID == id);
                    if (area != null)
                        return area.Name;
                    return new Area(id).Name;

                default: // Не найден объект в сценарии

                    if (id == 0)
                        return "Нет";

                    // A script absent from the tree gets the hex name.
                    if (id >= Script.FIRST_FILE_ID && id <= Script.LAST_FILE_ID)   // Сценарии нет в списке сценариев
                    {
                        var scriptCFG = TreeHelper.GetScript(PPKId, id);
                        return scriptCFG == null ? getDefaultName(id) : scriptCFG.Name;
                    }
                    else
                    {
                        return getTcoName(ndid);
                    }
            }
        }

        /// <summary>Возвращает стандартное имя объекта, если такового нет</summary>
        /// <param name="id">Идентификатор в виде hex (отображается в качественном формате - [4c00])</param>
        /// <returns>string</returns>
        private string getDefaultName(ushort id)
        {
            return $"[{id:x}]";
        }

        /// <summary>Возвращает описаине статуса области</summary>
        /// <param name="status">Статус области</param>
        /// <returns>string</returns>
        private string getAreaStatus(AreaStatus status)
        {
            return AreaStatus.GetDescription(status);
        }

        /// <summary>Возвращает описание состояния ТСО</summary>
        /// <param name="status">Статус ТСО</param>
        /// <returns>string</returns>
        private string getTcoStatus(TCOStatus status)
        {
            return TCOStatus.GetDescription(status);
        }

        /// <summary>Возвращает наименование ТСО</summary>
        /// <param name="ndid">Расширенный идентификатор ТСО</param>
        /// <returns>string</returns>
        private string getTcoName(NDID ndid)
        {
            // A temporary TCO is assembled only to use its ToString for the display name.
            TCO tCO = new TCO();
            tCO.ID = ndid.ID;
            tCO.DeviceID = getHID(ndid);
            tCO.AUType = getAUType(ndid.ID, ndid.ND);

            return tCO.ToString();
        }

        /// <summary>Возвращает тип объекта</summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="nd">Порядковый номер канального каркаса (PPC, KA2, MKX_AP, MKX_SI) из поля ID TCP клиента. Определяется в конфигурации свойств объекта</param>
        /// <returns>AUType</returns>
        private AUType getAUType(ushort id, ushort nd)
        {
            var snid      = id;
            var lineNum   = snid.AddrGetLineNumber();
            // Only address lines 1 and 2 carry analog devices; higher lines get no type.
            if (lineNum > 2)
                return AUType.TCO;

            var deviceAddr = snid.GetAddressFromSNID();
            // ND equal to the controller's own file ID means the object sits on the controller's
            // own address lines rather than on a network device.
            if (((NetDevice)TreeHelper.GetPPK(PPKId)!.IPCFG).FileID == nd)
            {
                var ppk = TreeHelper.GetPPK(PPKId);
                return lineNum == 1
                    ? ppk.AddressWires.Wire1.CFG.GetAddressAnalogTCOType(deviceAddr)
                    : ppk.AddressWires.Wire2.CFG.GetAddressAnalogTCOType(deviceAddr);
            }

            // Only KA2 devices with the matching file ID are searched; other device kinds yield no
            // type.
            foreach (NetDevice _cfg in TreeHelper.GetNetDeviceConfigs(PPKId))
            {
                if (_cfg.FileID != nd)
                    continue;
                if (_cfg is not RubiconServer.Devices.KA2 ka2)
                    continue;

                return lineNum == 1
                    ? ka2.WireSetting1.GetAddressAnalogTCOType(deviceAddr)
                    : ka2.WireSetting2.GetAddressAnalogTCOType(deviceAddr);
            }

            return AUType.TCO;
        }

        /// <summary>Возвращает идентификатор устройства, к которому привязаны ТСО</summary>
        /// <param name="ndid">Расширенный идентификатор ТСО</param>
        /// <returns>HID</returns>
        private HID getHID(NDID ndid)
        {
            var netID = ndid.ND;
            if (((NetDevice)TreeHelper.GetPPK(PPKId)!.IPCFG).FileID == netID)
                return ((NetDevice)TreeHelper.GetPPK(PPKId)!.IPCFG).HID;

            var netDevice = TreeHelper.GetNetDeviceConfigs(PPKId).FirstOrDefault(d => d.FileID == netID);
            // An unknown network device gives HID 0 instead of failing.
            if (netDevice == null)
                return new HID(0);
            return netDevice.HID;
        }

        /// <summary>Проводит удаление выбранной инструкции сценария</summary>
        private void removeInstruction(InstructionView instruction)
        {
            // Ignores null and items not in this script, so a stale command parameter does
            // nothing.
            if (instruction == null || !Instructions.Contains(instruction))
                return;

            Instructions.Remove(instruction);
            // Removal uses the underlying instruction object, keeping both lists equal.
            CFG.Instructions.Remove(instruction.Instruction);

            RaiseChanges();
        }

        /// <summary>Сдвигает инструкцию в коллекции на заданное число в ту или нную стороны</summary>
        /// <param name="direction">Направление перемещения. Может быть 'Up' или 'Down'</param>
        private void moveScript(string direction)
        {
            if (SelectedInstruction == null)
                return;

            var index = Instructions.IndexOf(SelectedInstruction);

            switch (direction)
            {
                case "Up":
                    if (index == 0) return;
                    break;

                case "Down":
                    // Moves past either end are ignored; an unknown direction also falls through
                    // and does nothing.
                    if (index == Instructions.Count - 1) return;
                    break;
            }

            // CFG.Instructions is kept in step with the view list, so both move the same index.
            if (direction == "Up")
            {
                Instructions.Move(index, index - 1);
                CFG.Instructions.Move(index, index - 1);
            }
            else if (direction == "Down")
            {
                Instructions.Move(index, index + 1);
                CFG.Instructions.Move(index, index + 1);
            }

            RaiseChanges();
        }

        #endregion

        /// <summary>Читает фоновое задание конфигурации сценария из памяти</summary>
        protected override Task<ICmdResponce<Script>> readConfiguration() => RubiconConnection.Read.OneScript((FileID)CFG.FileID);

        /// <summary>Обновляет имя в словаре имен устройств</summary>
        public override void UpdateNameInDictionary() => RubiconVisualObjectBase.AllDevicesNames[((ulong)CFG.FileID << 48) | TreeHelper.GetPPKComplexID(PPKId)] = Name;
    }
}
