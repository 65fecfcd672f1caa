using System.Collections.Generic;
using System.Linq;

using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.Services
{
    /// <summary>
    /// Shows only the custom URL scheme among the enforced managed-device settings.
    /// </summary>
    internal sealed class DevModeMDMSettingsSource : IDevModeSettingsSource
    {
        private readonly IEnumerable<Setting> _existingMDMSettings;

        public DevModeMDMSettingsSource(IStaticPropertiesValueProvider staticPropertiesValueProvider)
        {
            // We are only interested to show the URL Scheme setting, because both apps are still using the SSL property to open Add System page.
            _existingMDMSettings = staticPropertiesValueProvider.GetAll<Setting>(typeof(EnforcedSettingDefinitions)).Where(setting => setting.Name == EnforcedSettingDefinitions.CustomUrlScheme.Name);
        }

        public IEnumerable<Setting> GetSettings()
        {
            return _existingMDMSettings;
        }
    }
}
