/*
 * A tile view model tied to a single entity item that exposes that entity's privilege data. It
 * also implements IDestructible.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    public interface IEntityTileViewModel: ITileViewModel, IDestructible
    {
        EntityPrivilegeData Privileges { get; }

        EntityItem Entity { get; }
    }
}
