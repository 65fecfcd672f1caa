using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Windows.Controls.Tiles.ViewModels
{
    /// <summary>
    /// This class is used by all tile derived pages. It is the main user page that display an endless list of tiles based on the <see cref="Area"/> context given to it.
    /// <para>
    /// Use with pages named xyzPage. This view model automatically gets its xyzPageViewModel view model when navigation service naviguater to XYZPage. Do not mess with the extension.
    /// </para>
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Because of the Areaviewpage base page, we cannot go under")]
    internal class TilesPageViewModel : AreaViewPageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TilesPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The <see cref="INavigationService"/> navigation service used to navigate through different pages</param>
        /// <param name="scClient">The <see cref="IWorkspaceSecurityCenterClient"/> security center client.</param>
        /// <param name="allowedEntityTypeService">The <see cref="IAllowedEntityTypeService"/> allowed entity type allow allows to calculate entity types to display.</param>
        /// <param name="generalPersistentSettings"></param>
        /// <param name="roleAdvancedSettingsService">The <see cref="IRoleAdvancedSettingsService"/> to access role advanced settings.</param>
        /// <param name="commandBuilder"></param>
        public TilesPageViewModel(INavigationService navigationService, IWorkspaceSecurityCenterClient scClient, IAllowedEntityTypeService allowedEntityTypeService, IGeneralPersistentSettings generalPersistentSettings, IRoleAdvancedSettingsService roleAdvancedSettingsService, ICommandBuilder commandBuilder) : base(navigationService, scClient, allowedEntityTypeService, generalPersistentSettings, roleAdvancedSettingsService, commandBuilder)
        {
        }
    }
}
