/*
 * Code-behind for a XAML-defined resource dictionary, whose constructor loads the resources
 * declared in its paired markup.
 */
using Lantedor.Mobile.UI.Components;
using Lantedor.Client.Enums;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Application.Pages.Flyout.Data;
using Lantedor.Mobile.Application.Pages.Flyout.ViewModels;

namespace Lantedor.Mobile.Application.Pages.Flyout.DataTemplates;

public sealed partial class FlyoutRootNodeTemplate : Microsoft.Maui.Controls.ResourceDictionary
{

	public FlyoutRootNodeTemplate()
	{
		// Without this call the markup is never loaded, so the dictionary stays empty.
		this.InitializeComponent();
	}
}
