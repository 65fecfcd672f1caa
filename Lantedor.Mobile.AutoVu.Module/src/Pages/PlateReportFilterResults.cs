using Lantedor.Mobile.AutoVu.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Resulting data from plate filters.
/// </summary>
public sealed class PlateReportFilterResults : TimeFilterSelectionResult
{
    /// <summary>
    /// Initializes a new instance of <see cref="PlateReportFilterResults"/>.
    /// </summary>
    /// <param name="plateFilter">Selected plate filter.</param>
    /// <param name="timeFilter">Selected time filter.</param>
    public PlateReportFilterResults(PlateFilter plateFilter, TimeFilter timeFilter) : base(timeFilter)
    {
        // The chosen plate filter is kept alongside the time filter held by the base result.
        PlateFilters = plateFilter;
    }

    /// <summary>
    /// Resulting plate filter object.
    /// </summary>
    public PlateFilter PlateFilters { get; }
}
