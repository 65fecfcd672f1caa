using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Maps.DataTemplates
{
    public partial class IncidentSelectionTemplate : ResourceDictionary
    {
        public IncidentSelectionTemplate()
        {
            // Loads the XAML, so the IncidentSelectionTemplate key exists before lookup.
            InitializeComponent();
        }
    }
}
