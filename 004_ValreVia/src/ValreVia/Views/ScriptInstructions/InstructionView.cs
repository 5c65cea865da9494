/*
 * Acts as the bindable view model behind one script instruction editor: it unpacks an Instruction
 * into separate editable properties and packs them back when validated. Init reads the
 * instruction, picks a ConfigType from the range its Ndid ID falls in, and copies fields according
 * to that type. Validate writes the edited properties back into the same Instruction object, then
 * returns a FluentValidation result. Setting ObjectType or InstructionType resets the action code
 * and related fields through onChange. The Instruction is shared and edited in place, both by
 * Validate and by the InstructionType setter.
 */
using System;
using System.Collections.Generic;
using FluentValidation.Results;
using Prism.Mvvm;
using ValreVia.Views.ScriptInstructions.Validators;
using ResourceLibrary.Utils;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using RubiconServer.SNIDs;

namespace ValreVia.Views.ScriptInstructions {
    public class InstructionView : BindableBase {
        /// <summary>
        /// The instruction being edited; Init replaces it, and Validate and the InstructionType
        /// setter write into it directly.
        /// </summary>
        private Instruction _instruction;
        public Instruction InstructionInstance {
            get { return _instruction; }
            set { SetProperty(ref _instruction, value); }
        }

        #region Тип инструкции
        private InstructionType _instructionType;
        public InstructionType InstructionType {
            get { return _instructionType; }
            set {
                // Written before SetProperty, so the instance type is updated even when the value
                // is unchanged; InstructionInstance must already be set, which the constructor
                // guarantees.
                InstructionInstance.Type = value;
                SetProperty(ref _instructionType, value);
                // Runs on every assignment, even an unchanged one, so re-selecting the same type
                // still resets the action defaults.
                onChange();
                // ObjectType itself does not change here, but bindings on it are told to read it
                // again after the instruction type switch.
                RaisePropertyChanged(nameof(ObjectType));
            }
        }

        private ConfigType _objectType;
        public ConfigType ObjectType {
            get { return _objectType; }
            set {
                SetProperty(ref _objectType, value);
                // Called unconditionally after SetProperty, so assigning the current object type
                // again also restores its defaults.
                onChange();
            }
        }

        /// <summary>
        /// Chooses a default action for the current object type, refined by whether the instruction
        /// is a condition or a command. TCO stores its code in Evcode rather than Action, and
        /// SCRIPT has no case, so switching to SCRIPT keeps the current values.
        /// </summary>
        private void onChange() {
            switch (ObjectType) {
                case ConfigType.None: {
                    Action = (ushort)CMDCODE.SCRIPTCODE_GOTO;
                    break;
                }
                case ConfigType.ZONE: {
                    if (InstructionType == InstructionType.Condition) {
                        Action = (ushort)CMDCODE.SCRIPTCODE_CONDITION_EQUAL;
                    }
                    else {
                        Action = (ushort)CMDCODE.CMDCODE_RESET;
                    }
                    // 16384 is the lowest ID that getObjectType classifies as ZONE, so the default
                    // area stays within the zone range.
                    Area = 16384;
                    break;
                }
                case ConfigType.TCO: {
                    if (InstructionType == InstructionType.Condition) {
                        Evcode = (ushort)CMDCODE.SCRIPTCODE_CONDITION_EQUAL;
                    }
                    else {
                        Evcode = (ushort)CMDCODE.CMDCODE_RESET;
                    }
                    break;
                }
                case ConfigType.VAR: {
                    // Clears both bytes of the variable address and the argument variable type, so
                    // nothing from a previous selection carries over.
                    VarID = 0;
                    ArgumentVarType = 0;
                    if (InstructionType == InstructionType.Condition) {
                        Action = (ushort)CMDCODE.SCRIPTCODE_CONDITION_EQUAL;
                    }
                    else {
                        Action = (ushort)CMDCODE.SCRIPTCODE_OPERATOR_SET;
                    }
                    break;
                }
            }
        }

        #endregion

        #region Тип возвращаемого значения инструкции

        private ArgumentType _argumentType;
        public ArgumentType ArgType {
            get { return _argumentType; }
            set { SetProperty(ref _argumentType, value); }
        }
        #endregion

        #region Свойства элементов представления

        private TCUsecase _usecase;
        public TCUsecase Usecase {
            get { return _usecase; }
            set { SetProperty(ref _usecase, value); }
        }
        /// <summary>
        /// Text of either a constant or the low byte of an argument variable, as chosen by ArgType;
        /// Validate parses it accordingly.
        /// </summary>
        private string _argumentValue;
        public string ArgumentValue {
            get { return _argumentValue; }
            set { SetProperty(ref _argumentValue, value); }
        }
        /// <summary>
        /// Validate reads this text as a goto label, a pause length in seconds, or an end argument,
        /// depending on Action.
        /// </summary>
        private string _label;
        public string Label {
            get { return _label; }
            set { SetProperty(ref _label, value); }
        }

        /// <summary>
        /// High byte of NdidOper.ID when the argument is a variable.
        /// </summary>
        private ushort _argumentVarType;
        public ushort ArgumentVarType {
            get { return _argumentVarType; }
            set { SetProperty(ref _argumentVarType, value); }
        }

        private ushort _action;
        public ushort Action {
            get { return _action; }
            set { SetProperty(ref _action, value); }
        }

        private ushort _script;
        public ushort Script {
            get { return _script; }
            set { SetProperty(ref _script, value); }
        }

        private ushort _area;
        /// <summary>
        /// For ZONE instructions this is the whole Ndid ID.
        /// </summary>
        public ushort Area {
            get { return _area; }
            set {  SetProperty(ref _area, value); }
        }

        private ushort _varID;
        /// <summary>
        /// High byte of Ndid.ID for VAR instructions; VAR1 holds the low byte as text.
        /// </summary>
        public ushort VarID {
            get { return _varID; }
            set { SetProperty(ref _varID, value); }
        }

        private string _var1;
        public string VAR1 {
            get { return _var1; }
            set { SetProperty(ref _var1, value); }
        }

        private ushort _evcode;
        /// <summary>
        /// Action code used only for TCO instructions; the other object types use Action.
        /// </summary>
        public ushort Evcode {
            get { return _evcode; }
            set {  SetProperty(ref _evcode, value); }
        }

        private string _tcoName;
        public string TCOName {
            get { return _tcoName; }
            set { SetProperty(ref _tcoName, value); }
        }
        #endregion

        #region Списки
        /// <summary>
        /// Item lists supplied by the constructor, used as choices for the editor's selectors.
        /// </summary>
        public IEnumerable<ComboBoxItem<ushort>> Areas { get; protected set; }
        public IEnumerable<ComboBoxItem<ushort>> Scripts { get; protected set; }
        public IEnumerable<NetDevice> NetDevices { get; protected set; }
        #endregion

        #region Валидаторы

        /// <summary>
        /// Created once per view and reused by each call to Validate.
        /// </summary>
        private readonly VARValidator _varValidator;
        private readonly ScriptValidator _scriptValidator;
        private readonly TCOValidator _tcoValidator;
        #endregion

        public InstructionView(IEnumerable<ComboBoxItem<ushort>> areas, IEnumerable<ComboBoxItem<ushort>> scripts, IEnumerable<NetDevice> netDevices) {
            Areas = areas;
            Scripts = scripts;
            NetDevices = netDevices;
            
            _varValidator = new VARValidator();
            _scriptValidator = new ScriptValidator();
            _tcoValidator = new TCOValidator();

            // Must come before any InstructionType assignment, because that setter writes into
            // this instance.
            InstructionInstance = new Instruction();
            // Triggers onChange, which sets Action to the goto code for a fresh instruction.
            ObjectType = ConfigType.None;
        }

        /// <summary>
        /// The order matters: the instance is set first, then ObjectType and InstructionType, each
        /// of which runs onChange and resets defaults. The switch then overwrites those defaults
        /// with the instruction's stored values.
        /// </summary>
        public void Init(Instruction instruction) {
            InstructionInstance = instruction;
            ObjectType = getObjectType(instruction.Ndid.ID);
            InstructionType = instruction.Type;
            switch (ObjectType) {
                case ConfigType.ZONE: {
                    Area = InstructionInstance.Ndid.ID;
                    Usecase = InstructionInstance.Usecase;
                    Action = InstructionInstance.Evcode;
                    if (InstructionInstance.Type == InstructionType.Command) {
                        Usecase = InstructionInstance.Usecase;
                    }
                    break;
                }
                case ConfigType.TCO: {
                    TCOName = InstructionInstance.ObjectName;
                    Evcode = InstructionInstance.Evcode;
                    break;
                }
                case ConfigType.VAR: {
                    Action = InstructionInstance.Evcode;
                    // Example: an ID of 0x2A05 gives VarID 42 here and VAR1 "5" below.
                    VarID = (ushort)(InstructionInstance.Ndid.ID >> 8);
                    ArgType = InstructionInstance.ArgType;
                    ArgumentVarType = (ushort)(InstructionInstance.NdidOper.ID >> 8);
                    VAR1 = ((byte)InstructionInstance.Ndid.ID).ToString();
                    // For a variable argument only the low byte of NdidOper is shown; otherwise
                    // the whole numeric Argument is shown.
                    ArgumentValue = ArgType == ArgumentType.Varndid ? ((byte) InstructionInstance.NdidOper.ID).ToString() : InstructionInstance.Argument.ToString();
                    break;
                }
                case ConfigType.None:
                case ConfigType.SCRIPT: {
                    Action = InstructionInstance.Evcode;
                    Script = InstructionInstance.Ndid.ID;
                    ArgType = InstructionInstance.ArgType;
                    Label = InstructionInstance.Label.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Tests run in this order: zone range 16384–20479, script range 12289–14335, zero, then
        /// the high byte. Example: 10757 (0x2A05) matches no range, and its high byte is 42, so it
        /// is VAR. Every other non-zero ID outside the ranges falls to TCO.
        /// </summary>
        private ConfigType getObjectType(ushort id) {
            if (id >= 16384 && id <= 20479) return ConfigType.ZONE;
            if (id >= 12289 && id <= 14335) return ConfigType.SCRIPT;
            if (id == 0) return ConfigType.None;
            switch (id >> 8) {
                case 42:
                case 47:
                case 56:
                    {
                        return ConfigType.VAR;
                    }
                default:
                    return ConfigType.TCO;
            }
        }

        public ValidationResult Validate() {
            ValidationResult result = null;
            // Action is copied first for every object type; the TCO case then replaces it with
            // Evcode.
            InstructionInstance.Evcode = Action;
            switch (ObjectType) {
                case ConfigType.ZONE: {
                    InstructionInstance.Ndid.ID = Area;
                    if (InstructionInstance.Type == InstructionType.Command) {
                        InstructionInstance.Usecase = Usecase;
                        // Example: a command whose Usecase is TC_UNDEFINED gets
                        // ArgumentType.Default; any other use case gets ArgumentType.Usecase.
                        InstructionInstance.ArgType = InstructionInstance.Usecase == TCUsecase.TC_UNDEFINED
                            ? ArgumentType.Default
                            : ArgumentType.Usecase;
                    }

                    // ZONE has no validator, so this case always returns a valid, empty result.
                    result = new ValidationResult();
                    break;
                }
                case ConfigType.TCO: {
                    InstructionInstance.Evcode = Evcode;
                    result = _tcoValidator.Validate(this);
                    break;
                }
                case ConfigType.VAR: {
                    InstructionInstance.ArgType = ArgType;
                    result = _varValidator.Validate(this);
                    // Fields are packed only after the validator passes; on a later parse failure
                    // the instance keeps whatever was already written above.
                    if (result.IsValid) {
                        // Reverses Init: VarID 42 and VAR1 "5" give (42 << 8) | 5 = 10757
                        // (0x2A05).
                        InstructionInstance.Ndid.ID = (ushort) ((VarID << 8) | byte.Parse(VAR1));
                        if (ArgType == ArgumentType.Default) {
                            if (uint.TryParse(ArgumentValue, out uint argument)) {
                                InstructionInstance.Argument = argument;
                            } else {
                                return new ValidationResult(new List<ValidationFailure> {
                                    new ValidationFailure("Аргумент", "Значение не допустимо")
                                });
                            }
                        } else {
                            if (byte.TryParse(ArgumentValue, out byte argumentOperValue)) {
                                // The argument variable is packed the same way: its type goes in
                                // the high byte and the parsed value in the low byte.
                                InstructionInstance.NdidOper.ID = (ushort) ((ArgumentVarType << 8) | argumentOperValue);
                            } else {
                                return new ValidationResult(new List<ValidationFailure> {
                                    new ValidationFailure("Аргумент", "Значение не допустимо")
                                });
                            }
                        }
                    }

                    break;
                }
                case ConfigType.SCRIPT:
                case ConfigType.None: {
                    result = _scriptValidator.Validate(this);
                    if (result.IsValid) {
                        switch (Action) {
                            case (ushort)CMDCODE.SCRIPTCODE_GOTO: {
                                // Any value from 0 to 65535 passes this check; a non-numeric label
                                // or one above 0xFFFF returns a single failure.
                                if (!uint.TryParse(Label, out var label) || label > 0xFFFF) {
                                    return new ValidationResult(new List<ValidationFailure> {
                                        new ValidationFailure("Label", "Значение должно быть числом от 1 до 65535")
                                    });
                                }

                                InstructionInstance.Label = label;
                                InstructionInstance.Ndid.ID = Script;
                                break;
                            }
                            case (ushort)CMDCODE.SCRIPTCODE_PAUSE: {
                                // The validator lets an empty Label through, so a time that is not a
                                // number of seconds is refused here.
                                if (!uint.TryParse(Label, out var seconds)) {
                                    return new ValidationResult(new List<ValidationFailure> {
                                        new ValidationFailure("Label", ValidateErrors.TimeError)
                                    });
                                }

                                InstructionInstance.Time = TimeSpan.FromSeconds(seconds);
                                break;
                            }
                            case (ushort)CMDCODE.SCRIPTCODE_END: {
                                InstructionInstance.ArgType = ArgType;
                                if (uint.TryParse(Label, out var label)) {
                                    if (InstructionInstance.ArgType == ArgumentType.Default) {
                                        InstructionInstance.Argument = label;
                                    }
                                    else {
                                        // Only the low 8 bits of the label are kept, so a label of
                                        // 300 packs as 44.
                                        InstructionInstance.NdidOper.ID = (ushort) ((ArgumentVarType << 8) | (byte) label);
                                    }
                                }
                                else {
                                    return new ValidationResult(new List<ValidationFailure> {
                                        new ValidationFailure("Label", "Значение не задано")
                                    });
                                }
                                break;
                            }
                        }
                    }

                    break;
                }
            }

            // result is still null only for an object type that none of the cases handles; that
            // case is reported as valid.
            return result ?? new ValidationResult();
        }
    }
}
