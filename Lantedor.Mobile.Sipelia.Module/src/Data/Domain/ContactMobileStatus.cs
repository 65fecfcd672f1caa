/*
 * Presence status for a contact on mobile, with no Busy value.
 */
namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum ContactMobileStatus
    {
        Available,
        Away,
        Offline,
        NoStatus
    }
}
