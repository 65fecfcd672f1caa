using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Tiles;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.AccessControl.Controls;

/// <summary>
/// Door tile view model class.
/// </summary>
public sealed class DoorTileViewModel : EntityTileViewModel
{
    private readonly DoorItem _doorItem;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="entity">Door.</param>
    /// <param name="commandBuilder">Command builder.</param>
    public DoorTileViewModel(IEntity entity, ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        // Wrapped once here; Entity always returns this same item.
        _doorItem = new DoorItem(entity);
    }

    /// <inheritdoc/>
    public override EntityItem Entity => _doorItem;
}
