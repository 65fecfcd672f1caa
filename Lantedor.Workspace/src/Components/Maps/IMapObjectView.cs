using Lantedor.Mobile.Core.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// How a map object is drawn: its icon, tint and name.
/// </summary>
public interface IMapObjectView
{
    /// <summary>Raised when the view changed and must be drawn again.</summary>
    event EventHandler Updated;

    /// <summary>Gets the map object drawn.</summary>
    IMapObject MapObject { get; }

    /// <summary>Gets the name shown.</summary>
    string Name { get; }

    /// <summary>Gets or sets the icon.</summary>
    BufferedImage Icon { get; set; }

    /// <summary>Gets or sets the tint of the pin.</summary>
    Color TintColor { get; set; }

    /// <summary>Gets whether the icon colour follows the tint (black or white for contrast).</summary>
    bool IsIconColorBasedOnTintColor { get; }

    /// <summary>Asks for the view to be drawn again.</summary>
    void RequestUpdate();
}
