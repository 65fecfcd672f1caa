using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Mobile.Correlation;

/// <inheritdoc />
public sealed class FeaturePublisher : FeaturePublisherBase
{
    /// <summary>
    /// Correlation Main Feature Guid.
    /// </summary>
    public const string MainFeatureId = "{75EFFFF2-500C-45BB-9C39-2A86BB5BFBA7}";

    /// <inheritdoc />
    public override List<FeatureDescriptor> FeatureDescriptors
    {
        // Each read builds a new list, so a caller that changes the returned list does not affect
        // later reads.
        get
        {
            return
            [
                new FeatureDescriptor(
                    new Guid(MainFeatureId),
                    new Version(1, 0, 0, 0),
                    "Correlation",
                    "This feature enables correlation support.")
                {
                    // Both flags are false, so the feature is neither on by default nor marked
                    // generally available.
                    EnabledByDefault = false,
                    GeneralAvailability = false
                }
            ];
        }
    }
}
