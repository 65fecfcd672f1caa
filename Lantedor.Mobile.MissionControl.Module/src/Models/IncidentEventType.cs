/*
 * Incident event kinds with explicit numbers, so each value stays fixed whatever order members are
 * declared in.
 */
namespace Lantedor.Mobile.MissionControl.Models
{
    public enum IncidentEventType
    {
        StateChanged = 1,
        RecipientsAltered = 2,
        Created = 3,
        PriorityChanged = 4,
        Linked = 5,
        Unlinked = 6,
        CommentAdded = 7,
        CommentChanged = 8,
        CommentDeleted = 9,
        LocationChanged = 10,
        DescriptionChanged = 11,
        ExternalIdChanged = 12,
        IncidentTypeChanged = 13,
        OwnershipChanged = 14,
        LocationCleared = 15,
        NoteAdded = 16,
        ProcedureStepAnswered = 17,
        ExternalEventAggregated = 18,
        DisabledStatesChanged = 19,
        /// <summary>
        /// The numbering jumps from 19 to 23; 20 to 22 are not assigned here.
        /// </summary>
        DocumentAttached = 23,
        DocumentDetached = 24,
        /// <summary>
        /// KeepAlive sits at 1000, far from the incident event numbers.
        /// </summary>
        KeepAlive = 1000,
    }
}
