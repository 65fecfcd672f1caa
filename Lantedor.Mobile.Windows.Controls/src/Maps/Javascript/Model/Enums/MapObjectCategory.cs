/*
 * Kinds of object drawn on the map, numbered explicitly from 0 to 4.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums
{
    public enum MapObjectCategory
    {
        Marker = 0,
        Shape = 1,
        Text = 2,
        Image = 3,
        Geolocation = 4
    }
}
