/*
 * Profile action that signs the user out: always visible and enabled, drawn with the theme's error
 * color for both icon and text, and on execution it logs off manually and then tells the context
 * the action completed.
 */
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Application.ExternalActions
{
    internal sealed class SignOutExternalAction : ExternalModuleActionBase<ProfileActionsContext>
    {
        private readonly IResourcesProviderService _resourcesProviderService;
        private readonly ILogonService _logonService;
        private readonly Color actionColor;

        public SignOutExternalAction(IResourcesProviderService resourcesProviderService,
            ILogonService logonService,
            ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            // The color is read once and stored, so a theme change after construction is not
            // reflected in this action.
            actionColor = ThemeService.GetColor("ErrorColor");
            _resourcesProviderService = resourcesProviderService;
            _logonService = logonService;
            Icon = Icons.LeftOnRectangle;
            IconColor = actionColor;
            DisplayText = _resourcesProviderService.GetString("Str_SignOut");
            DisplayTextColor = actionColor;
            IsVisible = IsEnable = true;
        }

        protected override async Task ExecuteAsync(ProfileActionsContext context)
        {
            await _logonService.LogoffManuallyAsync();
            // Completion is signalled only after logoff finishes; an exception from logoff skips
            // it.
            context.OnActionCompleted();
        }
    }
}
