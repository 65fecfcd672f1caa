/*
 * Code-behind for a XAML-defined resource dictionary.
 */
namespace Lantedor.Mobile.Application.Pages.Flyout.DataTemplates;

public sealed partial class FlyoutParentNodeTemplate : global::Microsoft.Maui.Controls.ResourceDictionary
{
  public FlyoutParentNodeTemplate()
  {
    // Loads the paired XAML markup, without which the dictionary stays empty.
    InitializeComponent();
  }
}
