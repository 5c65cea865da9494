/*
 * Status tracker for an address wire: the icon comes from the trouble state, and the hint and
 * suffix come from the error code.
 */
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Statuses;
using RubiconServer.Extensions;

namespace ValreVia.UI.Models.Statuses
{
    class WireStatusTracker : StatusTrackerBase<WireVM>
    {
        public WireStatusTracker(WireVM visualObject)
            : base(visualObject)
        {
        }

        protected override string GetImage()
        {
            // Any trouble state other than NORM shows the fault icon.
            return Status.TroubleState == RubiconServer.Enums.TroubleState.NORM ? "AddressWireNorm.png" : "AddressWireFault.png";
        }

        protected override string GetHint()
        {
            // The hint comes from the error code rather than the trouble state: no code gives
            // 'Норма', otherwise the code's text.
            return ErrorCode == RubiconServer.Data.ERRORCODE.CODE_NOT_USED ? "Норма" : ErrorCode.GetString();
        }

        protected override string GetInfo()
        {
            if (ErrorCode != RubiconServer.Data.ERRORCODE.CODE_NOT_USED)
                return $" ({ErrorCode.GetString()})";

            return string.Empty;
        }
    }
}
