/*
 * Code-behind for a XAML resource dictionary whose constructor loads the resources declared in
 * markup.
 */
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
namespace Lantedor.Mobile.MissionControl.DataTemplates
{
    public partial class StateChangedTemplate : ResourceDictionary
    {
        public StateChangedTemplate()
        {
            // Loads the entries from the paired XAML into this dictionary; without this call the
            // instance stays empty.
            InitializeComponent();
        }
    }
}
