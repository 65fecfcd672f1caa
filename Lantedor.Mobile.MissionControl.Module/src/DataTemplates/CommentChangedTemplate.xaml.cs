/*
 * Code-behind for a XAML template whose constructor only loads its markup.
 */
namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class CommentChangedTemplate
{
    public CommentChangedTemplate()
    {
        InitializeComponent();
    }
}
