namespace Lantedor.Mobile.MissionControl.DataTemplates;

/// <summary>
/// Resource dictionary holding the "CommentAddedTemplate" activity template.
/// </summary>
public partial class CommentAddedTemplate
{
    public CommentAddedTemplate()
    {
        InitializeComponent();
    }
}
