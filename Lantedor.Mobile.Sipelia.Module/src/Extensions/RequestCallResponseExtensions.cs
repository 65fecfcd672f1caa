/*
 * Maps an incoming-call response code to a reject code: AdditionalArgumentsNeeded becomes
 * LaunchCallException, Rejected becomes CalleeRejected, and any other value throws
 * ArgumentException, so callers may pass only those two codes.
 */
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Sipelia.Data.API;

namespace Lantedor.Mobile.Sipelia.Extensions;

public static class RequestCallResponseExtensions
{
    public static RejectCode ToRejectCode(this IncomingCallResponseCode reason)
    {
        return reason switch 
        {
            IncomingCallResponseCode.AdditionalArgumentsNeeded => RejectCode.LaunchCallException,
            IncomingCallResponseCode.Rejected => RejectCode.CalleeRejected,
            _ => throw new ArgumentException($"Unexpected value {reason}")
        };
    }
}
