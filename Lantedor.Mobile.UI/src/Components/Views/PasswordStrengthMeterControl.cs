using Lantedor.Mobile.UI.Converters;

namespace Lantedor.Mobile.UI.Components.Views;

/// <summary>
/// Bar and label showing how strong the password being typed is. Its view model is a
/// <see cref="ViewModels.PasswordStrengthMeterControlViewModel"/>, which the page's view model
/// feeds the password through <see cref="ViewModels.IPasswordStrengthIndicator"/>.
/// </summary>
public class PasswordStrengthMeterControl : ContentView
{
    public PasswordStrengthMeterControl()
    {
        var bar = new ProgressBar { HeightRequest = 6 };
        bar.SetBinding(ProgressBar.ProgressProperty, new Binding(nameof(ViewModels.PasswordStrengthMeterControlViewModel.Progress)));
        bar.SetBinding(ProgressBar.ProgressColorProperty, new Binding(nameof(ViewModels.PasswordStrengthMeterControlViewModel.PasswordStrength),
            converter: new PasswordStrengthToColorConverter()));

        var label = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.End };
        label.SetBinding(Label.TextProperty, new Binding(nameof(ViewModels.PasswordStrengthMeterControlViewModel.PasswordStrengthText)));
        label.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");

        Content = new VerticalStackLayout
        {
            Spacing = 4,
            Margin = new Thickness(0, 8, 0, 0),
            Children = { bar, label },
        };
    }
}
