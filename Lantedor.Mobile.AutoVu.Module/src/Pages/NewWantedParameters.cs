using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// New Wanted navigation parameters
/// </summary>
public sealed class NewWantedParameters : NavigationParameters
{
    /// <summary>
    /// Plate number to initially enter
    /// </summary>
    public string PlateNumber { get; set; }

    /// <summary>
    /// Plate state to initially enter
    /// </summary>
    public string PlateState { get; set; }
}
