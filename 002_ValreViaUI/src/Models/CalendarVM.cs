/*
 * Presents a device's calendar configuration as a tree node whose children are time-zone view
 * models, one for each entry in CFG.TimeZones. OnInit builds the children from CFG.TimeZones, and
 * OnUpdate also runs it, so loading a new configuration rebuilds the list. Adding or removing a
 * child keeps three stores in step: the Configs collection, CFG.TimeZones and the file
 * ConfigManager keeps for this PPKId. Reading goes through RubiconConnection, and writing uses the
 * CalendarFile wrapper returned by GetFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ValreVia.UI.Models.Children;
using RubiconServer;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Enums;
using AreasVisualGraph;
using ResourceLibrary.Utils;
using Calendar = RubiconServer.Configurations.CalendarAndTimeZones.Calendar;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace ValreVia.UI.Models
{
    sealed class CalendarVM: RubiconObject<Calendar, TimeZone, TimeZoneVM>
    {
        public override FileID FileID => FileID.CALENDAR_FILE;
        public override bool CanDelete => false;

        #region public CalendarVM(Guid ppkid)
        public CalendarVM(Guid ppkid) : base(new RubiconObject<Calendar>(new Calendar(), ppkid), ppkid)
        {
            init();
        }
        private void init()
        {
            Name = ResourceLibrary.Properties.Notifications.TimeAreas;
            Img = "calendar.png";
            ContextMenu = (ContextMenu)Application.Current.Resources["TimeZonesMenu"];
            // Makes sure a calendar object exists even if the base left CFG null.
            if (CFG == null)
            {
                Update(new Calendar());
            }
        }
        #endregion public CalendarVM(Guid ppkid)
        protected override System.Threading.Tasks.Task<ICmdResponce<Calendar>> readConfiguration()
        {
            return RubiconConnection.Read.Calendar();
        }
        #region protected override void OnRemoveChild(TimeZoneVM child)
        /// <summary>
        /// The zone leaves both Configs and CFG.TimeZones, so the next OnInit rebuild cannot bring
        /// it back, and its stored file is deleted by the child's FileID.
        /// </summary>
        protected override void OnRemoveChild(TimeZoneVM child)
        {
            Configs.Remove(child.CFG);
            CFG.TimeZones.Remove(child.CFG);
            ConfigManager.Delete(PPKId, child.CFG.FileID);
        }
        #endregion protected override void OnRemoveChild(TimeZoneVM child)
        #region public override void CreateChild()
        public override void CreateChild()
        {
            IEnumerable<byte> _numbers = Configs.Select(ch => ch.Number);
            // The limit is counted from Configs. With 15 zones present, the sixteenth request
            // shows AddTZError and adds nothing.
            if (_numbers.Count() >= 15) 
            { 
                MessageBox.Show(ResourceLibrary.Properties.Notifications.AddTZError, ResourceLibrary.Properties.Notifications.Error); 
                return; 
            }
            // The new zone number comes from FindEmptyId over the numbers in use. The zone goes
            // into CFG.TimeZones, then AddChild puts it in Configs through OnAddChild, and finally
            // it is saved through ConfigManager.
            var tmpChild = new TimeZoneVM(_numbers.FindEmptyId<byte>(), PPKId);
            CFG.TimeZones.Add(tmpChild.CFG);
            AddChild(tmpChild);
            ConfigManager.Save(PPKId, tmpChild.CFG);
        }
        #endregion public override void CreateChild()
        #region protected override void OnUpdate()
        protected override void OnUpdate()
        {
            OnInit();
        }
        #endregion protected override void OnUpdate()
        #region protected override void OnInit()
        protected override void OnInit()
        {
            // Clearing first stops repeated updates from duplicating children. Each AddChild also
            // appends the zone to Configs through OnAddChild.
            ClearChildren();
            CFG.TimeZones.ForEach(tz =>
            {
                AddChild(new TimeZoneVM(tz, PPKId));
            });
        }
        #endregion protected override void OnInit()
        protected override void OnAddChild(TimeZoneVM child)
        {
            base.OnAddChild(child);
            Configs.Add(child.CFG);
        }
        #region public override void ApplyChanges()
        public override void ApplyChanges()
        {
            // The calendar counts as written only when no child time zone is dirty.
            StateContext.ChangeState(Children.Any(c => c.StateContext.IsDirty) ? ObjectState.SAVEDNOTWRITED : ObjectState.SAVED_WRITED);
        }
        #endregion public override void ApplyChanges()
        #region public override ICongigFile GetFile()
        public override ICongigFile GetFile()
        {
            return new CalendarFile(this.CFG);
        }
        #endregion
        #region public override void UpdateNameInDictionary()
        public override void UpdateNameInDictionary()
        {
            // The key puts 0x6200 in the top 16 bits, OR'd with the PPK complex ID, so keys stay
            // distinct only while that ID fits in the low 48 bits. The stored name is a fixed
            // literal, not Name.
            RubiconVisualObjectBase.AllDevicesNames[0x6200UL << 48 | Helpers.TreeHelper.GetPPKComplexID(PPKId)] = "Календарь";
        }
        #endregion
    }
}
