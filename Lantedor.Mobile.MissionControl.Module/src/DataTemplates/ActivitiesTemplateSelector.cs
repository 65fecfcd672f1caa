/*
 * Chooses the template of each timeline entry. Entries that are not ActivityItem get
 * HeaderTemplate, and an activity gets the DataTemplate held in the resource dictionary built for
 * its ActivityType. Dictionaries maps each type to a factory, so a dictionary is created only the
 * first time its type is shown. _templates then keeps that template for the rest of this selector
 * instance's life.
 */
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;

namespace Lantedor.Mobile.MissionControl.DataTemplates;

/// <summary>
/// Picks the template of a timeline entry: the header template for a day header, otherwise the
/// template of the activity's type, taken from that type's resource dictionary.
/// </summary>
public class ActivitiesTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Each ActivityType that can reach the selector needs an entry here, because the indexer in
    /// OnSelectTemplate throws KeyNotFoundException for a missing type.
    /// </summary>
    private static readonly Dictionary<ActivityType, Func<ResourceDictionary>> Dictionaries = new()
    {
        { ActivityType.CommentAdded, () => new CommentAddedTemplate() },
        { ActivityType.CommentChanged, () => new CommentChangedTemplate() },
        { ActivityType.CommentDeleted, () => new CommentDeletedTemplate() },
        { ActivityType.IncidentCreated, () => new IncidentCreatedTemplate() },
        { ActivityType.StateChanged, () => new StateChangedTemplate() },
        { ActivityType.OwnershipChanged, () => new OwnershipChangedTemplate() },
        { ActivityType.PriorityChanged, () => new PriorityChangedTemplate() },
        { ActivityType.DescriptionChanged, () => new DescriptionChangedTemplate() },
        { ActivityType.NoteAdded, () => new NoteAddedTemplate() },
        { ActivityType.ProcedureStepAnswered, () => new ProcedureStepAnsweredTemplate() },
        { ActivityType.ReceipientsAltered, () => new RecipientsAlteredTemplate() },
        { ActivityType.ExternalIdChanged, () => new ExternalIdChangedTemplate() },
        { ActivityType.LocationChanged, () => new LocationChangedTemplate() },
        { ActivityType.TypeChanged, () => new TypeChangedTemplate() },
        { ActivityType.DisabledStatesChanged, () => new DisabledStatesChangedTemplate() },
        { ActivityType.LocationCleared, () => new LocationClearedTemplate() },
        { ActivityType.Linked, () => new LinkedTemplate() },
        { ActivityType.Unlinked, () => new UnlinkedTemplate() },
        { ActivityType.ExternalEventAggregated, () => new ExternalEventAggregatedTemplate() },
    };

    private readonly Dictionary<ActivityType, DataTemplate> _templates = new();

    /// <summary>
    /// Template of the day headers.
    /// </summary>
    public DataTemplate HeaderTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        // Null, day headers and any other item fall back to HeaderTemplate.
        if (item is not ActivityItem activityItem)
        {
            return HeaderTemplate;
        }

        if (!_templates.TryGetValue(activityItem.ActivityType, out var template))
        {
            // Each dictionary keys its template under the dictionary's own class name.
            var dictionary = Dictionaries[activityItem.ActivityType]();
            // For example, CommentAddedTemplate is read under the key "CommentAddedTemplate"; the
            // cast throws if that entry is not a DataTemplate.
            template = (DataTemplate)dictionary[dictionary.GetType().Name];
            _templates[activityItem.ActivityType] = template;
        }

        return template;
    }
}
