/*
 * Filters a caller's list of entity type names down to those the current role and user may use.
 * RetrieveFrom copies the names into a set and removes groups of names whose role feature,
 * advanced setting or user privilege is not granted. IsFeatureMissing and IsPrivilegeMissing wrap
 * the two service checks and pass them through IsRequirementMissing, which treats a null answer as
 * missing. The three privilege strings checked in RetrieveFrom are the same ones listed in the
 * class's PrivilegeUsage attribute.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <inheritdoc />
    [PrivilegeUsage(
        "ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93",
        "{0cfe2198-ce16-48af-8f0b-fc029330e8e0}",
        "{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}")]
    public sealed class AllowedEntityTypeService : IAllowedEntityTypeService
    {
        /// <summary>
        /// The claims and feature services are called with ?. below, so if either is null, every
        /// privilege or feature check it answers counts as missing and the related types are
        /// removed.
        /// </summary>
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
        private readonly IRoleFeatureService _roleFeatureService;

        protected const string CorrelationFeature = "{75EFFFF2-500C-45BB-9C39-2A86BB5BFBA7}";
        /// <summary>
        /// Parsed once per instance from the constant above and passed to IsFeatureMissing like the
        /// KnownFeatures ids.
        /// </summary>
        protected readonly Guid CorrelationFeatureId = Guid.Parse(CorrelationFeature);

        /// <inheritdoc />
        public AllowedEntityTypeService(IUserIdentityClaimsService userIdentityClaimsService, IRoleAdvancedSettingsService roleAdvancedSettingsService,
            IRoleFeatureService roleFeatureService)
        {
            _userIdentityClaimsService = userIdentityClaimsService;
            _roleAdvancedSettingsService = roleAdvancedSettingsService;
            _roleFeatureService = roleFeatureService;
        }

        /// <inheritdoc />
        public ISet<string> RetrieveFrom(in ICollection<string> entityTypes)
        {
            // Copies the input, so the caller's collection is never changed. Duplicates collapse,
            // and matching uses the default ordinal, case-sensitive string comparison, so only
            // exact names such as "Cameras" are removed.
            var entityTypeSet = new HashSet<string>(entityTypes);

            // An empty input returns the empty set without consulting any service.
            if (!entityTypeSet.Any())
                return entityTypeSet;

            // Starts from the setting's default and flips it only when the role stores the
            // opposite value. For example, with a default of true and a stored false, shapes count
            // as unsupported and "Shapes" is removed.
            bool areShapesSupportedByMap = AdvancedSettingDefinitions.MapSupportShapes.DefaultValue;
            if (_roleAdvancedSettingsService.ContainsKeyWithValue(AdvancedSettingDefinitions.MapSupportShapes.Name, !areShapesSupportedByMap))
                areShapesSupportedByMap = !areShapesSupportedByMap;

            if (IsRequirementMissing(() => areShapesSupportedByMap))
                entityTypeSet.Remove("Shapes");

            if (IsFeatureMissing(KnownFeatures.LicensePlateManagementId))
            {
                entityTypeSet.Remove("LprUnits");
                entityTypeSet.Remove("Patrollers");
            }

            if (IsFeatureMissing(KnownFeatures.MobileVideoId))
            {
                entityTypeSet.Remove("Cameras");
                entityTypeSet.Remove("TileLayouts");
                entityTypeSet.Remove("Sequences");
            }

            if (IsPrivilegeMissing("ED662EA4-57E3-4DF5-BBB2-6E9FC5FBBF93"))
                entityTypeSet.Remove("Applications");

            // Alarms and MCIncident need both the feature and the privilege, and either one being
            // absent removes the type.
            if (IsFeatureMissing(KnownFeatures.AlarmsId) || IsPrivilegeMissing("{0cfe2198-ce16-48af-8f0b-fc029330e8e0}"))
                entityTypeSet.Remove("Alarms");

            if (IsFeatureMissing(CorrelationFeatureId))
                entityTypeSet.Remove("Correlation");

            if (IsFeatureMissing(KnownFeatures.MissionControlId) || IsPrivilegeMissing("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}"))
                entityTypeSet.Remove("MCIncident");

            if (IsFeatureMissing(KnownFeatures.IntrusionDetectionId))
            {
                entityTypeSet.Remove("Devices");
                entityTypeSet.Remove("IntrusionAreas");
            }

            return entityTypeSet;
        }

        private bool IsFeatureMissing(Guid featureId)
        {
            return IsRequirementMissing(() => _roleFeatureService?.IsEnabled(featureId));
        }

        private bool IsPrivilegeMissing(string privilegeId)
        {
            return IsRequirementMissing(() => _userIdentityClaimsService?.HasPrivilege(privilegeId));
        }

        /// <summary>
        /// Evaluates the lambda once and reports missing for false or null, so only an explicit
        /// true keeps the requirement satisfied.
        /// </summary>
        private bool IsRequirementMissing(Func<bool?> requirementEvaluator)
        {
            bool? requirementIsEnabled = requirementEvaluator();

            return !(requirementIsEnabled ?? false);
        }
    }
}
