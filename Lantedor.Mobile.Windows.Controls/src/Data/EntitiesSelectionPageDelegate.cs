/*
 * Feeds a selection page with entities limited to a fixed set of Guids. Each Query call builds an
 * EntityQuery, fetches the matches through the resolved IWorkspaceSecurityCenterClient and wraps
 * each one in an EntitySelectionView. The initial selection marks views as selected only during
 * the first Query, and is then cleared. The type filter decides which views are multi-selectable.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using System.Linq;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Windows.Controls.Data;

public class EntitiesSelectionPageDelegate : ElementSelectionPageDelegateBase
{
    private List<Type> _multiSelectionTypeFilter;
    public override DataTemplateSelector ItemTemplateSelector => new EntitySelectionTemplateSelector();

    public EntitiesSelectionPageDelegate(IList<Guid> availableEntities,
                                         IList<object> initialSelection,
                                         ISet<Type> multiSelectionType = null)
    {
        // ToList throws ArgumentNullException if availableEntities is null, while the other two
        // arguments may be null.
        AvailableSelection = availableEntities.ToList();
        InitialSelection = initialSelection?.ToList();
        // A null filter makes no entity multi-selectable in CreateView.
        _multiSelectionTypeFilter = multiSelectionType?.ToList();
    }

    public override async Task<IList<IElementView>> Query(int page, string searchQuery, int pageSize)
    {
        var query = new EntityQuery();
        var client = InstanceResolver.Resolve<IWorkspaceSecurityCenterClient>();

        if (PagingEnabled)
        {
            query.PageSize = pageSize;
            query.Page = page;
        }

        query.Guids.AddRange(AvailableSelection);

        // A search drops paging, so every matching entity comes back at once, whatever page was
        // asked for.
        if (!string.IsNullOrEmpty(searchQuery))
        {
            query.Name = searchQuery;
            query.Page = null;
            query.PageSize = null;
        }

        // RunningState and Maintenance are the two fields EntityItem.GetRunningState needs in
        // order to report anything but Unknown.
        var fieldNames = new List<string>() {
            "CameraSubType",
            "ThumbnailId",
            "RunningState",
            "Maintenance",
            "RecordingState",
            "EncryptionEnabled",
            "IsFederatedDirectory",
            "FirstName",
            "LastName",
            "IsPrivacyProtected"
        };
        query.Fields.AddRange(fieldNames);

        var result = await client.GetEntitiesAsync<IEntity>(query);
        var elementViews = new List<IElementView>();

        foreach (var entity in result)
        {
            // InitialSelection holds objects, so Contains compares the boxed Guid by value through
            // Equals.
            elementViews.Add(this.CreateView(entity, InitialSelection?.Contains(entity.Id) ?? false));
        }

        // Cleared so that later pages and searches don't mark the initial items as selected again.
        InitialSelection = null;
        return elementViews;
    }

    IElementView CreateView(object element, bool isSelected)
    {
        if (element is IEntity entity)
        {
            // Matches the exact runtime type only, so a filter holding a base type or an interface
            // type never matches.
            var isSelectable = _multiSelectionTypeFilter != null && _multiSelectionTypeFilter.Contains(entity.GetType());
            return new EntitySelectionView(entity, isSelected, isSelectable);
        }

        return null;
    }
}
