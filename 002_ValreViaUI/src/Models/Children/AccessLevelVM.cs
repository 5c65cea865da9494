/*
 * View model for one access level on a device (PPKId), exposing its access rules as an observable
 * list that mirrors CFG.AccessRules. The add, remove and area-change commands edit rule instances
 * that both lists share, then call RaiseChanges. The Areas and TimeZones lists are rebuilt from
 * TreeHelper on every read, each keeping a fixed first entry. Selecting the item announces both
 * lists as changed, so bound views read them again. init names the rules from the device's areas,
 * and OnUpdate empties the list before calling it again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using ValreVia.UI.Helpers;
using RubiconServer;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.Areas;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations;
using RubiconServer.Enums;

// ReSharper disable SpecifyStringComparison

namespace ValreVia.UI.Models.Children
{
    internal sealed class AccessLevelVM : RubiconObject<AccessLevel>
    {
        #region Fields

        private const string DEFAULTURI = "AccessLevel.png";
        /// <summary>
        /// Loaded once from the application resources when the type is first used, and shared by
        /// every access level instance.
        /// </summary>
        private static readonly ContextMenu _contextMenu = (ContextMenu)Application.Current.Resources["AccessLevelMenu"];

        /// <summary>
        /// Static, so one list serves every instance; the first entry, ID 0x4000, is the 'any area'
        /// choice that Areas keeps and that addRule and init also use.
        /// </summary>
        private static List<Area> _areas = new List<Area> { new Area(0x4000) { Name = "Любая область" } };
        /// <summary>
        /// Per instance; the first entry, time zone 0, is kept by TimeZones on each rebuild.
        /// </summary>
        private List<TimeZone> _timeZones = new List<TimeZone> { new TimeZone(0) { Name = "Всегда" } };

        private AccessRule _selectedAccessRule;

        private ObservableCollection<AccessRule> _alAccessRules;

        private DelegateCommand<AccessRule> _removeRule;
        private DelegateCommand<Area> _areaChanged;
        private DelegateCommand _addRule;


        #endregion

        #region Commands

        public DelegateCommand<AccessRule> RemoveRuleCommand => _removeRule ?? (_removeRule = new DelegateCommand<AccessRule>(removeRule));
        public DelegateCommand AddRuleCommand => _addRule ?? (_addRule = new DelegateCommand(addRule));
        public DelegateCommand<Area> AreaChanged => _areaChanged ?? (_areaChanged = new DelegateCommand<Area>(areaChanged));
        #endregion

        #region BindedProperties

        public override FileID FileID => (FileID)CFG.FileID;

        /// <summary>
        /// The level with ID 0 cannot be deleted.
        /// </summary>
        public override bool CanDelete => !CFG.ID.Equals((byte)0);

        /// <summary>
        /// Bound list of rules; edits go to both this list and CFG.AccessRules so the two stay in
        /// step.
        /// </summary>
        public ObservableCollection<AccessRule> ALAccessRules => _alAccessRules ?? (_alAccessRules = new ObservableCollection<AccessRule>());

        public AccessRule SelectedAccessRule { get => _selectedAccessRule; set => SetProperty(ref _selectedAccessRule, value); }

        public IEnumerable<Area> Areas
        {
            get
            {
                // The list is static, so it is cut back to its first entry before appending;
                // otherwise areas would pile up across reads. For example, with three areas on the
                // device each read yields four entries.
                _areas = _areas.Take(1).ToList();
                _areas.AddRange(TreeHelper.GetAreasConfigs(PPKId));

                return _areas;
            }
        }
        public IEnumerable<TimeZone> TimeZones
        {
            get
            {
                // Reading this list clears the selected rule as a side effect, so a view refresh
                // of the time zones drops the selection.
                SelectedAccessRule = null;
                _timeZones = _timeZones.Take(1).ToList();
                _timeZones.AddRange(TreeHelper.GetTimeZoneConfigs(PPKId));

                return _timeZones;
            }
        }

        public override string Name
        {
            get => CFG?.Name;
            set
            {
                CFG.Name = value;

                RaisePropertyChanged();
                UpdateNameInDictionary();
            }
        }
        public override bool IsSelected
        {
            get => base.IsSelected;
            set
            {
                // Only on selection are both lists announced as changed, so bound controls reread
                // them and get the device's current areas and time zones.
                if (value)
                {
                    RaisePropertyChanged(nameof(TimeZones));
                    RaisePropertyChanged(nameof(Areas));
                }

                base.IsSelected = value;
            }
        }

        #endregion

        public AccessLevelVM(byte id, System.Guid ppkid) : this(new AccessLevel(id), ppkid) { }

        public AccessLevelVM(AccessLevel cfg, System.Guid ppkid)
            : base(cfg, ppkid)
        {
            Img = DEFAULTURI;

            ContextMenu = _contextMenu;

            init();
        }

        #region Methods

        protected override void OnUpdate()
        {
            // init appends without clearing, so the list is emptied first to keep rules from
            // appearing twice.
            ALAccessRules.Clear();

            init();
        }

        public override ICongigFile GetFile()
        {
            return new AccessLevelFile(CFG);
        }

        public override void UpdateNameInDictionary()
        {
            // The key puts the level ID plus 0x6000 in the top 16 bits and ORs in the device's
            // complex ID. For example, ID 3 gives 0x6003 << 48 = 0x6003000000000000 before the OR.
            RubiconVisualObjectBase.AllDevicesNames[((CFG.ID + 0x6000UL) << 48) | TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }

        private void addRule()
        {
            // New rules start on ID 0x4000, the 'any area' entry.
            var rule = new AccessRule_Area
            {
                ID = 0x4000
            };

            ALAccessRules.Add(rule);
            CFG.AccessRules.Add(rule);

            SelectedAccessRule = rule;

            RaiseChanges();
        }
        private void removeRule(AccessRule accessRule)
        {
            // A null argument is ignored. The two lists are checked separately, and RaiseChanges
            // runs only when the configuration actually held the rule.
            if (accessRule == null)
                return;

            if (ALAccessRules.Contains(accessRule))
                ALAccessRules.Remove(accessRule);

            if (!CFG.AccessRules.Contains(accessRule)) return;
            CFG.AccessRules.Remove(accessRule);
            RaiseChanges();
        }

        protected override Task<ICmdResponce<AccessLevel>> readConfiguration()
        {
            return RubiconConnection.Read.OneAccessLevel((FileID)CFG.FileID);
        }

        private void areaChanged(Area area)
        {
            // Does nothing without a selected rule or an area. Otherwise it copies the area's ID
            // and name into that rule, the same instance held in CFG.AccessRules.
            if (SelectedAccessRule == null || area == null)
                return;

            SelectedAccessRule.ID = area.AreaID;
            SelectedAccessRule.ObjectName = area.Name;
            RaiseChanges();
        }

        private void init()
        {
            // Rule names come from the device's areas: ID 0x4000 maps to the 'any area' label, a
            // matching AreaID maps to that area's name, and an ID with no match gives null.
            var areas = TreeHelper.GetAreas(PPKId).ToList();

            foreach (var rule in CFG.AccessRules)
            {
                var access_area = rule.ID == 0x4000 ? "Любая область" : areas.Find(a => a.CFG.AreaID == rule.ID)?.Name;
                rule.ObjectName = access_area;

                ALAccessRules.Add(rule);
            }
        }
        #endregion

    }
}
