/*
 * Base for status trackers that turn an object's ExtendedStatus into its displayed image, hint and
 * status info, with subclasses supplying the three mappings.
 */
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using ValreVia.UI.Models;
using RubiconServer;
using RubiconServer.Data;
using RubiconServer.Structs;

namespace ValreVia.UI.Statuses
{
    abstract class StatusTrackerBase<T> : BindableBase where T: RubiconVisualObjectBase
    {
        private ExtendedStatus _status;

        public T RubiconObject { get; set; }

        public ERRORCODE ErrorCode { get; set; }

        internal ExtendedStatus Status
        {
            get => _status;
            // Every assignment recomputes all three values, even when the value is the same, and
            // pushes them onto RubiconObject, which must be non-null by then; no change
            // notification is raised for Status itself.
            set
            {
                _status = value;
                RubiconObject.Img = GetImage();
                RubiconObject.Hint = GetHint();
                RubiconObject.StatusInfo = GetInfo();
            }
        }

        protected StatusTrackerBase(T visualObject)
        {
            RubiconObject = visualObject;
        }

        protected abstract string GetImage();

        protected abstract string GetHint();
        protected abstract string GetInfo();
    }
}
