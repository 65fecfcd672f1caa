using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.Mobile.Application.Pages.Settings.DevMode;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.Services;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Applies and clears the overrides of the dev mode pages: each page pairs a settings source with
/// the overrider it edits.
/// </summary>
internal sealed class DevModeService : IDevModeService
{
    private static readonly (Type Source, Type Overrider)[] DevModePages =
    [
        (typeof(DevModeFeatureFlagSource), typeof(IValueProviderOverrider<IFeatureFlagService>)),
        (typeof(DevModeAdvancedSettingsSource), typeof(IValueProviderOverrider<IRoleAdvancedSettingsService>)),
        (typeof(DevModeMDMSettingsSource), typeof(IValueProviderOverrider<IEnforcedSettingsService>)),
        (typeof(DevModeEnvironmentSource), typeof(IValueProviderOverrider<IPreProcessorSymbolService>)),
    ];

    private readonly IContainerProvider _containerProvider;

    public DevModeService(IContainerProvider containerProvider)
    {
        _containerProvider = containerProvider;
    }

    /// <summary>
    /// Overrides each setting a dev mode page offers under one of the given names with the given
    /// value, read as the setting's type.
    /// </summary>
    public void ApplySettings(IDictionary<string, string> settingsToApply)
    {
        foreach (var (sourceType, overriderType) in DevModePages)
        {
            var overrider = (IValueProviderOverrider)_containerProvider.Resolve(overriderType);
            foreach (var setting in ((IDevModeSettingsSource)_containerProvider.Resolve(sourceType)).GetSettings().Where(setting => settingsToApply.ContainsKey(setting.Name)))
            {
                var text = settingsToApply[setting.Name];
                var value = setting.ValueType.IsEnum ? Enum.Parse(setting.ValueType, text, true) : Convert.ChangeType(text, setting.ValueType, CultureInfo.InvariantCulture);
                overrider.OverrideValueFor(setting.ValueType, setting.Name, value);
            }
        }
    }

    /// <summary>
    /// Removes the overrides of every dev mode page; their stored copies go with them.
    /// </summary>
    public void ClearDevModeSettings(bool keepPersisted = true)
    {
        foreach (var (_, overriderType) in DevModePages)
        {
            ((IValueProviderOverrider)_containerProvider.Resolve(overriderType)).ClearOverridenValues();
        }
    }
}
