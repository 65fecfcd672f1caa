using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Components;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using IDatum = Lantedor.Mobile.Interfaces.Data.IDatum;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Lantedor.Mobile.Correlation.Maps;

#region DatumMapObject class

/// <summary>
/// Internal flavor of IMapObject for that represents a <see cref="IDatum"/> of the correlation system.
/// </summary>
public sealed partial class DatumMapObject : IDatumMapObject, IClusterableMapObject, IProvidedMapObject, IMapObject, IFieldObject, INotifyPropertyChanged, IDisposable
{
    #region static definitions

    /// <summary>
    /// Datum pins share the correlation entity type id rather than having one of their own.
    /// </summary>
    private static readonly Guid TypeId = EntityTypeId.Correlation;

    #endregion static definitions

    #region Life cycle

    /// <summary>
    /// Chained constructor. It always marks the object as event based, and builds the pin from the
    /// datum's initial state, not its current one.
    /// </summary>
    public DatumMapObject(IStatefulDatum datum, EventBase @event, bool isClusterable = true) : this(datum.InitialDatum, true, isClusterable)
    {
        SourceEvent = @event;
    }

    /// <param name="isClusterable">Will be marked as clusterable only if true is passed.</param>
    public DatumMapObject(IDatum datum, bool isEventBased = false, bool isClusterable = true)
    {
        // Datum must not be null: the uniqueness id and Location are read from it right after.
        Datum = datum;

        // The map identity comes from the datum, so two objects built from the same datum share a
        // GuidValue.
        GuidValue = datum.GetUniqueId();

        // Location is copied once. Later moves of the datum do not update the pin unless Latitude
        // and Longitude are set again.
        Latitude = datum.Location.Latitude;
        Longitude = datum.Location.Longitude;
        IsEventBased = isEventBased;
        // IsClusterable is get-only, so it is fixed at construction.
        IsClusterable = isClusterable;
    }
    #endregion Life cycle

    #region Public properties

    /// <summary>
    /// The datum that this map object represents.
    /// </summary>
    public IDatum Datum { get; }

    /// <inheritdoc/>
    public Guid GuidValue { get; set; }

    /// <inheritdoc/>
    public string Data { get; set; }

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
    public Guid ProviderId => DatumMapObjectProvider.ComponentId;

    /// <summary>
    /// Gets the source event.
    /// </summary>
    public EventBase SourceEvent { get; }

    /// <inheritdoc/>
    public IList<IStateColor> StateColors { get; set; }

    /// <inheritdoc/>
    public Guid? File { get; set; }

    /// <inheritdoc/>
    public IReadOnlyDictionary<string, Lantedor.Sdk.Rest.Client.Helpers.FieldValue> Fields { get; }

    /// <inheritdoc/>
    public bool IsDirty { get; set; }

    /// <inheritdoc/>
    public bool IsClusterable { get; }

    /// <inheritdoc/>
    public bool IsEventBased { get; }

    /// <inheritdoc/>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Public properties
}

#endregion DatumMapObject class
