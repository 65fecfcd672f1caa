/*
 * String keys for call-launch values shared between writer and reader.
 */
namespace Lantedor.SecurityCenterMobile.Android.Helpers;

public static class VoIPLaunchDetailsKeys
{
    public const string IsCallLaunch = "IsCallLaunch";
    public const string AppLaunchPayload = "AppLaunchPayload";
}
