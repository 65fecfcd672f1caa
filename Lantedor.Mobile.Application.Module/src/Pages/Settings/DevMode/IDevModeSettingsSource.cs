/*
 * Supplies the settings shown on the developer mode settings page.
 */
using System.Collections.Generic;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode;

public interface IDevModeSettingsSource
{
    IEnumerable<Setting> GetSettings();
}
