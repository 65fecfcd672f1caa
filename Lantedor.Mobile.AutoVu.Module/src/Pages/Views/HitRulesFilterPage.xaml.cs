/*
 * Declares a MAUI content page with no behavior of its own; constructing it only builds the page's
 * declared content.
 */
using System.Reactive.Linq;
using Lantedor.Mobile.AutoVu.Pages.ViewModels;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;

namespace Lantedor.Mobile.AutoVu.Pages.Views;

/// <summary>
/// Hit Rules filter page
/// </summary>
public partial class HitRulesFilterPage : ContentPage
{
    /// <summary>
    /// Constructor
    /// </summary>
    public HitRulesFilterPage()
    {
        // Creates the page's declared elements, so any code added here that uses named elements
        // must come after this call.
        InitializeComponent();
    }
}
