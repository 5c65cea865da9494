/*
 * Keeps a panel's SMS command list along with a parallel collection of SmsCommandView rows for
 * display. CFG.LoadData fills CFG.Commands, and each command becomes a row showing its keyword,
 * event name, area and TC. Adding and editing share one dialog, whose result is added to both
 * lists when it is new. Removal takes a command out of both lists. ApplyChanges calls CFG.SaveData
 * before the base applies the changes.
 */
using Prism.Commands;
using Prism.Services.Dialogs;
using ResourceLibrary.Properties;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using RubiconServer;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.SMS;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServerControls.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.UI.Models
{
    internal sealed class SMSCommandsVM : RubiconObject<SMSCommands>
    {

        #region Fields

        private DelegateCommand _addSmsCommand;
        private DelegateCommand<SmsCommandView> _editSMSCommand;
        private DelegateCommand<SmsCommandView> _removeSmsCommand;
        private ObservableCollection<SmsCommandView> _smsCommands;

        #endregion

        #region Commands

        /// <summary>
        /// The command objects are created on first read and cached in their fields, so bindings
        /// keep the same instance.
        /// </summary>
        public DelegateCommand<SmsCommandView> EditSMSCommand => _editSMSCommand ?? (_editSMSCommand = new DelegateCommand<SmsCommandView>(editSMSCommand));

        #endregion

        public override FileID FileID => FileID.SMS_FILE;

        public override bool CanDelete => false;

        public DelegateCommand AddSMSCommand => _addSmsCommand ?? (_addSmsCommand = new DelegateCommand(addSmsCmd));

        public DelegateCommand<SmsCommandView> RemoveSmsCommand => _removeSmsCommand ?? (_removeSmsCommand = new DelegateCommand<SmsCommandView>(removeSmsCommand));

        public ObservableCollection<SmsCommandView> SmsCommands { get => _smsCommands; set => SetProperty(ref _smsCommands, value); }


        public SMSCommandsVM(Guid ppkid) : base(new SMSCommands(), ppkid)
        {
            init();
        }

        #region Private methods
        private void init()
        {
            if (CFG == null)
                CFG = new SMSCommands();

            Img = "Sms.png";
            ContextMenu = Application.Current.Resources["BaseContextMenu"] as ContextMenu;
            Name = Notifications.Sms;
            initSmsCommands();
        }

        private void initSmsCommands()
        {
            CFG.LoadData();
            // The rows are rebuilt from the data just loaded, and the whole collection is replaced
            // rather than edited.
            SmsCommands = new ObservableCollection<SmsCommandView>(CFG.Commands.Select(c =>
            {
                SmsCommandView smsView = new SmsCommandView
                {
                    KeyWord = c.Pattern,
                    CommandName = c.EvCode.GetString(),
                    SmsCommand = c
                };
                // An area ID of 0x4000 gets a fixed area label and no TC name, with no area
                // lookup.
                if (c.Area.ID.Equals(0x4000))
                {
                    smsView.AreaName = "Любая область";
                    smsView.TcoName = "Нет";
                    return smsView;
                }             
                AreaVM area = TreeHelper.GetArea(PPKId, c.Area.ID);
                if (area == null)
                {
                    // An area not found for this panel is shown with its ID in hex; ID 26 is
                    // appended as 1A.
                    smsView.AreaName = $"Неизвестная область{c.Area.ID:X}";
                    smsView.TcoName = "Нет";
                    return smsView;
                }
                smsView.AreaName = area.Name;
                // The TC is looked up among the area's children by config ID; when none matches,
                // the TC column shows the no-value label.
                var tco = area.Children.FirstOrDefault(t => t.CFG.ID == c.TC.ID);
                smsView.TcoName = tco != null ? $"{tco.CFG.Name} / {tco.CFG.DeviceName}" : "Нет";
                return smsView;
            }));
        }

        private void addSmsCmd()
        {
            // A new command opens the same dialog used for editing, with null in place of an
            // existing row.
            editSMSCommand(null);
        }
        
        private void editSMSCommand(SmsCommandView smsCmd)
        {
            DialogWindowService.ShowSMSCommandPropsDialog(TreeHelper.GetAreasConfigs(PPKId), smsCmd, onSmsCommandDialogClosed);
        }

        private void onSmsCommandDialogClosed(IDialogResult res)
        {
            // Any result other than OK closes the dialog without changes.
            if (res.Result != ButtonResult.OK) return;
            SmsCommandView cmd = res.Parameters.GetValue<SmsCommandView>("SMSCommand");
            // An edited command is already in CFG.Commands, so only the change notification runs;
            // a new one is added to both the config list and the displayed rows.
            if (!CFG.Commands.Contains(cmd.SmsCommand))
            {
                CFG.Commands.Add(cmd.SmsCommand);
                SmsCommands.Add(cmd);
            }
            RaiseChanges(null);
        }

        private void removeSmsCommand(SmsCommandView smsCmdView)
        {
            // A null row, or one whose command is no longer in CFG.Commands, is ignored and raises
            // nothing.
            if (smsCmdView == null || !CFG.Commands.Contains(smsCmdView.SmsCommand)) return;
            CFG.Commands.Remove(smsCmdView.SmsCommand);
            SmsCommands.Remove(smsCmdView);
            RaiseChanges(null);
        }

        #endregion

        #region Protected methods

        protected override Task<ICmdResponce<SMSCommands>> readConfiguration()
            => RubiconConnection.Read.SMSCommands();

        public override void ApplyChanges()
        {
            // The loaded data is written back into the configuration before the base class applies
            // the changes.
            CFG.SaveData();
            base.ApplyChanges();
        }

        protected override void OnUpdate()
        {
            initSmsCommands();
        }

        protected override void OnInit()
        {
            OnUpdate();
        }

        public override ICongigFile GetFile()
        {
            return new SMSCommandsFile(CFG);
        }

        public override void UpdateNameInDictionary()
        {
            // The key joins the SMS object type bits with the panel's complex ID, so each panel's
            // node has its own entry.
            AllDevicesNames[(ulong)ObjectType.SMSGid | TreeHelper.GetPPKComplexID(PPKId)] = Name;
        }
        #endregion
    }
}
