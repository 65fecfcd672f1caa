using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Views;

/// <summary>
/// Page showing the tracer and device diagnostics summary.
/// </summary>
public partial class DiagnosticsSummaryPage : ContentPage
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DiagnosticsSummaryPage"/> class.
	/// </summary>
	public DiagnosticsSummaryPage()
	{
		// Builds the XAML tree, whose compiled bindings expect a DiagnosticsSummaryPageViewModel
		// context.
		this.InitializeComponent();
	}
}
