using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Extension Methods for <see cref="CameraEventsFilter"/>
/// </summary>
internal static class CameraEventsFilterExtensions
{
    /// <summary>
    /// Validates a <see cref="CameraEventsFilter"/> to filter the <see cref="CameraEventTypeFilter"/> from the <paramref name="availableCameraEventTypeFiltersForUser"/>.
    /// </summary>
    /// <param name="cameraEventsFilter">The CameraEventFilter used as a base.</param>
    /// <param name="availableCameraEventTypeFiltersForUser">The available <see cref="CameraEventTypeFilter"/>s for the user.</param>
    /// <returns>A CameraEventFilter where only the <paramref name="availableCameraEventTypeFiltersForUser"/> are still present in the <see cref="CameraEventTypeFilter"/>s </returns>
    public static CameraEventsFilter FilterOnlyAvailableCameraEventTypeForUser(this CameraEventsFilter cameraEventsFilter, IList<CameraEventTypeFilter> availableCameraEventTypeFiltersForUser)
    {
        // Builds a new filter so the caller's filter keeps all its event types. Only the copy's
        // list is changed.
        CameraEventsFilter cameraEventsFilterFilterOnlyAvailableCameraEventTypeForUser = new CameraEventsFilter();
        //Copy all the filters reference of CameraEventsFilter into the new CameraEventsFilter ...
        cameraEventsFilterFilterOnlyAvailableCameraEventTypeForUser.Copy(cameraEventsFilter);

        //Remove the CameraEventTypeFilter that are not in the available list
        foreach (CameraEventTypeFilter cameraEventTypeFilter in cameraEventsFilter.CameraEventTypeFilters)
        {
            // Contains relies on the equality of CameraEventTypeFilter. If that is reference
            // equality, only the same instances match. An empty available list leaves the copy
            // with no event types.
            if (!availableCameraEventTypeFiltersForUser.Contains(cameraEventTypeFilter))
            {
                // Items are removed from the copy's list while the loop walks the original's list.
                // This assumes Copy gives the new filter its own list; the earlier comment says
                // only references are copied.
                cameraEventsFilterFilterOnlyAvailableCameraEventTypeForUser.CameraEventTypeFilters.Remove(cameraEventTypeFilter);
            }
        }

        return cameraEventsFilterFilterOnlyAvailableCameraEventTypeForUser;
    }
}
