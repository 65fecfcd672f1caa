/*
 * Supplies a cardholder overview drawer with its main entity, the privileges it needs and the
 * message shown when there is none. GetMainEntitiesAsync looks only at the first item, refreshes
 * it from the entity cache, and returns either that item alone or an empty list. No privilege data
 * is demanded for the result. When there is nothing to show, the message depends on whether the
 * first entry in Entities is a visitor.
 */
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;

#nullable enable
namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    /// <summary>
    /// Cardholder overview widget drawer context
    /// </summary>
    public sealed class CardholderOverviewDrawerContext : DrawerContextBase
    {
        /// <summary>
        /// CardholderOverviewDrawerContext constructor
        /// </summary>
        /// <param name="workspace">Current workspace</param>
        /// <param name="workspaceSecurityCenterClient">Current <see cref="IWorkspaceSecurityCenterClient"/></param>
        /// <param name="context">Widget context <see cref="IWidgetViewContext"/></param>
        /// <param name="resourcesProviderService">Resources provider service</param>
        /// <param name="threadService">Service to invoke main thread</param>
        public CardholderOverviewDrawerContext(IWorkspace workspace,
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context,
            IResourcesProviderService resourcesProviderService, IThreadService threadService)
            : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
        }

        public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> entitiesItems)
        {
            // Items after the first are ignored. A first item that is not an ICardholderItem
            // becomes null here and takes the empty path.
            var cardholderItem = entitiesItems.FirstOrDefault() as ICardholderItem;
            // An item that is not Valid or carries an empty Guid yields an empty list, so no cache
            // lookup is made for it.
            if (cardholderItem == null || cardholderItem.ValidityState != ValidityState.Valid || cardholderItem.Id == Guid.Empty)
            {
                return new List<object>();
            }

            var entity = await EntityCache.GetEntityAsync<Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity>(cardholderItem.Id, true);
            // The fetched entity is loaded into the item's existing Entity, so the returned list
            // holds the same item instance that came in, now updated.
            cardholderItem.Entity.LoadFrom(entity);

            return new List<object> {cardholderItem};
        }

        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            // An empty privilege list with RequireNoPrivileges set means access does not hinge on
            // any privilege.
            return new EntitiesPrivileges {PrivilegeData = Array.Empty<EntityPrivilegeData>(), RequireNoPrivileges = true};
        }

        protected override IWidgetViewModel GetNoMainEntitiesContent(bool canNavigateBack)
        {
            // The switch goes by the runtime type of the first item, and an empty Entities gives
            // null, which falls to the default case.
            switch (Entities.FirstOrDefault())
            {
                case VisitorItem:
                    return CreateMessageWidget("STE_TITLE_ERROR_VISITOR_ERROR",
                        "STE_MESSAGE_WARNING_VISITOR_NO_LONGER_EXISTS", canNavigateBack);
                // Every non-visitor item, cardholders included, gets the cardholder title and
                // message keys, passed on with canNavigateBack.
                default:
                    return CreateMessageWidget("STE_TITLE_ERROR_CARDHOLDER_ERROR",
                        "STE_MESSAGE_WARNING_CARDHOLDER_NO_LONGER_EXISTS", canNavigateBack);
            }
        }
    }
}
