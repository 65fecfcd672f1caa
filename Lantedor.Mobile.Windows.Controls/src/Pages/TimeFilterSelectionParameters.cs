/*
 * Carries a starting time filter and the time ranges a selection page may offer, with the page's
 * typed outcome restricted to TimeFilterSelectionResult or a subclass.
 */
using System.Collections.Generic;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Windows.Controls.Pages;

public class TimeFilterSelectionParameters<T> : TaskCompletionNavigationParameters<T>, ITimeFilterSelectionParameters where T : TimeFilterSelectionResult {
    public TimeFilter TimeFilterInitialValue { get; }
    public IEnumerable<TimeRange> TimeFilterAvailableTimeRanges { get; }

    public TimeFilterSelectionParameters(TimeFilter initialValue) {
        TimeFilterInitialValue = initialValue;
        // With no explicit list, every TimeRange enum value is offered, gathered into a HashSet.
        TimeFilterAvailableTimeRanges = new HashSet<TimeRange>(EnumExtensions.GetValues<TimeRange>());
    }

    public TimeFilterSelectionParameters(TimeFilter initialValue, IEnumerable<TimeRange> availableTimeRanges) {
        TimeFilterInitialValue = initialValue;
        // The caller's sequence is stored as given, without a null check.
        TimeFilterAvailableTimeRanges = availableTimeRanges;
    }
}
