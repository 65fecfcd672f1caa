/*
 * Defines a data template that builds each item's content as a HeaderItem, with further settings
 * applied from its XAML markup.
 */
using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates;

public partial class HeaderTemplate : DataTemplate
{
    public HeaderTemplate()
        : base(typeof(HeaderItem))
    {
        // Loads the XAML after the base constructor has set HeaderItem as the type this template
        // creates.
        this.InitializeComponent();
    }
}
