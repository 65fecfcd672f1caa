/*
 * Wraps one WebRTC call: LaunchAsync to an extension returns a Result holding a BridgeId,
 * SetRemoteOffer takes an SDP string synchronously, and the remaining actions run asynchronously,
 * most of them reporting a bool.
 */
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.WebRtc;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces
{
    public interface IWebRtcCall : IAsyncDisposable
    {
        CallState CallState { get; }
        bool SendsLocalVideo { get; }

        Task<Result<BridgeId>> LaunchAsync(int extension);

        Task AddTrackAsync(IMediaStreamTrack track);

        Task HangupAsync();

        void SetRemoteOffer(string sdpOffer);

        Task<bool> AnswerAsync();

        Task<bool> HoldAsync();

        Task<bool> UnholdAsync();

        /// <summary>
        /// Takes only a RejectCode, with no bridge id passed here.
        /// </summary>
        Task<bool> RejectAsync(RejectCode rejectCode);
    }
}
