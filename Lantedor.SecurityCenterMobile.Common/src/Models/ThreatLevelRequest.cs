namespace Lantedor.SecurityCenterMobile.Common.Models;

/// <summary>
/// The colour a threat level asks the navigation and status bars to take; null when no threat
/// level is active, so they go back to the theme's colour.
/// </summary>
public sealed class ThreatLevelRequest
{
    public ThreatLevelRequest(Color requestedColor)
    {
        RequestedColor = requestedColor;
    }

    public Color RequestedColor { get; }
}
