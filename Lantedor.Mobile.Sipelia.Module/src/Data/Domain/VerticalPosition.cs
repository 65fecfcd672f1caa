/*
 * Vertical placement choice, either top or bottom.
 */
namespace Lantedor.Mobile.Sipelia.Data.Domain
{
    public enum VerticalPosition
    {
        Top,
        Bottom
    }
}
