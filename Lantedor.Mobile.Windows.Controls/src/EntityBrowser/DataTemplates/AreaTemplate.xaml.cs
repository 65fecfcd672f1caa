/*
 * A MAUI data template that creates AreaItem instances and also loads settings from its companion
 * XAML.
 */
namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates
{
    public partial class AreaTemplate : global::Microsoft.Maui.Controls.DataTemplate
    {
        public AreaTemplate() : base(typeof(Lantedor.Mobile.Windows.Controls.Data.AreaItem))
        {
            // Runs after the base constructor, so the XAML applies on top of the AreaItem type.
            InitializeComponent();
        }
    }
}
