using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
///  Represents an object that contains of all the information to display a tile (i.e. displayed entities, 
///  annotations, forced display) on an interactive client
/// </summary>
public interface IDisplayEntity : IFieldObject
{
    /// <summary>
    /// Gets or sets the list of entities the display should be displayed on
    /// </summary>
    IList<Guid> Recipients { get; set; }

    /// <summary>
    /// Gets or sets the displayed entities
    /// </summary>
    IList<Guid> Entities { get; set; }

    /// <summary>
    /// Gets or sets whethere the display needs to be forced
    /// </summary>
    bool ForceDisplay { get; set; }

    /// <summary>
    /// Gets or set the text that needs to be added to the dipslay as an annotation
    /// </summary>
    string AnnotationMessage { get; set; }

    /// <summary>
    /// Gets or sets whether the client audio is enabled in the displayed entities
    /// </summary>
    bool EnableAudio { get; set; }

    /// <summary>
    /// Gets or sets the playback time in UTC
    /// </summary>
    DateTime? PlaybackTime { get; set; }
}
