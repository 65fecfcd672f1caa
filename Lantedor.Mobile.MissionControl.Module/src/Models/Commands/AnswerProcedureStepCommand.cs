using System;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Models.Commands;

/// <summary>
/// A command to answer the current procedure step for the specified incident
/// </summary>
public class AnswerProcedureStepCommand :
    SpecificIncidentCommand
{
    /// <inheritdoc />
    public AnswerProcedureStepCommand(Guid incidentId, ProcedureStepActionType actionType, Guid optionId, string comment) : base(incidentId)
    {
        // OptionId is always sent, even when the action needs no option, so an empty Guid can
        // reach the server.
        ActionType = actionType;
        OptionId = optionId;
        // Comment has no null-ignore attribute here, so a missing comment is serialized as an
        // explicit null.
        Comment = comment;
    }

    /// <summary>
    /// The action takes on the procedure step
    /// </summary>
    public ProcedureStepActionType ActionType { get; }

    /// <summary>
    /// The option to play on the procedure step
    /// </summary>
    public Guid OptionId { get; }

    /// <summary>
    /// An optional comment to attach to the procedure step
    /// </summary>
    public string Comment { get; }

    /// <inheritdoc />
    public override MCCommandType Type => MCCommandType.AnswerProcedureStep;
}
