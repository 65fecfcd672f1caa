/*
 * Declares, as public static Setting members, the settings a device management profile can
 * enforce, each holding the value used when nothing enforces it. Because they are public static
 * properties of Setting types, a reflection reader such as StaticPropertiesValueProvider.GetAll
 * can collect them all from this class.
 */
using Lantedor.Resources;
using Lantedor.Workspace.Data;

namespace Lantedor.Workspace;

/// <summary>
/// The settings a device management profile can enforce, with the value each has when nothing
/// enforces it.
/// </summary>
public static class EnforcedSettingDefinitions
{
    /// <summary>
    /// Each name comes from nameof, so renaming a property also renames its setting.
    /// </summary>
    public static Setting<bool> AutoSignIn { get; } = new(nameof(AutoSignIn), false);

    public static Setting<TimeSpan> AutomaticLock { get; } = new(nameof(AutomaticLock), TimeSpan.Zero);

    public static Setting<string> CustomUrlScheme { get; } = new(nameof(CustomUrlScheme), string.Empty);

    public static Setting<string> DirectoryName { get; } = new(nameof(DirectoryName), string.Empty);

    public static Setting<bool> EnforceCertificateValidity { get; } = new(nameof(EnforceCertificateValidity), false);

    public static Setting<Guid> HomePage { get; } = new(nameof(HomePage), Guid.Empty);

    /// <summary>
    /// The default is qualified with its namespace so that it names the enum value rather than this
    /// class's own Language property.
    /// </summary>
    public static Setting<Language> Language { get; } = new(nameof(Language), Resources.Language.English);

    public static Setting<bool> LantedorImprovementProgram { get; } = new(nameof(LantedorImprovementProgram), false);

    public static Setting<bool> NeverShowWhatsNew { get; } = new(nameof(NeverShowWhatsNew), false);

    public static Setting<bool> PreventRedirection { get; } = new(nameof(PreventRedirection), false);

    public static Setting<bool> ShareLocation { get; } = new(nameof(ShareLocation), false);

    public static Setting<bool> UseBiometrics { get; } = new(nameof(UseBiometrics), false);

    public static Setting<string> Username { get; } = new(nameof(Username), string.Empty);
}
