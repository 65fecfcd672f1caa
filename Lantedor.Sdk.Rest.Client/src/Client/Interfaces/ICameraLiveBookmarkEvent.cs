/*
 * Marker contract for live camera bookmark events; it declares nothing beyond the members of
 * ICameraEvent.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraLiveBookmarkEvent : Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraEvent
    {
    }
}
