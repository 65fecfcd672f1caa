/*
 * Builds a read-only activity entry for an answered procedure step. It holds the action type, the
 * chosen option, the comment, and the current and next step names. The base entry gets an empty
 * string for its own text, because the comment is carried separately. A localized comment prefix
 * is chosen once in the constructor.
 */
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class ProcedureStepAnsweredActivityItem : ActivityItem
{
    public ProcedureStepActionType ActionType { get; }
    public string OptionName { get; }
    public string Comment { get; }
    public string CommentPrefix { get; }
    public string StepName { get; }
    public string NextStepName { get; }

    public ProcedureStepAnsweredActivityItem(ActivityType activityType,
                                             DateTime activityTime,
                                             string userName,
                                             ProcedureStepActionType actionType,
                                             string optionName,
                                             string comment,
                                             string stepName,
                                             string nextStepName,
                                             Thickness padding = default,
                                             bool isSingleItem = false) :
        base(activityType, activityTime, userName, string.Empty, padding, isSingleItem)
    {
        ActionType = actionType;
        OptionName = optionName;
        // The prefix is empty when there is no comment. Otherwise a Complete action takes the
        // STE_LABEL_AND_COMMENT text and any other action type takes STE_LABEL_WITH_COMMENT, so a
        // Skip with the comment "late" gets the latter.
        CommentPrefix = !string.IsNullOrEmpty(comment) ? ActionType == ProcedureStepActionType.Complete ? ResourcesProvider.GetString("STE_LABEL_AND_COMMENT") : ResourcesProvider.GetString("STE_LABEL_WITH_COMMENT") : string.Empty;
        StepName = stepName;
        NextStepName = nextStepName;
        // A single-item display flattens newlines to spaces so the comment stays on one line; a
        // null comment stays null.
        Comment = !isSingleItem ? comment : comment?.Replace('\n', ' ');
    }
}
