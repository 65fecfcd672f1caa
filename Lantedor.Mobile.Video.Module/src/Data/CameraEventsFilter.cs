/*
 * Holds the criteria for filtering camera events: a message text, selected camera ids, event-type
 * filters and selected container entity ids. Each is a bindable property whose setter goes through
 * SetProperty. New instances start with an empty message, empty id collections and the Analytics
 * and Bookmarks type filters. Copy pulls another filter's values into this one through those
 * setters, and Equals compares two filters value by value.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Video.Data;

public class CameraEventsFilter : Bindable, IEquatable<CameraEventsFilter>
{
    /// <summary>
    /// Shared as a template only; each instance copies it into its own set, so edits to one filter
    /// never touch this list.
    /// </summary>
    private static readonly IList<CameraEventTypeFilter> CameraEventTypeFiltersDefaultValue = new List<CameraEventTypeFilter>
    {
        CameraEventTypeFilter.Analytics,
        CameraEventTypeFilter.Bookmarks
    };

    private string _message = string.Empty;
    private IList<Guid> _selectedCameras = new List<Guid>();
    private ISet<CameraEventTypeFilter> _cameraEventTypeFilters = CameraEventTypeFiltersDefaultValue.ToHashSet();
    private ISet<Guid> _selectedCameraContainerEntities = new HashSet<Guid>();

    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public IList<Guid> SelectedCameras
    {
        get => _selectedCameras;
        set => SetProperty(ref _selectedCameras, value);
    }

    public ISet<CameraEventTypeFilter> CameraEventTypeFilters
    {
        get => _cameraEventTypeFilters;
        set => SetProperty(ref _cameraEventTypeFilters, value);
    }

    public ISet<Guid> SelectedCameraContainerEntities
    {
        get => _selectedCameraContainerEntities;
        set => SetProperty(ref _selectedCameraContainerEntities, value);
    }


    public void Copy(CameraEventsFilter otherFilters)
    {
        Message = otherFilters.Message;
        // Copy builds fresh collections, so later edits to either filter's collections don't show
        // up in the other; a null camera list stays null.
        SelectedCameras = otherFilters.SelectedCameras?.ToList();
        CameraEventTypeFilters = otherFilters.CameraEventTypeFilters.ToHashSet();
        SelectedCameraContainerEntities = otherFilters.SelectedCameraContainerEntities.ToHashSet();
    }

    public bool Equals(CameraEventsFilter? otherFilters)
    {
        // Two null collections count as equal and a single null does not; non-null collections
        // must hold the same elements in the same enumeration order.
        return otherFilters is not null
               && Message.Equals(otherFilters.Message)
               && (SelectedCameraContainerEntities == null && otherFilters.SelectedCameraContainerEntities == null ||
                   SelectedCameraContainerEntities != null && otherFilters.SelectedCameraContainerEntities != null &&
                   SelectedCameraContainerEntities.SequenceEqual(otherFilters.SelectedCameraContainerEntities))
               && (CameraEventTypeFilters == null && otherFilters.CameraEventTypeFilters == null ||
                   CameraEventTypeFilters != null && otherFilters.CameraEventTypeFilters != null &&
                   CameraEventTypeFilters.SequenceEqual(otherFilters.CameraEventTypeFilters))
               && (SelectedCameras == null && otherFilters.SelectedCameras == null ||
                   SelectedCameras != null && otherFilters.SelectedCameras != null &&
                   SelectedCameras.SequenceEqual(otherFilters.SelectedCameras));
    }
}
