using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Resources;

namespace Lantedor.Mobile.UI.Components.ViewModels;

/// <summary>
/// Rates a password from the kinds of characters it mixes (lower case, upper case, digits,
/// others) and its length: each kind counts one point, 10 and 14 characters one more each. Below
/// 6 characters a password is very weak, below 8 at most weak. Points give the rating: 1 very
/// weak, 2 weak, 3 fair, 4 strong, 5 or more very strong.
/// </summary>
public class PasswordStrengthMeterControlViewModel : Bindable, IPasswordStrengthIndicator
{
    private PasswordStrengthMeter _passwordStrength;
    private string _passwordStrengthText = string.Empty;

    /// <summary>
    /// Gets the rating of the last password given.
    /// </summary>
    public PasswordStrengthMeter PasswordStrength
    {
        get => _passwordStrength;
        private set => SetProperty(ref _passwordStrength, value, () => RaisePropertyChanged(nameof(Progress)));
    }

    /// <summary>
    /// Gets the part of the bar to fill, from 0 (no password) to 1 (very strong).
    /// </summary>
    public double Progress => (double)PasswordStrength / (double)PasswordStrengthMeter.Very_Strong;

    /// <summary>
    /// Gets the rating in words; empty while there is no password.
    /// </summary>
    public string PasswordStrengthText
    {
        get => _passwordStrengthText;
        private set => SetProperty(ref _passwordStrengthText, value);
    }

    /// <inheritdoc />
    public void DisplayPasswordStrength(string password)
    {
        PasswordStrength = Rate(password);
        PasswordStrengthText = PasswordStrength switch
        {
            PasswordStrengthMeter.None => string.Empty,
            PasswordStrengthMeter.Very_Weak => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_VERYWEAK"),
            PasswordStrengthMeter.Weak => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_WEAK"),
            PasswordStrengthMeter.Fair => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_FAIR"),
            PasswordStrengthMeter.Strong => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_STRONG"),
            PasswordStrengthMeter.Very_Strong => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_VERYSTRONG"),
            _ => ResourcesProvider.GetString("STE_LABEL_PASSWORDSTRENGTH_UNKNOWN"),
        };
    }

    private static PasswordStrengthMeter Rate(string password)
    {
        if (string.IsNullOrEmpty(password))
        {
            return PasswordStrengthMeter.None;
        }

        if (password.Length < 6)
        {
            return PasswordStrengthMeter.Very_Weak;
        }

        var points = (password.Any(char.IsLower) ? 1 : 0)
                     + (password.Any(char.IsUpper) ? 1 : 0)
                     + (password.Any(char.IsDigit) ? 1 : 0)
                     + (password.Any(letter => !char.IsLetterOrDigit(letter)) ? 1 : 0)
                     + (password.Length >= 10 ? 1 : 0)
                     + (password.Length >= 14 ? 1 : 0);
        if (password.Length < 8)
        {
            points = Math.Min(points, (int)PasswordStrengthMeter.Weak);
        }

        return (PasswordStrengthMeter)Math.Clamp(points, (int)PasswordStrengthMeter.Very_Weak, (int)PasswordStrengthMeter.Very_Strong);
    }
}
