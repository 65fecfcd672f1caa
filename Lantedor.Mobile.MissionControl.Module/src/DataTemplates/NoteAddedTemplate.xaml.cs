/*
 * Pairs with its XAML markup through the partial class, and the constructor only builds the
 * content that markup declares.
 */
using Lantedor.Mobile.MissionControl.Converters;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Converters;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

public partial class NoteAddedTemplate
{
    public NoteAddedTemplate()
    {
        // Builds the elements declared in the markup, so code that uses named elements must run
        // after this call.
        InitializeComponent();
    }
}
