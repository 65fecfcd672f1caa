/*
 * Code-behind that builds a MAUI resource dictionary from its paired XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Maps.DataTemplates
{
    public partial class MapPresetSelectionTemplate : ResourceDictionary
    {
        public MapPresetSelectionTemplate()
        {
            // Loads the XAML-declared entries; skipping this leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
