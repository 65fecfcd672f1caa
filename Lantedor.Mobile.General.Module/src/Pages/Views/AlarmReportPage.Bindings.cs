/*
 * Static factories build typed bindings to AlarmReportPageViewModel properties, and each call
 * returns a new BindingBase so no two controls share one binding object. Commands and the Results
 * list are OneTime and are read once when the binding context is applied. Status flags are OneWay.
 * Header text, refresh state, the too-many-results flag and one multi-select binding are TwoWay,
 * so controls write back to the view model.
 */
using System.Collections;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.General.Pages.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.General.Pages.Views
{
    public partial class AlarmReportPage : ContentPage
    {
        /// <summary>
        /// Because this is OneTime, the control keeps the first command instance even if the view
        /// model later replaces it.
        /// </summary>
        private static BindingBase ToggleMultiSelectCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IActionCommand>(static vm => vm.ToggleMultiSelectCommand, BindingMode.OneTime);

        private static BindingBase IsMultiSelectModeBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.IsMultiSelectMode, BindingMode.OneWay);

        private static BindingBase FilterCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IAsyncCommand>(static vm => vm.FilterCommand, BindingMode.OneTime);

        private static BindingBase DoneCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IActionCommand>(static vm => vm.DoneCommand, BindingMode.OneTime);

        private static BindingBase DirectNavigationBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.DirectNavigation, BindingMode.OneWay);

        private static BindingBase HeaderBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, string>(static vm => vm.Header, BindingMode.TwoWay);

        private static BindingBase HeaderPrefixBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, string>(static vm => vm.HeaderPrefix, BindingMode.TwoWay);

        private static BindingBase IsRefreshingBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.IsRefreshing, BindingMode.TwoWay);

        private static BindingBase RefreshCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IAsyncCommand>(static vm => vm.RefreshCommand, BindingMode.OneTime);

        /// <summary>
        /// The view keeps the list instance it read first, so a list assigned after binding is not
        /// shown; edits inside that same list show only through the list's own change
        /// notifications.
        /// </summary>
        private static BindingBase ResultsBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IList>(static vm => vm.Results, BindingMode.OneTime);

        private static BindingBase IsAcknowledgingAlarmsBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.IsAcknowledgingAlarms, BindingMode.OneWay);

        /// <summary>
        /// The path runs through Results to Count, so the target updates only when the object
        /// holding Count reports that it changed.
        /// </summary>
        private static BindingBase ResultsCountBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, int>(static vm => vm.Results.Count, BindingMode.OneWay);

        private static BindingBase TooManyResultsBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.TooManyResults, BindingMode.TwoWay);

        /// <summary>
        /// This second binding on IsMultiSelectMode also lets a control set the mode, unlike the
        /// OneWay one above.
        /// </summary>
        private static BindingBase IsMultiSelectModeTwoWayBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, bool>(static vm => vm.IsMultiSelectMode, BindingMode.TwoWay);

        /// <summary>
        /// Like the results count, this refreshes only when SelectedItems reports a Count change.
        /// </summary>
        private static BindingBase SelectedItemsCountBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, int>(static vm => vm.SelectedItems.Count, BindingMode.OneWay);

        private static BindingBase AcknowledgeSelectionCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IActionCommand>(static vm => vm.AcknowledgeSelectionCommand, BindingMode.OneTime);

        private static BindingBase AckAllCommandBinding() =>
            BindingBase.Create<AlarmReportPageViewModel, IActionCommand>(static vm => vm.AckAllCommand, BindingMode.OneTime);
    }
}
