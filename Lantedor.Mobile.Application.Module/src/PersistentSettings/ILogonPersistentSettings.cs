/*
 * Persists the logon options for preventing redirection and allowing only trusted root
 * certificates, each with a matching Enforced flag.
 */
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Application.PersistentSettings;

public interface ILogonPersistentSettings : IPersistentSettings
{
    bool PreventRedirectionEnforced { get; set; }

    bool PreventRedirection { get; set; }

    bool AllowTrustedRootCertificatesOnlyEnforced { get; set; }

    bool AllowTrustedRootCertificatesOnly { get; set; }
}
