/*
 * Code-behind for a resource dictionary that loads its markup on construction.
 */
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Themes
{
    public partial class ThemeLight : ResourceDictionary
    {
        public ThemeLight()
        {
            InitializeComponent();
        }
    }
}
