/*
 * Kinds of incident activity entries, similar in name to IncidentEventType but with implicit
 * values from zero, so numbers do not line up between them; for example, StateChanged is 4 here
 * and 1 there.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum ActivityType
    {
        CommentAdded,
        CommentChanged,
        CommentDeleted,
        IncidentCreated,
        StateChanged,
        OwnershipChanged,
        PriorityChanged,
        DescriptionChanged,
        NoteAdded,
        ProcedureStepAnswered,
        ReceipientsAltered,
        ExternalIdChanged,
        LocationChanged,
        TypeChanged,
        DisabledStatesChanged,
        LocationCleared,
        Linked,
        Unlinked,
        ExternalEventAggregated,
    }
}
