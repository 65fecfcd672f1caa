/*
 * Shape kinds. Only Ellipse is numbered explicitly, so Rectangle, Polygon and Line take 1, 2 and
 * 3.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums
{
    public enum ShapeType
    {
        Ellipse = 0,
        Rectangle,
        Polygon,
        Line
    }
}
