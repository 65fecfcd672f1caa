/*
 * Adapters from call abstractions to data carriers: ToCallInfo snapshots an ICall's id, state,
 * direction, other side, timing, reason, mode and video flag into a CallInfo, and
 * ToCallInfoParameter wraps that CallInfo in page parameters.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

namespace Lantedor.Mobile.Sipelia.Extensions;

public static class CallExtensions
{
    public static CallInfo ToCallInfo(this ICall call)
    {
        return new CallInfo(call.CallId, call.State, call.Direction, call.OtherSide, call.UtcStartTime,
            call.UtcStateStartTime, call.StateReason, call.CallMode, call.SendsLocalVideo);
    }

    public static CallInfoParameters ToCallInfoParameter(this CallInfo callInfo)
    {
        return new CallInfoParameters(callInfo);
    }
}
