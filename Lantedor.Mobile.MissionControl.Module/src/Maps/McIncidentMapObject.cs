/*
 * Represents one incident as a clusterable map object. The first constructor takes an incident and
 * a coordinate, reuses the incident id as the object's identity, link and source, and stores the
 * latitude and longitude, which UpdateCoordinates later replaces. The second constructor sets only
 * the identity from a map object id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Lantedor.Client;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.MissionControl.Maps;

/// <summary>
/// A map object for incidents.
/// </summary>
public sealed partial class McIncidentMapObject :
    IMcIncidentMapObject
{
    /// <summary>
    /// Every instance starts with this as its Type value, but Type stays settable, so one object
    /// can be given another type id without affecting the rest.
    /// </summary>
    private static readonly Guid TypeId = Lantedor.Mobile.Interfaces.Constants.MCIncidentEntityTypeId;

    /// <inheritdoc />
    public McIncidentMapObject(IncidentItem incident, GeoCoordinate coordinates)
    {
        // This assignment must come first, because the next lines read the id through the Incident
        // property rather than the parameter.
        Incident = incident;
        // One id fills three roles: for an incident with id X, GuidValue and Link both become X,
        // and Source holds X boxed as an object.
        GuidValue = Incident.Id;
        Link = Incident.Id;
        // Only the two numbers are kept, not the coordinate itself, and later moves go through
        // UpdateCoordinates.
        Latitude = coordinates.Latitude;
        Longitude = coordinates.Longitude;
        Source = Incident.Id;
    }

    /// <inheritdoc />
    public Guid Type { get; set; } = TypeId;

    /// <summary>
    /// The incident item attached to this map object
    /// </summary>
    public IIncidentItem Incident { get; }

    /// <inheritdoc />
    public bool IsClusterable => true;

    /// <inheritdoc />
    public double Latitude { get; set; }

    /// <inheritdoc />
    public double Longitude { get; set; }

    /// <inheritdoc />
    public Guid ProviderId => IncidentMapObjectProvider.ComponentId;

    /// <inheritdoc />
    public Guid GuidValue { get; set; }

    /// <inheritdoc />
    public string Data { get; set; }

    /// <inheritdoc />
    public Guid? Link { get; set; }

    /// <inheritdoc />
    public double RelativeHeight { get; set; }

    /// <inheritdoc />
    public double RelativeWidth { get; set; }

    /// <inheritdoc />
    public double Rotation { get; set; }

    /// <inheritdoc />
    public bool ShowFov { get; set; }

    /// <inheritdoc />
    public double FovDistance { get; set; }

    /// <inheritdoc />
    public double FovMaxDistance { get; set; }

    /// <inheritdoc />
    public double FovElevation { get; set; }

    /// <inheritdoc />
    public double FovOrientation { get; set; }

    /// <inheritdoc />
    public double FovWidth { get; set; }

    /// <inheritdoc />
    public object Source { get; }

    /// <inheritdoc />
    public IList<IStateColor> StateColors { get; set; }

    /// <inheritdoc />
    public Guid? File { get; set; }

    /// <inheritdoc />
    public IReadOnlyDictionary<string, Lantedor.Sdk.Rest.Client.Helpers.FieldValue> Fields => _fieldObject.Fields;

    /// <inheritdoc />
    public bool IsDirty { get; set; }

    /// <inheritdoc />
    public void UpdateCoordinates(GeoCoordinate coordinates)
    {
        // Moves the object without touching its identity, link, source or incident.
        Latitude = coordinates.Latitude;
        Longitude = coordinates.Longitude;
    }

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;

    /// <inheritdoc />
    public McIncidentMapObject(Guid mapObjectId) => GuidValue = mapObjectId;
}
