/*
 * Kinds of incident alteration, numbered from zero in declaration order.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum AlterationType
    {
        Alteration,
        Dispatch,
        Forward,
        Transfer,
        AutoDispatch,
    }
}
