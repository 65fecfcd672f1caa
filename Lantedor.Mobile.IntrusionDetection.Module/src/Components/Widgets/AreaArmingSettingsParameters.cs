using Lantedor.Mobile.Core.Navigation;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

/// <summary>
/// Area Arming Settings Page navigation parameters
/// </summary>
public sealed class AreaArmingSettingsParameters : NavigationParameters
{
    /// <summary>
    /// The area being armed; it is wrapped in IntrusionAreaEntityWrapper when the page opens.
    /// </summary>
    public IIntrusionAreaEntity AreaEntity { get; set; }
    /// <summary>
    /// When false, only normal arming is offered, whatever the user's privileges.
    /// </summary>
    public bool AllowForceArming { get; set; }
}
