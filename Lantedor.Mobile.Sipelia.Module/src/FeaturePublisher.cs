using System.Collections.Generic;
using Lantedor.Workspace.Attributes;

// ReSharper disable InconsistentNaming

namespace Lantedor.Mobile.Sipelia;

public sealed class FeaturePublisher : FeaturePublisherBase
{
    public override List<global::Lantedor.Sdk.Rest.Client.Role.Config.FeatureDescriptor> FeatureDescriptors
    {
        get
        {
            // Each read of the property builds a new list, so a caller that changes it leaves
            // later reads unaffected.
            return new List<global::Lantedor.Sdk.Rest.Client.Role.Config.FeatureDescriptor>
            {
                new(new System.Guid("{98b0b900-64de-4fa7-a1c8-ab5c8b87d9fd}"), new System.Version(1, 0, 0, 0), "Sipelia",
                        "This feature enables Sipelia support.")
                {
                    // The feature starts off and is marked as not generally available.
                    EnabledByDefault = false,
                    GeneralAvailability = false,
                },
            };
        }
    }
}
