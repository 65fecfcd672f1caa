/*
 * Persists biometric preferences and the automatic lock timespan. AutomaticLock and UseBiometrics
 * each have a matching Enforced flag, and PromptedToUseBiometrics has none.
 */
using System;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Application.PersistentSettings;

public interface IBiometricsPersistentSettings : IPersistentSettings
{
    TimeSpan AutomaticLock { get; set; }

    bool AutomaticLockEnforced { get; set; }

    bool PromptedToUseBiometrics { get; set; }

    bool UseBiometrics { get; set; }

    bool UseBiometricsEnforced { get; set; }
}
