/*
 * Decides whether the contact widget can show a widget context and, when it can, builds the
 * widget's drawer context and view model. IsSupported accepts a context only if it manages exactly
 * one item. That item must be a ContactModel, or an EntityMapObject whose link resolves in the
 * entity cache to a TilePlugins entity with one fixed context id. EntityCacheFields asks the cache
 * for the ContextId field of TilePlugins entities, which is the field that check reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Sipelia.Widgets;

/// <summary>
/// Widget builder for <see cref="ContactWidget"/>
/// </summary>
public sealed class ContactWidgetBuilder : WidgetBuilderBase
{
    /// <inheritdoc />
    public override Guid UniqueId => new Guid("A634CF98-F458-4248-B219-560D0C924E99");

    /// <summary>
    /// Initializes a new instance of the <see cref="ContactWidgetBuilder"/> class.
    /// </summary>
    /// <param name="container">The <see cref="IContainerProvider"/> used to resolve the service required by this widget.</param>
    public ContactWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    /// <inheritdoc />
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
    {
        // The address book service is resolved from the container on every call; the other
        // dependencies come from the base builder.
        var drawerContext = new ContactWidgetDrawerContext(
            Workspace,
            WorkspaceSecurityCenterClient,
            context,
            Container.Resolve<IAddressBookService>(),
            ResourcesProviderService,
            ThreadService);

        // The drawer context is returned only after InitializeAsync has finished, so callers get
        // it already initialized; entityCache may be null.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    /// <inheritdoc />
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        var viewModel = InstanciateViewModel<ContactWidgetViewModel>(context);
        // Initialize copies the contact's fields from the first managed item; without this call
        // the view model keeps its default values.
        viewModel.Initialize();
        return viewModel;
    }

    /// <inheritdoc />
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // A new list is built on each call, so callers can change it without affecting later
        // calls.
        IList<Type> supportedTypes = new List<Type>
        {
            typeof(ContactModel),
            typeof(EntityMapObject)
        };

        return Task.FromResult(supportedTypes);
    }

    /// <inheritdoc />
    public override Task<bool> IsSupported(IWidgetViewContext context)
    {
        IList<object> items = context.ManagedItems;
        // Zero items or several items give false, for example two ContactModels selected together.
        if (items.Count == 1)
        {
            // A ContactModel is accepted at once; only an EntityMapObject needs the asynchronous
            // cache lookup.
            return items.First() switch
            {
                ContactModel => Task.FromResult(true),
                EntityMapObject entityMapObject => IsAnIntercomAsync(context, entityMapObject),
                _ => Task.FromResult(false)
            };
        }
        return Task.FromResult(false);
    }

    /// <inheritdoc />
    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        ["TilePlugins"] = new(nameof(ITilePluginEntity.ContextId))
    };

    private async Task<bool> IsAnIntercomAsync(IWidgetViewContext context, EntityMapObject mapObject)
    {
        // Returns false before any cache lookup when there is no object or no link to resolve.
        if (mapObject is null || mapObject.Link == null)
        {
            return false;
        }

        var entity = await context.EntityCache.GetEntityAsync<ITilePluginEntity>(mapObject.Link.Value, true);
        // When the lookup gives null, entity?.EntityType is null, the first test is true, and the
        // short circuit returns false before ContextId is read.
        if (entity?.EntityType != "TilePlugins" || entity.ContextId != Guid.Parse("{e6331e7e-f542-4d7d-bdc3-80efe14860ca}"))
        {
            return false;
        }

        return true;
    }
}
