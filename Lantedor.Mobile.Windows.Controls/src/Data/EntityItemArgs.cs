namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// Passes the current selected entity to the client
/// </summary>
public class EntityItemArgs : EventArgs
{
    /// <summary>
    /// The setter is public, so a handler can swap the item before later handlers see it.
    /// </summary>
    public EntityItem Item { get; set; }

    public EntityItemArgs(EntityItem item)
    {
        Item = item;
    }
}
