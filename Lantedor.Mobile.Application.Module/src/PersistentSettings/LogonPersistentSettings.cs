/*
 * Persists two logon-related options, preventing redirection and accepting only trusted root
 * certificates. Both go through ReadSetting and WriteSetting, with defaults taken from the shared
 * enforced-setting definitions. Each option has a matching *Enforced flag that lives only in
 * memory. The explicit getters and setters keep values in storage rather than in a backing field,
 * which is why the auto-property suggestion is suppressed.
 */
namespace Lantedor.Mobile.Application.PersistentSettings;

using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Attributes;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace;

/// <inheritdoc />
public sealed class LogonPersistentSettings : PersistentSettingsBase, ILogonPersistentSettings
{
    /// <summary>
    /// Each key selects the stored entry for one property. Changing a key's value makes that
    /// property read a different entry and lose sight of values saved earlier.
    /// </summary>
    private const string PreventRedirectionKey = "{1F7F4FD2-81AC-4121-8BD1-DE481E27E42F}";
    private const string AllowTrustedRootCertificatesOnlyKey = "{38DE78DA-8ECC-409A-8283-A40238434BFB}";

    /// <summary>
    /// Initializes a new instance of the <see cref="LogonPersistentSettings"/> class.
    /// </summary>
    /// <param name="persistentStorageService">The <see cref="IPersistentStorageService"/>.</param>
    public LogonPersistentSettings(IPersistentStorageService persistentStorageService)
        : base(persistentStorageService)
    {
    }

    /// <inheritdoc />
    public bool PreventRedirectionEnforced { get; set; }

    /// <inheritdoc />
    [EnforcedSetting(nameof(PreventRedirection))]
    [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "Setting should not be auto property because of enforcement")]
    public bool PreventRedirection
    {
        get => ReadSetting(PreventRedirectionKey, EnforcedSettingDefinitions.PreventRedirection.DefaultValue);
        set => WriteSetting(PreventRedirectionKey, value);
    }

    /// <inheritdoc />
    public bool AllowTrustedRootCertificatesOnlyEnforced { get; set; }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.EnforceCertificateValidity)]
    [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "Setting should not be auto property because of enforcement")]
    public bool AllowTrustedRootCertificatesOnly
    {
        // The property name differs from its definition name, so both the attribute argument and
        // the default come from the certificate validity entries rather than from nameof.
        get => ReadSetting(AllowTrustedRootCertificatesOnlyKey, EnforcedSettingDefinitions.EnforceCertificateValidity.DefaultValue);
        set => WriteSetting(AllowTrustedRootCertificatesOnlyKey, value);
    }
}
