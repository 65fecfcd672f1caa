/*
 * Recipient modes for an incident; None is the zero default.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum RecipientsMode
    {
        None,
        Everyone,
        Specific,
        Supervisors,
    }
}
