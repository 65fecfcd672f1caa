/*
 * Creates calls either asynchronously from an extension or directly from a Contact; the Guid
 * overload sets the call id and defaults to voice and video.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Core.WebRtc;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

public interface ICallFactory
{
    Task<ICall> CreateCallAsync(int contactExtension, CallMode callMode);

    ICall CreateCall(Contact contact, CallMode callMode);

    ICall CreateCall(Contact contact, Guid CallId, CallMode callMode = CallMode.VoiceAndVideo);
}
