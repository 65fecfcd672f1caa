/*
 * View model for a message widget with a header icon, title and message. SetManagedItem extracts
 * an entity from the managed item, sets Header to its name and HeaderIcon through the resolved
 * icon service, then hands the item to the base class.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Lantedor.Client.Enums;
using Microsoft.Maui.Controls;
using Lantedor.Sdk.Rest.Client;

namespace Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;

public sealed class MessageWidgetViewModel : WidgetViewModel
{
    private Icons _headerIcon;
    private string _title;
    private string _message;

    public Icons HeaderIcon
    {
        get => _headerIcon;
        set => SetProperty(ref _headerIcon, value);
    }
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }
    public string Message
    {
        get => _message;
        set => SetProperty(ref _message, value);
    }

    public MessageWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        ILogger<MessageWidgetViewModel> logger,
        ICommandBuilder commandBuilder) : base(scClient, pageDialogService, null, logger, commandBuilder)
    {
    }

    /// <summary>
    /// The icon service is resolved from the container on each call. Without an entity the header
    /// stays as it was, a null icon falls back to the default Icons value, and the base call runs
    /// after the header is set.
    /// </summary>
    public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
    {
        var iconResolver = InstanceResolver.Resolve<IIconResolverService>();
        var entity = await ExtractEntityAsync<IEntity>(managedItem);
        if (entity != null)
        {
            Header = entity.Name;
            HeaderIcon = await iconResolver.GetFirstIconAsync(this, entity) ?? default;
        }

        await base.SetManagedItem(managedItem, entitiesPrivileges);
    }
}
