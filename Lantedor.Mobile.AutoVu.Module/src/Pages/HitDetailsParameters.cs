using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Hit details navigation parameters
/// </summary>
public sealed class HitDetailsParameters : NavigationParameters
{
    /// <summary>
    /// The hit to display
    /// </summary>
    public PlateHit Hit { get; set; }
}
