/*
 * Code-behind for a resource dictionary whose entries are declared in XAML.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Flyout.DataTemplates;

public sealed partial class FlyoutChildNodeTemplate : ResourceDictionary
{
    public FlyoutChildNodeTemplate()
    {
        // Loads those XAML entries; without this call the dictionary stays empty.
        InitializeComponent();
    }
}
