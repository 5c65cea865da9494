/*
 * Supplies the option lists that combo boxes bind to: every public property yields ComboBoxItem
 * value/label pairs for serial settings, device and script command codes, enum choices, schedule
 * fields and device timing codes. Enum-backed lists go through createItemsSource, which walks
 * Enum.GetValues and labels each value with getString. The rest are hand-written arrays, numeric
 * ranges from getNums, or tables computed by packing a 4-bit mantissa and a shift count into one
 * byte. Properties declared with { get; } = are built once when the class initializes, those using
 * ??= or a null check are built on first read and kept in the private fields, and the other
 * expression-bodied ones build a new sequence on every read. Several caches hold deferred LINQ
 * queries rather than arrays, so each enumeration of those re-runs the Select and creates new item
 * objects.
 */
namespace ResourceLibrary.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using RubiconServer;
    using RubiconServer.Data;
    using RubiconServer.Enums;
    using RubiconServer.Enums.Ladoga;
    using RubiconServer.Enums.Script;
    using RubiconServer.Extensions;

    public static partial class ItemSources
    {
        /// <summary>
        /// Two rates built once when the class initializes; every read returns the same array, and
        /// each label is just the number as text.
        /// </summary>
        public static IEnumerable<ComboBoxItem<int>> BaudRates { get; } =
            new[]
            {
                new ComboBoxItem<int>(9600, "9600"), new ComboBoxItem<int>(19200, "19200")
            };

        /// <summary>
        /// Same shape as BaudRates with four rates; the int value is the rate itself, not an index.
        /// </summary>
        public static IEnumerable<ComboBoxItem<int>> KD2BaudRates { get; } =
            new[]
            {
                new ComboBoxItem<int>(9600, "9600"), new ComboBoxItem<int>(19200, "19200"),
                new ComboBoxItem<int>(38400, "38400"), new ComboBoxItem<int>(115200, "115200")
            };

        /// <summary>
        /// Queried anew on every read, so ports that appear later are listed. TrimStart removes any
        /// leading 'C', 'O' or 'M' characters and int.Parse reads the rest: "COM3" gives value 3
        /// with label "COM3". If the remainder is not an integer, int.Parse throws FormatException
        /// when the sequence is enumerated, because Select is deferred.
        /// </summary>
        public static IEnumerable<ComboBoxItem<int>> ComPorts =>
            SerialPort.GetPortNames().Select(p => new ComboBoxItem<int>(int.Parse(p.TrimStart("COM".ToCharArray())), p));

        /// <summary>
        /// A new deferred query on each read, with one item per Language value labelled through
        /// getString.
        /// </summary>
        public static IEnumerable<ComboBoxItem<Language>> Languages => createItemsSource<Language>();

        /// <summary>
        /// Byte codes 0 and 1, in that order, built once.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> AlarmViewModes { get;} = new[]
                                                                               {
                                                                                   new ComboBoxItem<byte>(0, "Извещатели"),
                                                                                   new ComboBoxItem<byte>(1, "Области")
                                                                               };

        /// <summary>
        /// Take(2) keeps the first two Topology values in the order Enum.GetValues returns them,
        /// which is ascending by underlying value; the query is built once but re-runs on each
        /// enumeration.
        /// </summary>
        public static IEnumerable<ComboBoxItem<Topology>> Topologies { get;} = createItemsSource<Topology>().Take(2);
        /// <summary>
        /// Caches the deferred query from createItemsSource, not its results, so each enumeration
        /// still creates new item objects.
        /// </summary>
        public static IEnumerable<ComboBoxItem<TimingInterval>> TimeIntervals => _timeIntervals ??=
            createItemsSource<TimingInterval>();

        /// <summary>
        /// The stored value is the displayed count minus one: value 0 shows "1" and value 15 shows
        /// "16". The cache holds the query, so items are recreated on each enumeration.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> RetryItems => _retryItems ??=
            Enumerable.Range(0, 16).Select(r => new ComboBoxItem<byte>((byte)r, (r + 1).ToString()));

        /// <summary>
        /// Builds a new array on every read, unlike the other rate lists, which are built once.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> Speeds =>
            new[]
            {
                new ComboBoxItem<ushort>(9600, "9600"), new ComboBoxItem<ushort>(19200, "19200"),
                new ComboBoxItem<ushort>(38400, "38400"),
                new ComboBoxItem<ushort>(64000, "115200")
            };

        public static IEnumerable<ComboBoxItem<AUType>> AUTypes
        {
            get
            {
                // The first read materializes the enum items into an array; later reads return
                // that same sorted array.
                if (_auTypes != null) return _auTypes;
                _auTypes = createItemsSource<AUType>().ToArray();
                // Sorts in place with the default comparer, so the order comes from ComboBoxItem's
                // own comparison, not from enum value order.
                Array.Sort(_auTypes);
                return _auTypes;
            }
        }

        public static IEnumerable<ComboBoxItem<RS232TYPE>> RS232Types => createItemsSource<RS232TYPE>();

        public static IEnumerable<ComboBoxItem<uint>> RS232Speeds { get; } =
            new[]
            {
                new ComboBoxItem<uint>(300, "300"), new ComboBoxItem<uint>(600, "600"),
                new ComboBoxItem<uint>(1200, "1200"),
                new ComboBoxItem<uint>(2400, "2400"), new ComboBoxItem<uint>(4800, "4800"),
                new ComboBoxItem<uint>(9600, "9600"), new ComboBoxItem<uint>(19200, "19200"),
                new ComboBoxItem<uint>(38400, "38400"), new ComboBoxItem<uint>(57600, "57600"),
                new ComboBoxItem<uint>(115200, "115200")
            };

        /// <summary>
        /// Routings, Protocols, WorkModes and DayTypes each return a fresh createItemsSource query
        /// per read; Protocols' labels are the upper-cased enum names rather than GetString text.
        /// </summary>
        public static IEnumerable<ComboBoxItem<Routing>> Routings => createItemsSource<Routing>();
        
        public static IEnumerable<ComboBoxItem<TransportProtocol>> Protocols => createItemsSource<TransportProtocol>();

        public static IEnumerable<ComboBoxItem<WorkMode>> WorkModes => createItemsSource<WorkMode>();

        public static IEnumerable<ComboBoxItem<DAYTYPE>> DayTypes => createItemsSource<DAYTYPE>();

        /// <summary>
        /// Months 1 to 12; getMonths builds a new array on each read.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> Months => getMonths();

        /// <summary>
        /// getNums(24, 0, "00") gives values 0 to 23 with two-digit labels, so 7 shows as "07".
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> Hours => getNums(24, 0, "00");

        /// <summary>
        /// Values 0 to 59, padded to two digits in the same way as Hours.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> Minutes => getNums(60, 0, "00");

        /// <summary>
        /// New array per read; the first item, with value 0, is the empty choice.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> ScriptEvents => createScriptEvents();

        /// <summary>
        /// Each item's value is the CMDCODE cast to ushort and its label is GetString of that code.
        /// Order matters: AreaAndTcoConditionTypes takes the first two entries.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> VarConditionTypes { get;} = new[]
                                                                                    {
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_EQUAL, CMDCODE.SCRIPTCODE_CONDITION_EQUAL.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_NOT_EQUAL, CMDCODE.SCRIPTCODE_CONDITION_NOT_EQUAL.GetString()), new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_MORE, CMDCODE.SCRIPTCODE_CONDITION_MORE.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_MORE_OR_EQUAL, CMDCODE.SCRIPTCODE_CONDITION_MORE_OR_EQUAL.GetString()), 
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_LESS, CMDCODE.SCRIPTCODE_CONDITION_LESS.GetString()), 
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_CONDITION_LESS_OR_EQUAL, CMDCODE.SCRIPTCODE_CONDITION_LESS_OR_EQUAL.GetString())
                                                                                    };

        /// <summary>
        /// Only the first NOPActions entry, the SCRIPTCODE_GOTO item, so reordering NOPActions
        /// changes this list.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> ScriptActions => NOPActions.Take(1);

        /// <summary>
        /// The equal and not-equal items, because they are the first two entries of
        /// VarConditionTypes.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> AreaAndTcoConditionTypes => VarConditionTypes.Take(2);

        /// <summary>
        /// Cached array of four script flow codes; ScriptActions depends on SCRIPTCODE_GOTO staying
        /// first.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> NOPActions => _nopActions ??= new[]
                                                                                      {
                                                                                          new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_GOTO, CMDCODE.SCRIPTCODE_GOTO.GetString()),
                                                                                          new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_PAUSE, CMDCODE.SCRIPTCODE_PAUSE.GetString()),
                                                                                          new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_END, CMDCODE.SCRIPTCODE_END.GetString()),
                                                                                          new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_NOP, CMDCODE.SCRIPTCODE_NOP.GetString())
                                                                                      };

        /// <summary>
        /// Area commands and the two technical signal codes, stored as ushort so they share one
        /// value type with the script lists; built once on first read and then shared.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> AreaActions => _areaActions ??= new[]
                                                                                        {
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_RESET, CMDCODE.CMDCODE_RESET.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_ARM, CMDCODE.CMDCODE_ARM.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_DISARM, CMDCODE.CMDCODE_DISARM.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_DISABLE_ALL_NONNORM, CMDCODE.CMDCODE_DISABLE_ALL_NONNORM.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_ENABLE_ALL_DISABLED, CMDCODE.CMDCODE_ENABLE_ALL_DISABLED.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.EVCODE_TECH_SIGNAL_ON, CMDCODE.EVCODE_TECH_SIGNAL_ON.GetString()),
                                                                                            new ComboBoxItem<ushort>((ushort)CMDCODE.EVCODE_TECH_SIGNAL_OFF, CMDCODE.EVCODE_TECH_SIGNAL_OFF.GetString())
                                                                                        };

        /// <summary>
        /// Codes offered for a TCO event, each cast to ushort and labelled by GetString; the array
        /// is built once on first read and shared by all callers.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> TCOEvents => _tcoEvents ??= new[]
                                                                                    {
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_RESET, CMDCODE.CMDCODE_RESET.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_TURN_ON, CMDCODE.CMDCODE_TURN_ON.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_TURN_OFF, CMDCODE.CMDCODE_TURN_OFF.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_DISABLE, CMDCODE.CMDCODE_DISABLE.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_ENABLE, CMDCODE.CMDCODE_ENABLE.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_OPEN_DOOR, CMDCODE.ACCODE_OPEN_DOOR.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_BLOCK, CMDCODE.ACCODE_BLOCK.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_RELEASE, CMDCODE.ACCODE_RELEASE.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ATTENTION, CMDCODE.LEDCODE_ATTENTION.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_FIRE, CMDCODE.LEDCODE_FIRE.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ALARM, CMDCODE.LEDCODE_ALARM.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ARM_DELAY, CMDCODE.LEDCODE_ARM_DELAY.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ALARM_DELAY, CMDCODE.LEDCODE_ALARM_DELAY.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_FAULT, CMDCODE.LEDCODE_FAULT.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_NOT_READY, CMDCODE.LEDCODE_NOT_READY.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ARMED, CMDCODE.LEDCODE_ARMED.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_EVACUATION, CMDCODE.LEDCODE_EVACUATION.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_START, CMDCODE.LEDCODE_START.GetString()),
                                                                                        new ComboBoxItem<ushort>((ushort)CMDCODE.LEDCODE_ACCOMPLISHED, CMDCODE.LEDCODE_ACCOMPLISHED.GetString())
                                                                                    };

        public static IEnumerable<ComboBoxItem<TCUsecase>> TCOUsecases
        {
            get
            {
                if (_tcoUsecases != null) return _tcoUsecases;
                // Starts with an extra item whose value is 0 (the literal 0 converts to any enum
                // type), placed ahead of the enum's own members.
                var list = new List<ComboBoxItem<TCUsecase>> { new ComboBoxItem<TCUsecase>(0, "Все") };
                // Appends every TCUsecase value in Enum.GetValues order, each with its GetString
                // label.
                list.AddRange(Enum.GetValues(typeof(TCUsecase)).Cast<TCUsecase>()
                                  .Select(uc => new ComboBoxItem<TCUsecase>(uc, uc.GetString())));
                // Materialized to an array so later reads return the same items rather than
                // re-running the query.
                _tcoUsecases = list.ToArray();

                return _tcoUsecases;
            }
        }

        /// <summary>
        /// Arithmetic operator codes for variable actions, cached as one shared array after the
        /// first read.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> VarActions =>
            _varActions ??= new[]
                           {
                               new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_OPERATOR_SET, CMDCODE.SCRIPTCODE_OPERATOR_SET.GetString()),
                               new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_OPERATOR_MINUS, CMDCODE.SCRIPTCODE_OPERATOR_MINUS.GetString()),
                               new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_OPERATOR_PLUS, CMDCODE.SCRIPTCODE_OPERATOR_PLUS.GetString()),
                               new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_OPERATOR_DIVIDE, CMDCODE.SCRIPTCODE_OPERATOR_DIVIDE.GetString()),
                               new ComboBoxItem<ushort>((ushort)CMDCODE.SCRIPTCODE_OPERATOR_MULTIPLY, CMDCODE.SCRIPTCODE_OPERATOR_MULTIPLY.GetString())
                           };

        /// <summary>
        /// The values are fixed codes listed in display order, not in numeric order; 0 is the empty
        /// choice.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ushort>> VarTypes   => _varTypes ??= new[]
                                                                                    {
                                                                                        new ComboBoxItem<ushort>(0, "Нет"),
                                                                                        new ComboBoxItem<ushort>(42, "Переменная области"),
                                                                                        new ComboBoxItem<ushort>(56, "Глобальная переменная"),
                                                                                        new ComboBoxItem<ushort>(47, "Локальная переменная")
                                                                                    };

        /// <summary>
        /// Every APType value, cached as a deferred query.
        /// </summary>
        public static IEnumerable<ComboBoxItem<APType>> KD2AP1AlgType =>
            _kd2AP1AlgType ??= createItemsSource<APType>();

        /// <summary>
        /// Only the first three APType values, in ascending value order.
        /// </summary>
        public static IEnumerable<ComboBoxItem<APType>> KD2AP2AlgType =>
            _kd2AP2AlgType ??= createItemsSource<APType>().Take(3);

        /// <summary>
        /// Skip(1) drops the lowest TalraliaType value, then the rest are ordered by Name; the
        /// cached query re-sorts on each enumeration.
        /// </summary>
        public static IEnumerable<ComboBoxItem<TalraliaType>> TalraliaTypes => _talraliaTypes ??= createItemsSource<TalraliaType>().Skip(1)
                                                                                              .OrderBy(rt => rt.Name);

        /// <summary>
        /// New query per read over all ReaderInterface values.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ReaderInterface>> ReaderInterfaces =>
            createItemsSource<ReaderInterface>();

        /// <summary>
        /// Two choices only: value 0 with a fixed label, and Rs485 with its GetString label.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ReaderInterface>> PeripheryReaderInterfaces =>
            _peripheryReaderInterfaces ??= new[]
                                           {
                                               new ComboBoxItem<ReaderInterface>(0, "TouchMemory"),
                                               new ComboBoxItem<ReaderInterface>(ReaderInterface.Rs485, ReaderInterface.Rs485.GetString())
                                           };

        public static IEnumerable<ComboBoxItem<PeripheryMode>> PeripheryModes => createItemsSource<PeripheryMode>();

        /// <summary>
        /// A List rather than an array, led by a value-0 empty entry; the same List instance is
        /// handed to every caller.
        /// </summary>
        public static IEnumerable<ComboBoxItem<CMDCODE>> SMSCommandAreaActions =>
            _smsCommandAreaActions ??= new List<ComboBoxItem<CMDCODE>>
                                       {
                                           new ComboBoxItem<CMDCODE>(0, "Нет"),
                                           new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_RESET, CMDCODE.CMDCODE_RESET.GetString()),
                                           new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_ARM, CMDCODE.CMDCODE_ARM.GetString()),
                                           new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_DISARM, CMDCODE.CMDCODE_DISARM.GetString()),
                                           new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_DISABLE_ALL_NONNORM, CMDCODE.CMDCODE_DISABLE_ALL_NONNORM.GetString()),
                                           new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_ENABLE_ALL_DISABLED, CMDCODE.CMDCODE_ENABLE_ALL_DISABLED.GetString())
                                       };

        /// <summary>
        /// Array counterpart for TCO commands, also led by a value-0 entry and built on first read.
        /// </summary>
        public static IEnumerable<ComboBoxItem<CMDCODE>> SMSCommandTCOActions =>
            _smsCommandTCOActions ??= new[]
                                      {
                                          new ComboBoxItem<CMDCODE>(0, "Нет"), new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_RESET, CMDCODE.CMDCODE_RESET.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_TURN_ON, CMDCODE.CMDCODE_TURN_ON.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.CMDCODE_TURN_OFF, CMDCODE.CMDCODE_TURN_OFF.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.ACCODE_BLOCK, CMDCODE.ACCODE_BLOCK.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.ACCODE_RELEASE, CMDCODE.ACCODE_RELEASE.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.ACCODE_OPEN_DOOR, CMDCODE.ACCODE_OPEN_DOOR.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.FIRECODE_MANUAL_EXTINGUICHING, CMDCODE.FIRECODE_MANUAL_EXTINGUICHING.GetString()),
                                          new ComboBoxItem<CMDCODE>(CMDCODE.FIRECODE_STOP_EXTINGUICHING, CMDCODE.FIRECODE_STOP_EXTINGUICHING.GetString())
                                      };

        public static IEnumerable<ComboBoxItem<byte>> RkCount
        {
            get
            {
                if (_rkCount == null) _rkCount = getNums(31, 1);
                // Values 1 to 31 with plain labels: getNums(31, 1) starts at 1 and yields 31
                // numbers, built afresh on every read.
                return getNums(31, 1);
            }
        }

        /// <summary>
        /// Byte codes are stored values, not positions: they run 0 to 4 and then 7.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> MPT { get;} = new[]
                                                                    {
                                                                        new ComboBoxItem<byte>(0, "Мощный выход, импульсный"),
                                                                        new ComboBoxItem<byte>(1, "Простой выход, импульсный"),
                                                                        new ComboBoxItem<byte>(2, "Групповой"),
                                                                        new ComboBoxItem<byte>(3, "Мощный выход, постоянный"),
                                                                        new ComboBoxItem<byte>(4, "Простой выход, постоянный"),
                                                                        new ComboBoxItem<byte>(7, "Пользовательский")
                                                                    };

        /// <summary>
        /// Power mode codes 0 to 2, built once.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> MPTPowerModes { get; } = new[]
                                                                               {
                                                                                   new ComboBoxItem<byte>(0, "Только адресный шлейф"),
                                                                                   new ComboBoxItem<byte>(1, "Автовыбор"),
                                                                                   new ComboBoxItem<byte>(2, "Только внешнее питание")
                                                                               };

        /// <summary>
        /// Quantities from 0 to 245760 with their packed codes, computed on first read; see
        /// getIsmTimes for the packing.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> ISM12Times => _ismTimes ??= getIsmTimes();

        /// <summary>
        /// Dictionary from quantity to packed code for quantities 1 to 500000; the first read runs
        /// a 500000-step loop, and the same mutable Dictionary is returned to all callers
        /// afterwards.
        /// </summary>
        public static Dictionary<int, byte> ISM220Times => _ism220Times ??= getISM220Times();

        /// <summary>
        /// Quantity-to-code table from getISM5Times, cached after the first read.
        /// </summary>
        public static Dictionary<int, byte> ISM5Times => _ism5Times ??= getISM5Times();

        /// <summary>
        /// Table from getISM5Currents, cached separately from ISM5Times.
        /// </summary>
        public static Dictionary<int, byte> ISM5Currents => _ism5Currents ??= getISM5Currents();

        /// <summary>
        /// Codes 0 to 2 in a fixed array built once.
        /// </summary>
        public static IEnumerable<ComboBoxItem<byte>> GPRSModes { get; } = new[]
                                                                           {
                                                                               new ComboBoxItem<byte>(0, "Отключено"),
                                                                               new ComboBoxItem<byte>(1, "Резервный канал"),
                                                                               new ComboBoxItem<byte>(2, "Основной канал"),
                                                                           };

        /// <summary>
        /// New two-item array on each read.
        /// </summary>
        public static IEnumerable<ComboBoxItem<BusterMode>> BusterModes => new[]
                                                                           {
                                                                               new ComboBoxItem<BusterMode>(BusterMode.OnTamper, BusterMode.OnTamper.GetString()),
                                                                               new ComboBoxItem<BusterMode>(BusterMode.OnAlarm, BusterMode.OnAlarm.GetString())
                                                                           };

        /// <summary>
        /// ConfigType.None leads as the empty choice; the other four use their GetString labels. A
        /// new array is built per read.
        /// </summary>
        public static IEnumerable<ComboBoxItem<ConfigType>> InstructionObjects => new[]
                                                                                  {
                                                                                      new ComboBoxItem<ConfigType>(ConfigType.None, "Нет"),
                                                                                      new ComboBoxItem<ConfigType>(ConfigType.ZONE, ConfigType.ZONE.GetString()),
                                                                                      new ComboBoxItem<ConfigType>(ConfigType.TCO, ConfigType.TCO.GetString()),
                                                                                      new ComboBoxItem<ConfigType>(ConfigType.SCRIPT, ConfigType.SCRIPT.GetString()),
                                                                                      new ComboBoxItem<ConfigType>(ConfigType.Ladoga_zones, ConfigType.Ladoga_zones.GetString())
                                                                                  };

        public static IEnumerable<ComboBoxItem<InstructionType>> InstructionTypes => createItemsSource<InstructionType>();

        /// <summary>
        /// RubiconObjType labels come from getString, where three values borrow PPKType labels and
        /// all others get the KD2 label.
        /// </summary>
        public static IEnumerable<ComboBoxItem<RubiconObjType>> RubiconObjectTypes => _rubiconObjectTypes ??=
                                                                                          createItemsSource<RubiconObjType>();

        public static IEnumerable<ComboBoxItem<PPKType>> PPKTypes => _ppkTypes ??= createItemsSource<PPKType>();

        /// <summary>
        /// Lazy caches behind the properties above; each is null until its property is first read,
        /// then holds the same instance for the life of the process. Fields typed IEnumerable hold
        /// deferred queries, so only the arrays, the List and the Dictionaries keep actual item
        /// objects.
        /// </summary>
        private static ComboBoxItem<ushort>[]           _nopActions;
        private static ComboBoxItem<ushort>[]           _areaActions;
        private static ComboBoxItem<ushort>[]           _tcoEvents;
        private static ComboBoxItem<ushort>[]           _varActions;
        private static ComboBoxItem<ushort>[]           _varTypes;
        private static ComboBoxItem<TCUsecase>[]        _tcoUsecases;
        private static List<ComboBoxItem<CMDCODE>>      _smsCommandAreaActions;
        private static ComboBoxItem<CMDCODE>[]          _smsCommandTCOActions;
        private static IEnumerable<ComboBoxItem<byte>>  _rkCount;
        private static ComboBoxItem<AUType>[]           _auTypes;
        private static IEnumerable<ComboBoxItem<byte>>  _retryItems;
        private static IEnumerable<ComboBoxItem<TimingInterval>> _timeIntervals;
        private static IEnumerable<ComboBoxItem<byte>>  _ismTimes;
        private static Dictionary<int, byte>            _ism220Times;
        private static Dictionary<int, byte>            _ism5Times;
        private static Dictionary<int, byte>            _ism5Currents;
        private static IEnumerable<ComboBoxItem<APType>>       _kd2AP1AlgType;
        private static IEnumerable<ComboBoxItem<APType>>       _kd2AP2AlgType;
        private static IEnumerable<ComboBoxItem<TalraliaType>>   _talraliaTypes;
        private static ComboBoxItem<ReaderInterface>[]  _peripheryReaderInterfaces;
        private static IEnumerable<ComboBoxItem<RubiconObjType>> _rubiconObjectTypes;
        private static IEnumerable<ComboBoxItem<PPKType>>        _ppkTypes;

        /// <summary>
        /// Built fresh on each read of ScriptEvents; the value-0 item comes first as the empty
        /// choice, followed by access-control codes and CMDCODE_ARM_FAULT.
        /// </summary>
        private static IEnumerable<ComboBoxItem<ushort>> createScriptEvents() =>
            new[]
            {
                new ComboBoxItem<ushort>(0, "Нет"), new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_ACCESS_ALLOWED, CMDCODE.ACCODE_ACCESS_ALLOWED.GetString()),
                new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_ACCESS_DENY, CMDCODE.ACCODE_ACCESS_DENY.GetString()), new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_ACCESS_PASSED, CMDCODE.ACCODE_ACCESS_PASSED.GetString()),
                new ComboBoxItem<ushort>((ushort)CMDCODE.ACCODE_ACCESS_PASSED_BY_BUTTON, CMDCODE.ACCODE_ACCESS_PASSED_BY_BUTTON.GetString()), 
                new ComboBoxItem<ushort>((ushort)CMDCODE.CMDCODE_ARM_FAULT, CMDCODE.CMDCODE_ARM_FAULT.GetString()), 
            };

        /// <summary>
        /// The range runs from first for count numbers, each cast to byte: getNums(31, 1) gives 1
        /// to 31. A null or empty format yields plain text, while "00" pads to two digits.
        /// </summary>
        private static IEnumerable<ComboBoxItem<byte>> getNums(byte count, byte first = 0, string format = null) =>
            Enumerable.Range(first, count)
                      .Select(n => new ComboBoxItem<byte>((byte)n, string.IsNullOrEmpty(format) ? n.ToString() : n.ToString(format)));

        /// <summary>
        /// Values are month numbers 1 to 12, so they can be stored directly as a calendar month.
        /// </summary>
        private static ComboBoxItem<byte>[] getMonths() =>
            new[]
            {
                new ComboBoxItem<byte>(1, "Январь"), new ComboBoxItem<byte>(2, "Февраль"), new ComboBoxItem<byte>(3, "Март"),
                new ComboBoxItem<byte>(4, "Апрель"), new ComboBoxItem<byte>(5, "Май"), new ComboBoxItem<byte>(6, "Июнь"),
                new ComboBoxItem<byte>(7, "Июль"), new ComboBoxItem<byte>(8, "Август"), new ComboBoxItem<byte>(9, "Сентябрь"),
                new ComboBoxItem<byte>(10, "Октябрь"), new ComboBoxItem<byte>(11, "Ноябрь"), new ComboBoxItem<byte>(12, "Декабрь")
            };

        /// <summary>
        /// One item per enum value in Enum.GetValues order, labelled through getString; the query
        /// is deferred, so each enumeration builds new items.
        /// </summary>
        private static IEnumerable<ComboBoxItem<T>> createItemsSource<T>() =>
            Enum.GetValues(typeof(T)).Cast<T>().Select(t => new ComboBoxItem<T>(t, getString(t)));

        /// <summary>
        /// Display text of an enum value listed by createItemsSource: RubiconServer's GetString for
        /// the type, except the two types that have none.
        /// </summary>
        private static string getString<T>(T value) => value switch
        {
            Language v => v.GetString(),
            Topology v => v.GetString(),
            TimingInterval v => v.GetString(),
            AUType v => v.GetString(),
            RS232TYPE v => v.GetString(),
            Routing v => v.GetString(),
            TransportProtocol v => v.ToString().ToUpperInvariant(),
            WorkMode v => v.GetString(),
            DAYTYPE v => v.GetString(),
            APType v => v.GetString(),
            TalraliaType v => v.GetString(),
            ReaderInterface v => v.GetString(),
            PeripheryMode v => v.GetString(),
            InstructionType v => v.GetString(),
            RubiconObjType v => v switch
            {
                RubiconObjType.PPK_E => PPKType.PPK_E.GetString(),
                RubiconObjType.PPK_M => PPKType.PPK_M.GetString(),
                RubiconObjType.PPK_T => PPKType.PPK_T.GetString(),
                _ => NetDevType.KD2.GetString()
            },
            PPKType v => v.GetString(),
            _ => value.ToString()
        };

        /// <summary>
        /// Builds the ISM12 list as sorted quantity/code pairs: the code keeps a mantissa j in its
        /// high nibble and a shift i in its low nibble, and the quantity is (j &lt;&lt; i) &gt;&gt;
        /// 1.
        /// </summary>
        private static IEnumerable<ComboBoxItem<byte>> getIsmTimes()
        {
            // Seeded pairs win over computed ones, because the loop only adds keys not yet
            // present: without the seed, quantity 1 would first appear at i=0, j=2 with code 32,
            // but the seed fixes it to 16.
            var ismTimes = new Dictionary<int, byte> { { 0, 0 }, { 1, 16 }, { 2, 48 } };
            // The outer loop runs over shifts and the inner one over mantissas, so for each
            // quantity the code with the smallest shift, then the smallest mantissa, is kept.
            for (var i = 0; i <= 15; i++)
            for (var j = 0; j <= 15; j++)
            {
                // Halves the shifted mantissa: i=0, j=6 gives (6 << 0) >> 1 = 3; the largest,
                // i=15, j=15, gives 245760.
                var k = (j << i) >> 1;
                // (j << 4) | i never exceeds 255, so the byte cast loses nothing: i=0, j=6 gives
                // code 96, and the later i=1, j=3 for quantity 3 is skipped.
                if (!ismTimes.ContainsKey(k)) ismTimes[k] = (byte)((j << 4) | i);
            }

            // Sorted by quantity; the label is the quantity in decimal and the value is the code.
            // This deferred query captures the dictionary, so the loops run once but sorting and
            // item creation repeat on each enumeration.
            return ismTimes.OrderBy(x => x.Key).Select(x => new ComboBoxItem<byte>(x.Value, x.Key.ToString()));
        }

        /// <summary>
        /// Maps each quantity from 1 to 500000 to a byte code holding a 4-bit mantissa minus one in
        /// the high nibble and a shift count in the low nibble, keeping only the first quantity
        /// seen for each code.
        /// </summary>
        private static Dictionary<int, byte> getISM220Times()
        {
            var ism220Times = new Dictionary<int, byte>();

            for (var j = 1; j <= 500000; j++)
            {
                var i  = j;
                int p1 = 0;
                // Shifts right until the value fits in four bits (below 16), counting the shifts
                // in p1: 18 becomes 9 with p1 = 1. For j up to 500000, p1 reaches at most 15, so
                // the 0x0F mask leaves it unchanged.
                while ((i & 0xFFFFFFF0) > 0)
                {
                    i >>= 1;
                    p1++;
                }

                byte p2 = 0;
                if (i > 0)
                {
                    i--;
                    // The mantissa minus one goes to the high nibble: for 18, (8 << 4) | 1 = 129.
                    // The largest high part is 14 << 4, so the byte cast keeps every bit.
                    p2 = (byte)((i << 4) | (p1 & 0x0F));
                }

                // Deduplicates by code, not by quantity: 16 and 17 both reduce to 8 with one
                // shift, giving code 113, so only 16 is stored. ContainsValue scans every stored
                // entry on each step.
                if (!ism220Times.ContainsValue(p2))
                    ism220Times[j] = p2;
            }

            // Rebuilds the dictionary from the entries sorted by quantity.
            return ism220Times.OrderBy(x => x.Key).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Maps each quantity to the smallest byte code whose low nibble times two to the power of
        /// its high nibble equals that quantity.
        /// </summary>
        private static Dictionary<int, byte> getISM5Times()
        {
            var ism5Times = new Dictionary<int, byte>();
            // Covers codes 0 to 254; the condition i < 0xFF also stops the byte counter before it
            // could wrap back to 0.
            for (byte i = 0; i < 0xFF; i++)
            {
                // Shifts the low nibble left by the high nibble: 0x28 (40) gives 8 << 2 = 32.
                var key = (i & 0x0F) << (i >> 4);
                // Codes are tried in ascending order, so the smallest code per quantity wins: 0x34
                // also gives 32 but is skipped. Every code with a low nibble of 0 maps to quantity
                // 0, which is kept as code 0.
                if (!ism5Times.ContainsKey(key))
                    ism5Times[key] = i;
            }

            // Returned as a new dictionary built from the entries sorted by quantity.
            return ism5Times.OrderBy(x => x.Key).ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Uses the same nibble packing as getISM5Times, so the resulting table holds the same
        /// pairs; it is built and cached separately for ISM5Currents.
        /// </summary>
        private static Dictionary<int, byte> getISM5Currents()
        {
            var ism5Currents = new Dictionary<int, byte>();
            for (byte i = 0; i < 0xFF; i++)
            {
                var key = (i & 0x0F) << (i >> 4);
                if (!ism5Currents.ContainsKey(key))
                    ism5Currents[key] = i;
            }

            return ism5Currents.OrderBy(x => x.Key).ToDictionary(p => p.Key, p => p.Value);
        }
    }
}
