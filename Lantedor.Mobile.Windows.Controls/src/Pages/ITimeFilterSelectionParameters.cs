/*
 * Supplies a time filter selector with its starting filter and the time ranges it offers.
 */
using System.Collections.Generic;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
    public interface ITimeFilterSelectionParameters
    {
        TimeFilter TimeFilterInitialValue { get; }

        IEnumerable<TimeRange> TimeFilterAvailableTimeRanges { get; }
    }
}
