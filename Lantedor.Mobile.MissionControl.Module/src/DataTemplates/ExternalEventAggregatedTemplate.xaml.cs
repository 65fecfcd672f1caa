/*
 * Code-behind for a XAML resource dictionary that loads its markup-defined entries on
 * construction.
 */
namespace Lantedor.Mobile.MissionControl.DataTemplates;

using Microsoft.Maui;
using Microsoft.Maui.Controls;

public partial class ExternalEventAggregatedTemplate : ResourceDictionary
{
  public ExternalEventAggregatedTemplate()
  {
    // Adds the resources declared in the XAML to this dictionary.
    this.InitializeComponent();
  }
}
