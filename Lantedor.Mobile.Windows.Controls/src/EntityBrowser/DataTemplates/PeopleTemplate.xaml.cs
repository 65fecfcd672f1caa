/*
 * Defines a data template whose content is a newly created UserItem instance.
 */
namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates;

public partial class PeopleTemplate : global::Microsoft.Maui.Controls.DataTemplate
{
	public PeopleTemplate() : base(typeof(global::Lantedor.Mobile.Windows.Controls.Data.UserItem))
	{
		// Loads the XAML markup after the base constructor has set the content type.
		InitializeComponent();
	}
}
