using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class CallStateToUnholdEnabledConverter : ValueConverter<CallState, bool>
    {
        /// <summary>
        /// Unhold is offered only when this side holds, alone or together with the remote side;
        /// RemotelyHeld alone gives false.
        /// </summary>
        public override bool Convert(CallState callState)
        {
            return callState switch
            {
                CallState.LocallyHeld or CallState.MutuallyHeld => true,
                _ => false
            };
        }
    }
}
