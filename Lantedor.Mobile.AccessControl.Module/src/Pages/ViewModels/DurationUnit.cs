#nullable enable

namespace Lantedor.Mobile.AccessControl.Pages.ViewModels
{
    /// <summary>Duration units used to display temporary card schedule duration.</summary>
    public enum DurationUnit
    {
        /// <summary>Duration is expressed in minutes.</summary>
        Minutes,

        /// <summary>Duration is expressed in hours.</summary>
        Hours
    }
}
