/*
 * Contract for showing how strong a given password string is.
 */
namespace Lantedor.Mobile.UI.Components.ViewModels;

public interface IPasswordStrengthIndicator
{
    void DisplayPasswordStrength(string password);
}
