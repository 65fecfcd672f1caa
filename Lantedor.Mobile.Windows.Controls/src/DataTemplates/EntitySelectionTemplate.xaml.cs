/*
 * Constructs this data template by calling InitializeComponent, which builds its declared XAML
 * content.
 */
namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public partial class EntitySelectionTemplate
{
    public EntitySelectionTemplate()
    {
        InitializeComponent();
    }
}
