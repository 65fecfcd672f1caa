 /*
  * Declares the command contract, whose Type tag tells which incident operation a command carries.
  */
 using Lantedor.Mobile.Core.Data;

namespace Lantedor.Mobile.MissionControl.Models.Commands
{
	/// <summary>
	/// A command that can be send or received
	/// </summary>
	public interface IMCCommandBase
	{
		MCCommandType Type { get; }
	}

    /// <summary>
    /// None is zero, the value of an unset type; the other values are implicit ordinals, so
    /// inserting a member shifts every later number.
    /// </summary>
    public enum MCCommandType
    {
	    None,
	    TriggerIncident,
	    ChangeState,
	    PlaceOnHold,
	    ChangePriority,
	    LinkIncidents,
	    UnlinkIncidents,
	    AddComment,
	    ChangeComment,
	    DeleteComment,
	    ChangeDescription,
	    ChangeExternalId,
	    ChangeIncidentType,
	    ChangeLocation,
	    ClearLocation,
	    TakeOwnership,
	    ReleaseOwnership,
	    AddNote,
	    AnswerProcedureStep,
	    TransferIncident,
	    ForwardIncident,
    }

}
