/*
 * Presence status of a contact, with a text key on every value except NoStatus.
 */
using Lantedor.Mobile.Core.Attributes;

namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum ContactStatus
    {
        [TextAttribute("STE_LABEL_STATUS_AVAILABLE", true)]
        Available,
        [TextAttribute("STE_LABEL_STATUS_AWAY", true)]
        Away,
        [TextAttribute("STE_LABEL_STATUS_OFFLINE", true)]
        Offline,
        [TextAttribute("STE_LABEL_STATUS_BUSY", true)]
        Busy,
        /// <summary>
        /// Busy comes before this, so NoStatus is 4 here but 3 in ContactMobileStatus.
        /// </summary>
        NoStatus
    }
}
