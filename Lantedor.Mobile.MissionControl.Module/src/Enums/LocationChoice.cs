/*
 * How an incident location is given: none, a coordinate, or an entity.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum LocationChoice
    {
        None,
        Coordinate,
        Entity,
    }
}
