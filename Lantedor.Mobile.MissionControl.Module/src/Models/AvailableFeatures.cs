/*
 * Turns a version string and an array of feature names into one combined WapiFeaturesFlags value.
 */
using System;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Models
{    public class AvailableFeatures
    {
        public string WapiVersion { get; }

        public WapiFeaturesFlags Features { get; }

        public AvailableFeatures(string wapiVersion, string[] features)
        {
            WapiVersion = wapiVersion;

            Features = WapiFeaturesFlags.None;
            foreach (var feature in features)
            {
                // Names Enum.TryParse cannot read are skipped and each parsed value is ORed in, so
                // one known name plus one unknown name yields just that flag.
                if (Enum.TryParse(feature, out WapiFeaturesFlags featureAsEnum))
                    Features |= featureAsEnum;
            }
        }
    }
}
