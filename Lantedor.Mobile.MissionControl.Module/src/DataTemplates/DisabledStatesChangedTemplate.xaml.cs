/*
 * Code-behind for a XAML data template, whose constructor only loads the markup.
 */
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class DisabledStatesChangedTemplate
{
    public DisabledStatesChangedTemplate()
    {
        // Without this call, the content defined in the template's XAML is never created.
        InitializeComponent();
    }
}
