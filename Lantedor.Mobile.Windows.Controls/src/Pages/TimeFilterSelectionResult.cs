/*
 * Holds the single time filter returned from a time filter selection.
 */
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Windows.Controls.Pages;

public class TimeFilterSelectionResult {
    public TimeFilter TimeFilter { get; }

    public TimeFilterSelectionResult(TimeFilter filterResult) {
        TimeFilter = filterResult;
    }
}
