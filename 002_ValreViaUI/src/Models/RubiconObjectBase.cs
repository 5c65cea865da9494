/*
 * Ties a tree object to its panel through `PPKId` and resolves that panel's connection and
 * additional parameters through `TreeHelper`. Removal from the panel asks for confirmation first.
 * `Delete` drops the object from the tree and the local store without contacting the panel. Any
 * edit marks the object unsaved and registers it in `App.ChangedObjects`. Each instance gets a new
 * `ID` at construction.
 */
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Interfaces;
using ResourceLibrary.Properties;
using RubiconServer;
using RubiconServer.Enums;
using System;

namespace ValreVia.UI.Models
{
    abstract class RubiconObjectBase : RubiconVisualObjectBase, IDeletable
    {
        private AdditionalParamsManager _additionalParamsManager;

        /// <summary>
        /// Subclasses override this; it selects the file used by removal and local deletion.
        /// </summary>
        public virtual FileID FileID => default;

        /// <summary>
        /// Looked up anew on each access rather than stored.
        /// </summary>
        public IDeviceConnection RubiconConnection => TreeHelper.GetConnection(PPKId);

        public override Guid PPKId { get; }

        public override bool CanDelete => true;

        public sealed override AdditionalParamsManager AdditionalParamsManager
        {
            get
            {
                // Fetched from the panel on first access and kept for later ones.
                _additionalParamsManager ??= TreeHelper.GetPPK(PPKId).AdditionalParamsManager;
                return _additionalParamsManager;
            }
        }

        protected RubiconObjectBase(Guid ppkid)
        {
            PPKId = ppkid;
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// Does nothing while busy. The dialog callback sets `result`, so a No answer leaves it
        /// false and nothing is removed.
        /// </summary>
        protected override async void RemoveConfiguration()
        {
            if (BusyFlag)
            {
                return;
            }

            bool result = false;
            DialogWindowService.ShowConfirmDialog(string.Format(Notifications.DeleteFromPPKPattern, Name),
                                                  res => result = res.Result == Prism.Services.Dialogs.ButtonResult.Yes,
                                                  System.Windows.Forms.MessageBoxButtons.YesNo,
                                                  System.Windows.Forms.MessageBoxIcon.Warning);
            if (!result)
            {
                return;
            }

            BusyFlag = true;
            // `BusyFlag` is cleared only after the panel command completes.
            await removeFromPanel();
            BusyFlag = false;
        }

        /// <summary>The panel command that removes this object's configuration.</summary>
        protected virtual System.Threading.Tasks.Task<ICmdResponce> removeFromPanel() => RubiconConnection.RemoveConfiguration(FileID);

        public override void Delete()
        {
            if (!AllowDelete())
            {
                return;
            }

            // Removes the tree node, then the local file for this `FileID`.
            TreeHelper.Remove(PPKId, ID);
            ConfigManager.Delete(PPKId, FileID);
        }

        /// <summary>
        /// The `prop` argument is ignored: every reported change marks the object unsaved and adds
        /// it to the changed set.
        /// </summary>
        protected override void RaiseChanges(object prop = null)
        {
            StateContext.ChangeState(ObjectState.NOTSAVED);
            App.ChangedObjects.Add(PPKId, this);
        }

        /// <summary>
        /// Hooks for subclasses; the base saves nothing and reports no children.
        /// </summary>
        public virtual void Save(bool changeState = true)
        {
        }

        public virtual void RemoveChild(Guid id)
        {
        }

        public virtual bool ContainsChild(Guid id)
        {
            return false;
        }
    }
}
