/*
 * Adds no constants; it reaches the location names of LocatableEntityFields and those of
 * EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class CameraManagerFields : LocatableEntityFields
    {
    }
}
