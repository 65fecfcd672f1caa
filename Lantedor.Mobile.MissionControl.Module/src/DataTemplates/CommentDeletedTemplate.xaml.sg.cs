/*
 * Constructing this MAUI resource dictionary loads the resources declared in its paired XAML.
 */
namespace Lantedor.Mobile.MissionControl.DataTemplates
{
	public partial class CommentDeletedTemplate : global::Microsoft.Maui.Controls.ResourceDictionary
	{
		public CommentDeletedTemplate()
		{
			InitializeComponent();
		}
	}
}
