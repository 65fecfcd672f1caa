/*
 * Style choices for a marker icon; members take values 0 to 4 in declared order.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Model.Enums;
public enum MarkerIconStyle
{
    Default,
    Blank,
    Pinned,

    Pin,
    Circle
}
