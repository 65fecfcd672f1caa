using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Mobile.AutoVu;

/// <summary>
/// Defines the features from the Lantedor.Mobile.AutoVu module.
/// </summary>
public sealed class FeaturePublisher : FeaturePublisherBase
{
    /// <summary>
    /// Main feature for the license gating of the Lantedor.Mobile.AutoVu module.
    /// </summary>
    public const string MainFeatureId = "{CC9F1A05-21A1-475E-B3C3-2AC0C409C412}";

    /// <inheritdoc/>
    public override List<FeatureDescriptor> FeatureDescriptors => new()
    {
        new FeatureDescriptor(new Guid(MainFeatureId), new Version(1, 1, 0, 0), "AutoVu", "This feature enables AutoVu support.")
        {
            // The feature stays off until it is turned on, even though it is generally available;
            // together with the module's licence and availability attributes this gates everything
            // below.
            EnabledByDefault = false,
            GeneralAvailability = true
        },
    };
}
