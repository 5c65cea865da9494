/*
 * Wraps a time-zone configuration for the UI and keeps an observable list of its time intervals in
 * step with the configuration's own list. The add and remove commands change both lists together
 * and call RaiseChanges. A read from the device calls OnUpdate, which rebuilds the observable list
 * from the configuration. Renaming writes into the configuration and re-registers the name in the
 * shared device-name dictionary, keyed by the zone number plus TimeZone.FIRST_TZ minus one in the
 * top 16 bits, ORed with the PPK complex ID; number 1 maps to FIRST_TZ.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Objects;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using Application = System.Windows.Application;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace ValreVia.UI.Models.Children
{
    internal sealed class TimeZoneVM : RubiconObject<TimeZone>
    {
        #region Private fields

        /// <summary>
        /// Built as a new collection filled with the same TimeInterval objects as
        /// CFG.TimeIntervals, so each edit must be applied to both lists.
        /// </summary>
        private ObservableCollection<TimeInterval>? _timeIntervals;
        private DelegateCommand? _addTimeZone;
        private DelegateCommand<TimeInterval>? _removeTimeInterval;

        #endregion

        #region Public properties

        /// <summary>Идентификатор файла. Этот идентификатор используется при откравке отдельной конфигурации</summary>
        public override FileID FileID => (FileID)CFG.FileID;

        /// <summary>Коллекция временных интервалов</summary>
        public ObservableCollection<TimeInterval>? TimeIntervals
        {
            get => _timeIntervals;
            // SetProperty raises the change notification, so when OnUpdate replaces the whole
            // collection, bound views switch to the new list.
            set => SetProperty(ref _timeIntervals, value);
        }

        /// <summary>Команда, которая добавляет новый временной интервал</summary>
        public DelegateCommand AddTimeZoneCommand => _addTimeZone ?? (_addTimeZone = new DelegateCommand(addTimeZone));

        /// <summary>Команда, которая удаляет временной интервал</summary>
        public DelegateCommand<TimeInterval> RemoveTimeZoneCommand => _removeTimeInterval ?? (_removeTimeInterval = new DelegateCommand<TimeInterval>(removeTimeZone));

        /// <summary>Название конфигурации</summary>
        public override string? Name
        {
            get => CFG?.Name;
            set
            {
                // The name is stored only in the configuration; the getter reads it back from
                // there, so there is no separate copy to keep in sync.
                CFG.Name = value!;
                RaisePropertyChanged(nameof(Name));

                UpdateNameInDictionary();
            }
        }


        /// <summary>
        /// Builds a fresh TimeZone from the number and passes it to the other constructor, so both
        /// paths run the same init.
        /// </summary>
        public TimeZoneVM(byte number, System.Guid ppkid) : this(new TimeZone(number), ppkid)
        {

        }

        /// <summary>Инициализирует конфигурацию</summary>
        /// <param name="cfg">Конфигурация временной зоны</param>
        /// <param name="ppkid">ID виртуального объекта, в котором хранится объект</param>
        public TimeZoneVM(TimeZone cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        /// <summary>Общая часть конструкторов инициализации</summary>
        private void init()
        {
            // Falls back to an empty TimeZone when CFG is null, so the interval list and the
            // dictionary key below can be built.
            CFG ??= new TimeZone();

            Img         = "TimeZone.png";
            ContextMenu = (ContextMenu)Application.Current.Resources["TimeZoneMenu"];

            // The collection must exist before the view binds to it; it is only a snapshot, so
            // later replacements of CFG.TimeIntervals are not seen until OnUpdate rebuilds it.
            initTimeIntervalCollection();

            UpdateNameInDictionary();
        }

        #endregion

        #region Конфигурация читается/клонируется/переименовывается/сохраняется

        /// <summary>Создает коллекцию временных интервалов из конфигурации</summary>
        private void initTimeIntervalCollection() => TimeIntervals = new ObservableCollection<TimeInterval>(CFG.TimeIntervals);

        /// <summary>Добавляет новый временной интервал (команда)</summary>
        private void addTimeZone()
        {
            var timeInterval = new TimeInterval();
            // The same instance goes into both lists, so edits made through the view also reach
            // the configuration.
            TimeIntervals!.Add(timeInterval);
            CFG.TimeIntervals.Add(timeInterval);
            RaiseChanges();
        }

        /// <summary>Удаляет переданный временной интервал (команда)</summary>
        /// <param name="timeInterval">Временной интервал</param>
        private void removeTimeZone(TimeInterval timeInterval)
        {
            // If the interval is in neither list, both Remove calls do nothing, yet RaiseChanges
            // still runs.
            TimeIntervals!.Remove(timeInterval);
            CFG.TimeIntervals.Remove(timeInterval);
            RaiseChanges();
        }

        /// <summary>Обновляет конфигурацию при чтении</summary>
        protected override void OnUpdate() => initTimeIntervalCollection();


        #endregion

        #region Чтение/Запись/Изменения


        /// <summary>Читает конфигурацию временной зоны из памяти</summary>
        protected override Task<ICmdResponce<TimeZone>> readConfiguration() => RubiconConnection.Read.OneTimeZone((FileID)CFG.FileID);

        /// <summary>Возвращает файл временной зоны</summary>
        public override ICongigFile GetFile() => new TimeZoneFile(CFG);

        #endregion

        /// <summary>Обновляет имя в словаре имен устройств</summary>
        public override void UpdateNameInDictionary() => RubiconVisualObjectBase.AllDevicesNames[((ulong)(CFG.Number + TimeZone.FIRST_TZ - 1) << 48) | TreeHelper.GetPPKComplexID(PPKId)] = Name;
    }
}
