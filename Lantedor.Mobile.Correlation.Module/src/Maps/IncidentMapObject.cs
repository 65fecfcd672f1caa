/*
 * Represents an incident as a map object that can always be clustered. The constructor copies the
 * incident's latitude and longitude into plain doubles, so later changes to the incident's
 * position are not seen unless Latitude and Longitude are set again. GuidValue, Type-related data,
 * the field-of-view values and state colours keep their defaults until callers assign them.
 * ProviderId is fixed to IncidentMapObjectProvider's component id, which ties each instance to
 * that provider, and the auto-properties raise no PropertyChanged when they change.
 */
using Lantedor.Mobile.Correlation.Components;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Mobile.Correlation.Maps;

/// <summary>
/// Internal flavor of IMapObject for that represents a <see cref="IIncident"/> of the correlation system.
/// </summary>
public sealed partial class IncidentMapObject : IIncidentMapObject, IClusterableMapObject, IProvidedMapObject, IMapObject, IFieldObject, INotifyPropertyChanged, IDisposable
{

    #region static definitions

    /// <summary>
    /// A fixed type identifier shared by every incident map object.
    /// </summary>
    private static readonly Guid TypeId = new("{607E45D3-BF37-40F8-8478-D9103E8B2D0C}");

    #endregion static definitions

    #region Life cycle

    /// <inheritdoc/>
    public IncidentMapObject(IIncident incident)
    {
        // The incident must not be null, since its coordinates are read before it is stored.
        Latitude = incident.Latitude;
        Longitude = incident.Longitude;
        // Stored by reference, so Incident shows the live object while the coordinates above are a
        // snapshot.
        this.Incident = incident;
    }

    #endregion Life cycle

    #region IIncidentMapObject

    /// <inheritdoc/>
    public Guid GuidValue { get; set; }

    /// <inheritdoc/>
    public string Data { get; set; }

    /// <inheritdoc/>
    public IIncident Incident { get; }

    /// <inheritdoc/>
    public bool IsClusterable => true;

    /// <inheritdoc/>
    public double Latitude { get; set; }

    /// <inheritdoc/>
    public double Longitude { get; set; }

    /// <inheritdoc/>
    public double RelativeHeight { get; set; }

    /// <inheritdoc/>
    public double RelativeWidth { get; set; }

    /// <inheritdoc/>
    public double Rotation { get; set; }

    /// <inheritdoc/>
    public bool ShowFov { get; set; }

    /// <inheritdoc/>
    public double FovDistance { get; set; }

    /// <inheritdoc/>
    public double FovMaxDistance { get; set; }

    /// <inheritdoc/>
    public double FovElevation { get; set; }

    /// <inheritdoc/>
    public double FovOrientation { get; set; }

    /// <inheritdoc/>
    public double FovWidth { get; set; }

    /// <inheritdoc/>
    public Guid ProviderId => IncidentMapObjectProvider.ComponentId;

    /// <inheritdoc/>
    public IList<IStateColor> StateColors { get; set; }

    /// <inheritdoc/>
    public Guid? File { get; set; }

    /// <inheritdoc/>
    public IReadOnlyDictionary<string, Lantedor.Sdk.Rest.Client.Helpers.FieldValue> Fields { get; }

    /// <inheritdoc/>
    public bool IsDirty { get; set; }

    /// <inheritdoc/>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion IIncidentMapObject
}
