/*
 * Supplies the advanced settings for the dev-mode list. The definitions are read once in the
 * constructor. Each GetSettings call then returns them in that order, one entry per definition.
 * While a user is logged on, a definition is swapped for a new Setting when the client's advanced
 * settings hold a string under the same name and that string parses to the definition's value
 * type. Logon state and those values are checked on every call, not cached.
 */
using System;
using System.Collections.Generic;

using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.Services
{
    internal sealed class DevModeAdvancedSettingsSource : IDevModeSettingsSource
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IEnumerable<Setting> _existingAdvancedSettings;

        public DevModeAdvancedSettingsSource(
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IStaticPropertiesValueProvider existingAdvancedSettingsProvider)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _existingAdvancedSettings = existingAdvancedSettingsProvider.GetAll<Setting>(typeof(AdvancedSettingDefinitions));
        }

        public IEnumerable<Setting> GetSettings()
        {
            IList<Setting> settings = new List<Setting>();

            foreach (var existingAdvancedSetting in _existingAdvancedSettings)
            {
                var setting = existingAdvancedSetting;

                // Apply the overriden advanced setting value, if one exist.
                if (_workspaceSecurityCenterClient.IsLoggedOn && _workspaceSecurityCenterClient.AdvancedSettings.TryGetValue<string>(existingAdvancedSetting.Name, out var overridenAdvancedSettingValue))
                {
                    // An absent or unparsable value is skipped, and the definition is kept for
                    // that entry.
                    if (existingAdvancedSetting.ValueType.TryParse(overridenAdvancedSettingValue, out var parsedAdvanceSettingValue))
                    {
                        setting = new Setting(existingAdvancedSetting.Name, parsedAdvanceSettingValue!);
                    }
                }
                settings.Add(setting);
            }

            return settings;
        }
    }
}
