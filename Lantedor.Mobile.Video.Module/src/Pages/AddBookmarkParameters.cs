/*
 * Navigation parameters for adding a bookmark: an optional time, a start-recording flag, and a
 * camera list that starts empty.
 */
using Lantedor.Mobile.Core.Navigation;
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.Pages;
public sealed class AddBookmarkParameters : NavigationParameters
{
    public DateTime? CurrentTime { get; set; }

    public bool StartRecording { get; set; }

    public List<ICameraEntity> Cameras { get; set; } = new();
}
