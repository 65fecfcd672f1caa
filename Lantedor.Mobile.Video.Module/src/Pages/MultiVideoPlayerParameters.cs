/*
 * Mutable property bag sent when navigating to the multi-video player: the entities to show, the
 * playback state, a title, whether entity names appear, their privileges and the ids last
 * selected.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Video.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.Pages;

public sealed class MultiVideoPlayerParameters : NavigationParameters
{
    public List<IEntity> Entities { get; set; }

    public VideoPlaybackState VideoPlaybackState { get; set; }

    public bool ShowEntityName { get; set; }

    public string Title { get; set; }

    public IEntitiesPrivileges Privileges { get; set; }

    public List<Guid> LastSelectedItems { get; set; }
}
