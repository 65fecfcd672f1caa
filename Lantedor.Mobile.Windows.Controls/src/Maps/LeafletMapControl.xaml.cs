#nullable enable
using System;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// Arg class for entity selection events.
/// </summary>
public class EntitySelectedEventArg : EventArgs
{
    /// <summary>
    /// Gets the Id of the entity that has been selected in the map control.
    /// </summary>
    public Guid Id { get; }

    #region LifeCycle

    /// <summary>
    /// Initializes a new instance of the <see cref="EntitySelectedEventArg"/> class.
    /// </summary>
    /// <param name="id">The Id of the entity that is selected.</param>
    public EntitySelectedEventArg(Guid id)
    {
        Id = id;
    }

    #endregion
}

/// <summary>
/// Map control.
/// </summary>
public partial class LeafletMapControl : ContentView
{
    #region Lifecycle

    /// <summary>
    /// Initializes a new instance of the <see cref="LeafletMapControl" /> class.
    /// </summary>
    public LeafletMapControl()
    {
        // The XAML binds size and padding OneWayToSource, so these values flow only from the
        // control to the view model, never back.
        InitializeComponent();
    }

    #endregion
}
