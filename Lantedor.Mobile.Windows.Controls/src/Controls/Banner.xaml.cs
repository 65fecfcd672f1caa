/*
 * Banner control whose constructor builds its XAML-declared content, compiled ahead of time.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls;

using Lantedor.Mobile.Windows.Controls.Converters;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Banner
{
    public Banner()
    {
        // Named elements stay null until this call runs.
        this.InitializeComponent();
    }
}
