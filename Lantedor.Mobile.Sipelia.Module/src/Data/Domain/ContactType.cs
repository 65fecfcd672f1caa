/*
 * Contact kinds: user, intercom, workstation and ring group.
 */
namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum ContactType
    {
        User,
        Intercom,
        Workstation,
        RingGroup
    }
}
