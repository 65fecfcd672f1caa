/*
 * On/off flags for the map's controls; all start false.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

public class UiControls
{
    public bool AttributionControl { get; set; }
    public bool LayerControl { get; set; }
    public bool ScaleControl { get; set; }
    public bool ZoomControl { get; set; }
    public bool ZoomLevelDisplayed { get; set; }
}
