// Stands in for the Camera.MAUI package, which NuGet does not serve here.
namespace Camera.MAUI;

/// <summary>
/// Builder hook for the camera view.
/// </summary>
public static class AppBuilderExtensions
{
    /// <summary>
    /// This host has no camera and the program places no camera view, so there is no handler to
    /// register.
    /// </summary>
    public static MauiAppBuilder UseMauiCameraView(this MauiAppBuilder builder) => builder;
}
