/*
 * Adds no constants; it reaches Device and Door through DoorAccessPointEntityFields plus what that
 * class inherits.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DoorSideAccessPointEntityFields : DoorAccessPointEntityFields
    {
    }
}
