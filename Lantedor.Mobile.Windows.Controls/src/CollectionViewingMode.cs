/*
 * Chooses between showing a collection as a list or as tiles.
 */
namespace Lantedor.Mobile.Windows.Controls;

public enum CollectionViewingMode
{
    List,
    Tile
}
