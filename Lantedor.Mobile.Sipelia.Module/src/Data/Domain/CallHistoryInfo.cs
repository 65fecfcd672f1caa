/*
 * Immutable record of a finished call, built from a live CallInfo at the moment it ends and
 * ordered so that newer calls sort first.
 */
namespace Lantedor.Mobile.Sipelia.Data.Domain;

public record CallHistoryInfo(
    Guid callId,
    CallDirection callDirection,
    Contact otherParty,
    DateTime callStarted,
    DateTime callEnded,
    bool wasRejected) : IComparable<CallHistoryInfo>
{
    public static CallHistoryInfo FromCall(CallInfo call, DateTime utcEndedTime) => new(call.Id, call.CallDirection,
        call.OtherSide, call.UtcStartTime, utcEndedTime, call.State == CallState.Rejected);

    public int CompareTo(CallHistoryInfo obj)
    {
        if (obj == null)
            return 1;
        // The comparison is reversed, so a call with a later start time sorts before an earlier
        // one.
        return obj.callStarted.CompareTo(callStarted);
    }
}
