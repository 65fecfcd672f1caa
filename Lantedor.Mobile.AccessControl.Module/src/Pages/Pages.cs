using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AccessControl.Pages;

/// <summary>
/// Class that presents all the navigation parameters passed between the pages.
/// </summary>

#region Page Identifier

public static class Pages
{
    /// <summary>
    /// Page identifiers are GUID strings used by navigation; each must stay unique and unchanged or
    /// routing to that page breaks.
    /// </summary>
    public static class DoorActivitiesPage
    {
        /// <summary>
        /// This is a mutable static field, so any code can reassign it; nothing shown does so.
        /// </summary>
        public static string Id = "{95819E2E-7455-4546-8FDE-6EC234EFB2CE}";
    }

    public static class OverrideDoorSchedule
    {
        public static string Id = "{0920CD14-DB18-48E2-BDE0-548E48500645}";
    }
    
    public static class DoorMonitoringPage
    {
        public static string Id = "{87158B3D-3AB5-4B6E-A86B-9617853283DB}";
    }

    public static class AccessControlPage
    {
        public static string Id = "{639AEDDC-6F16-4229-AD3F-8FD7C22C29A9}";
    }

    public static class VisitorHostsPage
    {
        public static string Id = "{282D425B-CC87-4148-B825-3C00870C68D0}";
    }
}

#endregion

#region Parameters

/// <summary>
/// Parameters to create the DoorActivitiesPage
/// </summary>
public sealed class DoorActivitiesParameters : NavigationParameters
{
    // Required
    public IDoorEntity Door { get; set; } = default!;
}

/// <summary>
/// Parameters to create the OverrideDoorSchedule Page
/// </summary>
public sealed class OverrideDoorScheduleParameters : NavigationParameters
{
    // Required
    public IDoorEntity Door { get; set; } = default!;
}

/// <summary>
/// Parameters to create the DoorMonitoringPage
/// </summary>
public sealed class DoorMonitoringParameters : NavigationParameters
{
    // Required
    public IDoorEntity Door { get; set; } = default!;
}

#endregion
