/*
 * Navigation input for the single video player: the camera to open, its privileges, the playback
 * state and the cameras related to it.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.Pages;

internal sealed class VideoPlayerParameters : NavigationParameters
{
    private ISet<Guid> _relatedCameraIds = new HashSet<Guid>();

    public VideoPlayerParameters(Guid selectedCameraId)
    {
        SelectedCameraId = selectedCameraId;
    }

    public Guid SelectedCameraId { get; private set; }

    public EntityPrivilegeData Privileges { get; set; }

    public VideoPlaybackState VideoPlaybackState { get; set; }

    public ISet<Guid> RelatedCameraIds
    {
        get
        {
            var relatedCameraSet = _relatedCameraIds ?? new HashSet<Guid>();

            // The selected id is added on every read, so the returned set always contains it. If
            // the backing set is null, a new set holding only that id is returned and is not kept.
            relatedCameraSet.Add(SelectedCameraId);

            return relatedCameraSet;
        }
        set => _relatedCameraIds = value;
    }
}
