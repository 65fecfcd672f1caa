// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core.Platform;

/// <summary>
/// The phone's system status bar. The host this build runs on has none, so both calls do nothing.
/// </summary>
public static class StatusBar
{
    public static void SetColor(Color color)
    {
    }

    public static void SetStyle(StatusBarStyle statusBarStyle)
    {
    }
}
