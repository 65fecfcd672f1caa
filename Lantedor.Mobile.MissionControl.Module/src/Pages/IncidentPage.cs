/*
 * Registers the incidents page with the workspace. The descriptor supplies its localized title,
 * its place under the alerts group, its priority, view type and icon, and the service type used to
 * count its items. It reports the page unavailable to users who lack the privilege named in its
 * attributes. IncidentParameters lets navigation ask the page to highlight one incident. The
 * static Pages class gathers string identifiers, in brace form, for the incident-related pages.
 */
using System;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.MissionControl.Pages
{
    public sealed class IncidentParameters : NavigationParameters
    {
        /// <summary>
        /// Left unset, this stays Guid.Empty, the struct default.
        /// </summary>
        public Guid IncidentToHighlight { get; set; }
    }

    [FeatureAvailability("{43de187a-5861-4eeb-b0f3-099192ba0e1b}")]
    [PrivilegeUsage("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}")]
    public sealed class IncidentPageDescriptor : PageDescriptor
    {
        public static readonly Guid Id = new Guid("{AEF19F07-D6A8-433D-80D1-97956082092F}");

        private readonly Guid _parent = Guid.Empty;

        public override string Title => ResourcesProvider.GetString("STE_LABEL_INCIDENTS", false);

        public override Guid Parent => PageGroups.Alerts;

        public override Guid UniqueId => Id;

        public override int Priority => 5;

        public override Type PageType => typeof(Views.IncidentPage);

        public override Type PageItemCountProviderServiceType => typeof(IIncidentCountApiService);

        public IncidentPageDescriptor(Guid context) : base(context)
        {
            Image = Icons.Lpr;
        }

        /// <summary>
        /// Checks the same privilege string that the PrivilegeUsage attribute declares, so the two
        /// must be changed together.
        /// </summary>
        public override bool VerifyAvailability(IUserIdentityClaimsService claimsService)
        {
            return claimsService.HasPrivilege("{5bd2cd08-6084-4aa2-8fb0-ca0a8f6d1030}");
        }
    }

    public static class Pages
    {
        public static class Incident
        {
            /// <summary>
            /// ToString("B") gives the hyphenated hex digits inside braces in lower case, and
            /// ToUpper turns them to upper case, so this string matches the literal behind Id
            /// character for character. The other Ids in this class are written out by hand in
            /// lower case.
            /// </summary>
            public static string Id = IncidentPageDescriptor.Id.ToString("B").ToUpper();
        }

        public static class IncidentTypeList
        {
            public static string Id = "{dbd19860-6ee7-4ade-973d-f835e0c02bc4}";
        }

        public static class IncidentTrigger
        {
            public static string Id = "{0ee761b8-7f21-4981-a0f1-1a17b7cd59e5}";
        }

        public static class Procedures
        {
            public static string Id = "{769b34e5-8896-4782-8688-ceebdb5565b0}";
        }

        public static class LatestActivity
        {
            public static string Id = "{9764ecea-d92c-418f-93cc-5f4e1efb6b82}";
        }

        public static class IncidentFilter
        {
            public static string Id = "{6606a67d-b7ac-4bd7-ae15-2a1293ff5947}";
        }
    }
}
