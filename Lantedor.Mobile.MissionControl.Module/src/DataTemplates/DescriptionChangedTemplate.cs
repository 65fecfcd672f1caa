/*
 * Resource dictionary code-behind; constructing it loads the resources declared in its markup.
 */
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class DescriptionChangedTemplate : ResourceDictionary
{
    public DescriptionChangedTemplate()
    {
        // Without this call, the dictionary has none of its markup-declared resources.
        InitializeComponent();
    }
}
