/*
 * Domain entity kinds, with the same numeric values as ApiEntityType.
 */
namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum EntityType
    {
        Camera = 0,
        Device = 1,
        Door = 2,
        Zone = 3
    }
}
