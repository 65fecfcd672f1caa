/*
 * Shows a MAUI content page and gives keyboard focus to the _subject control each time the page
 * appears.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Views;

public partial class SendFeedbackPage : ContentPage
{
    public SendFeedbackPage()
    {
        // Builds the page's controls, so _subject exists before OnAppearing uses it.
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        _subject.Focus();
    }
}
