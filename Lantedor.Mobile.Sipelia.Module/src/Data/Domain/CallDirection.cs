/*
 * Direction of a call, each value tagged with a localized text key for display.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum CallDirection
    {
        [TextAttribute("STE_LABEL_CALLDIRECTION_INCOMING", true)]
        Incoming,
        [TextAttribute("STE_LABEL_CALLDIRECTION_OUTGOING", true)]
        Outgoing
    }
}
