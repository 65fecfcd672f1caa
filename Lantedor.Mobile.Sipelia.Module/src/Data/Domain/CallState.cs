/*
 * Lifecycle and hold states of a call, each tagged with a text key for its displayed label; the
 * held states tell local, remote and mutual holds apart, and Rejected and Error are kept distinct
 * from a normal Ended.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum CallState
    {
        /// <summary>
        /// Setup uses the same label key as Ringing, so both states show the same text.
        /// </summary>
        [TextAttribute("STE_LABEL_CALLSTATE_RINGING", true)]
        Setup,
        [TextAttribute("STE_LABEL_CALLSTATE_RINGING", true)]
        Ringing,
        [TextAttribute("STE_LABEL_CONNECTING", true)]
        Connecting,
        [TextAttribute("STE_LABEL_CALLSTATE_ONGOING", true)]
        Ongoing,
        [TextAttribute("STE_LABEL_CALLSTATE_ENDED", true)]
        Ended,
        [TextAttribute("STE_LABEL_CALLSTATE_REMOTELY_HELD", true)]
        RemotelyHeld,
        [TextAttribute("STE_LABEL_CALLSTATE_LOCALLY_HELD", true)]
        LocallyHeld,
        [TextAttribute("STE_LABEL_CALLSTATE_MUTUALLY_HELD", true)]
        MutuallyHeld,
        [TextAttribute("STE_LABEL_CALLSTATE_TRANSFERRING", true)]
        Transferring,
        [TextAttribute("STE_LABEL_CALLSTATE_REJECTED", true)]
        Rejected,
        [TextAttribute("STR_ERROR", true)]
        Error
    }
}
