/*
 * Defines a data template that creates a new EntityItem for each bound item, then loads its paired
 * XAML through InitializeComponent.
 */
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates;

public partial class EntityTemplate : DataTemplate
{
	/// <summary>
	/// Passing the type to the base constructor makes each use of the template build a fresh
	/// EntityItem rather than reuse one instance.
	/// </summary>
	public EntityTemplate()
		: base(typeof(EntityItem))
	{
		InitializeComponent();
	}
}
