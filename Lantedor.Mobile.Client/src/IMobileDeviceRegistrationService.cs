/*
 * Describes a device registration source: its current info, events for progress and failure, and a
 * failure reason.
 */
using System;

namespace Lantedor.Mobile.Client
{
    public interface IMobileDeviceRegistrationService
    {
        MobileRegistrationInfo RegistrationInfo { get; }
        event EventHandler RegistrationInProgress;
        event EventHandler<Exception> RegistrationFailed;
        string RegistrationFailReason { get; }
    }
}
