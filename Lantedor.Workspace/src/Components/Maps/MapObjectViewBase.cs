using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Base of the views of map objects: holds the icon, tint and name of the pin and tells the map
/// when any of them changed.
/// </summary>
/// <typeparam name="T">The kind of map object drawn.</typeparam>
public abstract class MapObjectViewBase<T> : IMapObjectView
    where T : class, IMapObject
{
    private BufferedImage _icon;
    private Color _tintColor = Colors.White;
    private Color _overridenTintColor;
    private string _name;

    protected MapObjectViewBase(T mapObject)
    {
        MapObject = mapObject;
        _name = (mapObject as IMobileMapObject)?.Name;
    }

    /// <inheritdoc />
    public event EventHandler Updated;

    /// <summary>Gets the map object drawn.</summary>
    public T MapObject { get; }

    IMapObject IMapObjectView.MapObject => MapObject;

    /// <inheritdoc />
    public string Name
    {
        get => _name;
        protected set
        {
            if (_name != value)
            {
                _name = value;
                RaiseUpdatedEvent();
            }
        }
    }

    /// <summary>Gets the description of the object.</summary>
    public string Description { get; protected set; }

    /// <inheritdoc />
    public BufferedImage Icon
    {
        get => _icon;
        set
        {
            if (_icon != value)
            {
                _icon = value;
                RaiseUpdatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets or sets the tint of the pin; while <see cref="OverridenTintColor"/> is set, it is the
    /// tint shown.
    /// </summary>
    public Color TintColor
    {
        get => _overridenTintColor ?? _tintColor;
        set
        {
            if (_tintColor != value)
            {
                _tintColor = value;
                RaiseUpdatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets or sets a tint shown in place of <see cref="TintColor"/>; null shows the tint again.
    /// </summary>
    public Color OverridenTintColor
    {
        get => _overridenTintColor;
        set
        {
            if (_overridenTintColor != value)
            {
                _overridenTintColor = value;
                RaiseUpdatedEvent();
            }
        }
    }

    /// <inheritdoc />
    public bool IsIconColorBasedOnTintColor { get; protected set; } = true;

    /// <inheritdoc />
    public void RequestUpdate() => RaiseUpdatedEvent();

    /// <summary>
    /// Tells the map the view must be drawn again.
    /// </summary>
    protected void RaiseUpdatedEvent() => Updated?.Invoke(this, EventArgs.Empty);

    public override string ToString() => $"{GetType().Name}: {Name ?? MapObject?.ToString()}";
}
