namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// A null directory checks the current connection; configuration overrides apply only while a demo
/// system is detected.
/// </summary>
public interface IDemoSystemService
{
    /// <summary>
    /// Will determine if we are logged into the demo system.
    /// </summary>
    /// <param name="directory">The directory.</param>
    /// <returns>True if we are logged into the demo system.</returns>
    bool IsDemoSystem(string directory = null);

    /// <summary>
    /// Is there data associated to the regex url and for which overriding build values should be applied.
    /// </summary>
    /// <param name="demoSystemConfigData">The config for the demo system.</param>
    /// <returns>True if there is a <see cref="DemoSystemConfigData"/> object attached to the environment, false otherwise.</returns>
    bool TryGetDemoSystemConfigData(out DemoSystemConfigData demoSystemConfigData);

    /// <summary>
    /// Will enable demo specific configuration when logged into the demo system.
    /// </summary>
    /// <param name="enable">Demo config enabled.</param>
    void EnableDemoSpecificConfiguration(bool enable);
}
