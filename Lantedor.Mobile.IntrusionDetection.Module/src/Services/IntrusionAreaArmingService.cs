/*
 * Arms an intrusion area after checking that the request is allowed. ArmArea turns the delay into
 * a timing mode, runs ValidateArmingData, and asks the user to confirm forced or bypass arming. It
 * then sends one arm request through an entity wrapper and reports success only on HTTP 200. A
 * refused check, a cancelled prompt or a non-OK response returns false.
 */
using System.Net;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Workspace.RestWrappers.Entities;
using IRestResponse = Lantedor.Sdk.Rest.Client.Client.Interfaces.IRestResponse;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal class IntrusionAreaArmingService : IIntrusionAreaArmingService
{
    /// <summary>
    /// Replaced with a wrapper around the given area on every ArmArea call and used for that call's
    /// request.
    /// </summary>
    private IntrusionAreaEntityWrapper _intrusionAreaEntityWrapper;
    private readonly IPageDialogService _pageDialogService;
    private readonly IWorkspaceSecurityCenterClient _scClient;

    public IntrusionAreaArmingService(IWorkspaceSecurityCenterClient scClient, IPageDialogService pageDialogService)
    {
        _pageDialogService = pageDialogService;
        _scClient = scClient;
    }

    public async Task<bool> ArmArea(Sdk.Rest.Client.Client.Interfaces.IIntrusionAreaEntity area, ArmingScopeId scope, ArmingTypeId type, TimeSpan delay)
    {
        _intrusionAreaEntityWrapper = new IntrusionAreaEntityWrapper(area);
        // The delay encodes the timing: TimeSpan.Zero means instant, TimeSpan.MinValue means the
        // default delay, and any other value means a custom delay, so 30 seconds gives
        // CustomDelay.
        ArmingTimingId timing = delay == TimeSpan.Zero
            ? ArmingTimingId.Instant
            : delay == TimeSpan.MinValue ? ArmingTimingId.DefaultDelay : ArmingTimingId.CustomDelay;

        if (!await ValidateArmingData(_intrusionAreaEntityWrapper, scope, type, delay, timing))
            return false;

        // Validation runs before the prompt, so the user is asked about forced or bypass arming
        // only once privileges and capabilities allow it; declining sends no request.
        if (type == ArmingTypeId.Forced || type == ArmingTypeId.Bypass)
        {
            bool confirmed = await _pageDialogService.DisplayAlertAsync(
                ResourcesProvider.GetString("STE_MESSAGE_CONFIRM_AREA_NOT_READY"),
                $"{ResourcesProvider.GetString("STE_MESSAGE_WARNING_AT_LEAST_ONE_INPUT_IN_TROUBLE_STATE")}. {Environment.NewLine}{Environment.NewLine}{ResourcesProvider.GetString("STE_MESSAGE_CONFIRM_ARM_THE_AREA")}?",
                ResourcesProvider.GetString("STE_BUTTON_ARM"),
                ResourcesProvider.GetString("STR_CANCEL"));

            if (!confirmed)
                return false;
        }

        // CustomDelay is sent in milliseconds: 30 seconds becomes 30000 and the instant case
        // becomes 0. The MinValue sentinel is sent as 0 rather than converted.
        var armingData = new IntrusionAreaEntity.ArmData
        {
            Scope = scope.ToString(),
            Type = type.ToString(),
            Timing = timing.ToString(),
            CustomDelay = delay == TimeSpan.MinValue ? 0 : (long)delay.TotalMilliseconds
        };

        IRestResponse response = await _intrusionAreaEntityWrapper.ArmZoneAsync(armingData);
        // A failed request is traced locally with its status code and is not shown to the user.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            _scClient.DiagnosticManager.TraceLocal("Error", nameof(IntrusionAreaArmingService), $"Unable to arm intrusion area",
                $"Status Code: {response.StatusCode}");

            return false;
        }

        return true;
    }

    private async Task<bool> ValidateArmingData(
    Sdk.Rest.Client.Client.Interfaces.IIntrusionAreaEntity area,
    ArmingScopeId scope, ArmingTypeId type, TimeSpan delay, ArmingTimingId timing)
    {
        // Each rule throws on failure, and the single catch turns any of them into a traced false
        // result, including failures from the privilege lookups, so the first failed rule ends
        // validation.
        try
        {
            if (delay == TimeSpan.Zero && timing == ArmingTimingId.CustomDelay
                || (delay > TimeSpan.Zero && timing != ArmingTimingId.CustomDelay))
                throw new Exception("Timing/Delay combination invalid");

            // Capabilities is one string, and every capability test below is a substring Contains
            // on it, so an empty or missing value is refused here first.
            if (string.IsNullOrEmpty(area?.Capabilities))
                throw new Exception("Capabilities were not detected");

            if (!await area.HasPrivilegesAsync(new() { new Guid("{D2EF70FF-0708-4572-B0A6-5DF91AC07E85}") }))
                throw new Exception("Missing arming privilege");

            // Master and perimeter scopes need the instant or delayed capability that matches the
            // delay. A MinValue default delay is neither zero nor positive, so it triggers neither
            // check.
            if (scope == ArmingScopeId.Master)
            {
                if (delay == TimeSpan.Zero && !area.Capabilities.Contains("InstantMasterArm"))
                    throw new Exception("InstantMasterArm capability unsupported");

                if (delay > TimeSpan.Zero && !area.Capabilities.Contains("DelayedMasterArm"))
                    throw new Exception("DelayedMasterArm capability unsupported");
            }

            if (scope == ArmingScopeId.Perimeter)
            {
                if (delay == TimeSpan.Zero && !area.Capabilities.Contains("InstantPerimeterArm"))
                    throw new Exception("InstantPerimeterArm capability unsupported");

                if (delay > TimeSpan.Zero && !area.Capabilities.Contains("DelayedPerimeterArm"))
                    throw new Exception("DelayedPerimeterArm capability unsupported");
            }

            // Forced and bypass arming each need their own privilege id on top of the general
            // arming privilege, plus the matching capability.
            if (type == ArmingTypeId.Forced)
            {
                if (!await area.HasPrivilegesAsync(new() { new Guid("{A1FFF9F8-818A-4CA2-A6AC-093F8DC45C14}") }))
                    throw new Exception("Missing ForceArmIntrusionArea Privilege");

                if (!area.Capabilities.Contains("ForceArm"))
                    throw new Exception("ForceArm capability unsupported");
            }

            if (type == ArmingTypeId.Bypass)
            {
                if (!await area.HasPrivilegesAsync(new() { new Guid("59418401-D108-45DA-9A27-B03B93283E6A") }))
                    throw new Exception("Missing BypassArmIntrusionArea Privilege");

                if (!area.Capabilities.Contains("BypassArm"))
                    throw new Exception("BypassArm capability unsupported");
            }

            // Only a custom delay requires the area to accept a delay given at arming time.
            if (timing == ArmingTimingId.CustomDelay && !area.Capabilities.Contains("CanSpecifyDelayOnArm"))
                throw new Exception(" CanSpecifyDelayOnArm capability unsupported");

        }
        catch (Exception e)
        {
            Application.Current.Trace($"Area {area?.Name} cannot be armed", e, this, nameof(ValidateArmingData));
            return false;
        }

        return true;
    }

}
