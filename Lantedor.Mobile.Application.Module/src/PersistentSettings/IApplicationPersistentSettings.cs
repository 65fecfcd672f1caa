using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.Application.PersistentSettings;

/// <summary>
/// Persisted application settings; each Enforced flag marks its matching value as set by policy, so
/// the user-facing control should not change it.
/// </summary>
public interface IApplicationPersistentSettings : IPersistentSettings
{
    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="IsLantedorImprovementProgram"/>.
    /// </summary>
    bool IsLantedorImprovementProgramEnforced { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="DirectoryName"/>.
    /// </summary>
    bool DirectoryNameEnforced { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="HomePage"/>.
    /// </summary>
    bool HomePageEnforced { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="IsAutoSignIn"/>.
    /// </summary>
    bool IsAutoSignInEnforced { get; set; }

    /// <summary>
    /// Gets or sets whether we enforce the value <see cref="ShareLocationToSecurityCenterEnabled"/>.
    /// </summary>
    bool ShareLocationToSecurityCenterEnabledEnforced { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="Username"/>.
    /// </summary>
    bool UsernameEnforced { get; set; }

    /// <summary>
    /// Gets or sets a value that indicates if we enforce the value <see cref="NeverShowWhatsNewBadgeAgain"/>.
    /// </summary>
    bool NeverShowWhatsNewBadgeAgainEnforced { get; set; }

    /// <summary>
    /// Gets or sets whether we enforce the value <see cref="Culture"/>.
    /// </summary>
    bool CultureEnforced { get; set; }

    /// <summary>
    /// Gets or sets if the end-user chose to participate in the Lantedor Improvement Program. Can be enforced.
    /// </summary>
    bool IsLantedorImprovementProgram { get; set; }

    /// <summary>
    /// Gets or sets the cached diagnostics logs of the application.
    /// </summary>
    IEnumerable<DiagnosticData> CachedDiagnostics { get; set; }

    /// <summary>
    /// Gets or sets the diagnostic export format of diagnostic logs.
    /// </summary>
    ExportFormat DiagnosticExportFormat { get; set; }

    /// <summary>
    /// Gets or sets the selected SecurityCenterClient.
    /// </summary>
    string DirectoryName { get; set; }

    /// <summary>
    /// Gets or sets the homepage.
    /// </summary>
    Guid HomePage { get; set; }

    /// <summary>
    /// Gets or sets whether to automatically sign-in.
    /// </summary>
    bool IsAutoSignIn { get; set; }

    /// <summary>
    /// Gets or sets the count of saved <see cref="LogonToken"/>s. -1 Indicates the default all value.
    /// </summary>
    int LoginHistoryCount { get; set; }

    /// <summary>
    /// Gets or sets whether to notify general alarms.
    /// </summary>
    bool NotifyAlarms { get; set; }

    /// <summary>
    /// Gets or sets whether to notify of gunshots.
    /// </summary>
    bool NotifyGunshots { get; set; }

    /// <summary>
    /// Gets or sets whether to receive in-app push notifications.
    /// </summary>
    bool NotifyInApp { get; set; }

    /// <summary>
    /// Gets or sets whether the user was prompted to enable push notifications.
    /// </summary>
    bool PromptedToEnablePushNotifications { get; set; }

    /// <summary>
    /// Gets or sets all available servers.
    /// </summary>
    Dictionary<string, ServerConnectionInfo> ServerConnectionInfo { get; set; }

    /// <summary>
    /// Gets or sets whether the SC mobile application should share its location to Security Center.
    /// </summary>
    bool ShareLocationToSecurityCenterEnabled { get; set; }

    /// <summary>
    /// Gets or sets the username.
    /// </summary>
    string Username { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the badge "new" should be shown in the new features banner.
    /// </summary>
    bool NeverShowWhatsNewBadgeAgain { get; set; }

    /// <summary>
    /// Gets or sets the the list of <see cref="IFeatureItem"/>.
    /// </summary>
    ISet<IFeatureItem> FeatureItems { get; set; }

    /// <summary>
    /// Gets or sets current application culture.
    /// </summary>
    Language Culture { get; set; }

    /// <summary>
    /// Gets or sets a flag that indicates whether to show ignore unsupported OS version popup message.
    /// </summary>
    bool DisableUnsupportedVersionPopup { get; set; }

    /// <summary>
    /// Gets or sets a string representation of the binary flags from <see cref="UnsupportedOsConfig"/>.
    /// </summary>
    string UnsupportedOsConfig { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the user has seen new features. This acts as an override between app version updates.
    /// </summary>
    bool UserHasSeenNewFeatures { get; set; }
}
