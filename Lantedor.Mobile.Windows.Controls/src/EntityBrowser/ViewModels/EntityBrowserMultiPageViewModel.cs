/*
 * An abstract base for multi-page entity browser view models. It forwards all six services
 * unchanged to AreaViewPageViewModel and adds no members of its own, so every behaviour comes from
 * that base class.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    public abstract class EntityBrowserMultiPageViewModel : AreaViewPageViewModel
    {
        protected EntityBrowserMultiPageViewModel(INavigationService navigationService,
            IWorkspaceSecurityCenterClient scClient,
            IAllowedEntityTypeService allowedEntityTypeService,
            IGeneralPersistentSettings generalPersistentSettings,
            IRoleAdvancedSettingsService roleAdvancedSettingsService,
            ICommandBuilder commandBuilder) : base(navigationService, scClient, allowedEntityTypeService, generalPersistentSettings, roleAdvancedSettingsService, commandBuilder)
        {
        }
    }
}
