/*
 * Wraps an action plan entity as a map object that can be clustered, provided and given field
 * values. The constructor only stores the entity, so position, GuidValue, Type, the field-of-view
 * values and the other settable properties keep their defaults until a caller assigns them.
 * ProviderId is fixed to AutomationMapObjectViewBuilder's component id, which links every instance
 * to that builder. Changes to these auto-properties do not raise PropertyChanged here.
 */
using Lantedor.Mobile.Correlation.Components;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Mobile.Correlation.Maps;

#region AutomationMapObject class

/// <summary>
/// Internal flavor of IMapObject for that represents a map automation exported from Security Center.
/// </summary>
internal sealed partial class AutomationMapObject : IAutomationMapObject, IClusterableMapObject, IProvidedMapObject, IMapObject, IFieldObject, INotifyPropertyChanged, IDisposable
{
    #region static definitions

    /// <summary>
    /// A fixed type identifier shared by every instance of this class.
    /// </summary>
    private static readonly Guid TypeId = new("{6D860B6E-A678-4951-96BF-0D7EEDB20631}");

    #endregion static definitions

    #region Life cycle

    /// <summary>
    /// Keeps a reference to the entity and copies no coordinates from it, so Latitude and Longitude
    /// stay 0 until they are set.
    /// </summary>
    public AutomationMapObject(IActionPlanEntity actionPlan)
    {
        ActionPlan = actionPlan;
    }

    #endregion Life cycle

    #region IMapObject

    /// <inheritdoc/>
    public Guid ProviderId => AutomationMapObjectViewBuilder.ComponentId;

    /// <inheritdoc/>
    public IActionPlanEntity ActionPlan { get; }

    /// <inheritdoc/>
    public bool IsClusterable { get; }

    /// <inheritdoc/>
    public Guid GuidValue { get; set; }

    /// <inheritdoc/>
    public string Data { get; set; }

    /// <inheritdoc/>
    public Guid? File { get; set; }

    /// <inheritdoc/>
    public double Latitude { get; set; }

    /// <inheritdoc/>
    public Guid? Link { get; set; }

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
    public Guid Type { get; set; }

    /// <inheritdoc/>
    public IList<IStateColor> StateColors { get; set; }

    /// <inheritdoc/>
    public bool IsDirty { get; set; }

    /// <inheritdoc/>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion IMapObject
}

#endregion AutomationMapObject class
