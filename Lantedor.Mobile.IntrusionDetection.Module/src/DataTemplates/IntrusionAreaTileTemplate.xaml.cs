namespace Lantedor.Mobile.IntrusionDetection.DataTemplates;

/// <summary>
/// Holds the template of the intrusion area tiles: the area's icon and name, with its arming state
/// in the state's colour.
/// </summary>
public partial class IntrusionAreaTileTemplate : ResourceDictionary
{
    public IntrusionAreaTileTemplate()
    {
        // Loads the markup, so the IntrusionAreaTileTemplate key exists in this dictionary.
        InitializeComponent();
    }
}
