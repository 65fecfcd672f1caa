using Lantedor.Mobile.AutoVu.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Parameters to display the plate report filter page.
/// </summary>
public sealed class PlateReportFilterParameters : TimeFilterSelectionParameters<PlateReportFilterResults>
{
    /// <summary>
    /// Initializes a new instance of <see cref="PlateReportFilterParameters"/>.
    /// </summary>
    /// <param name="plateFilter">Previous set filter.</param>
    /// <param name="timeFilter">Previous set time filter.</param>
    public PlateReportFilterParameters(PlateFilter plateFilter, TimeFilter timeFilter) : base(timeFilter)
    {
        // The previous plate filter is kept so the filter page can open on it; the time filter is
        // handled by the base class.
        PlateFiltersInitialValue = plateFilter;
    }

    /// <summary>
    /// Prior set plate filters.
    /// </summary>
    public PlateFilter PlateFiltersInitialValue { get; }
}
