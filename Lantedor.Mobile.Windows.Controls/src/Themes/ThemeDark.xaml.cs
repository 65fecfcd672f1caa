/*
 * MAUI resource dictionary filled from its paired XAML markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Themes
{
    public partial class ThemeDark : ResourceDictionary
    {
        public ThemeDark()
        {
            // Without this call, the dictionary holds no resources.
            InitializeComponent();
        }
    }
}
