using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Mobile.UI.Components;
using Lantedor.Resources;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets
{
    /// <summary>
    /// Defines the content page that allows to set the area arming settings.
    /// </summary>
    public partial class AreaArmingSettingsPage : ContentPage
    {
		/// <summary>
	    /// Initializes a new instance of the <see cref="AreaArmingSettingsPage"/> class.
	    /// </summary>
        public AreaArmingSettingsPage()
        {
            // Loads the XAML, which wires the view model through
            // ViewModelHelper.AutowireViewModel; without this call the page shows no controls and
            // the arm, cancel and selection bindings never attach.
            InitializeComponent();
        }
    }
}
