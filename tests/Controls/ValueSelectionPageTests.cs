/*
 * Drives the value picker's view model directly, with no page shown. Each test builds its values
 * on one command builder, wraps them in parameters whose loader returns them as a set, and calls
 * InitializeAsync and then OnNavigatedTo, the same order the navigation tests record. Taps go
 * through each value's SelectValueCommand, and Done and Cancel go through the page's commands. The
 * outcome is read by awaiting the parameters' TaskCompletion task. Toasts are recorded so a test
 * can see when the picker explains a refused tap.
 */
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Pages.ViewModels;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Controls;

/// <summary>
/// The shared value picker, driven through its page view model the way the value selection
/// service opens it: parameters given on navigation, values tapped, the result read from the
/// parameters' task.
/// </summary>
public sealed class ValueSelectionPageTests
{
    /// <summary>
    /// Records each message instead of displaying it, so tests can count toasts. Short and long
    /// toasts go into the same list.
    /// </summary>
    private sealed class Toasts : IToastMessageService
    {
        public List<string> Shown { get; } = new();
        public void DisplayShortToast(string message) => Shown.Add(message);
        public void DisplayLongToast(string message) => Shown.Add(message);
    }

    /// <summary>
    /// One builder serves both the values and the page view model, so the commands on both sides
    /// come from the same builder.
    /// </summary>
    private readonly CommandBuilder _commands = new();
    /// <summary>
    /// xUnit creates a new test class instance for each test, so this list starts empty every time.
    /// The assertion that no toast was shown depends on that.
    /// </summary>
    private readonly Toasts _toasts = new();

    /// <summary>
    /// The name is passed to the constructor and also set as DisplayName. Results are read back
    /// through Payload, and the search test reads DisplayName.
    /// </summary>
    private ValueSelectionItem Value(string name, bool selected = false) =>
        new(_commands, selected, name) { DisplayName = name };

    private async Task<(ValueSelectionPageViewModel Page, ValueSelectionParameters Parameters)> OpenAsync(bool multiSelection, params ValueSelectionItem[] values)
    {
        // The loader ignores its argument and returns exactly the values the test passed in. A tap
        // on one of the test's variables is therefore a tap on a value the page lists.
        var parameters = new ValueSelectionParameters(_ => Task.FromResult<ISet<IValueSelection>>(values.Cast<IValueSelection>().ToHashSet()))
        {
            MultiSelection = multiSelection,
            Title = "Priority",
        };
        // The first constructor argument is null. The page gets the shared toast recorder and
        // command builder, plus a logger that discards everything.
        var page = new ValueSelectionPageViewModel(null, new ExecutionScopeService(), _toasts, _commands, NullLogger<ValueSelectionPageViewModel>.Instance);
        // Initialization must come before OnNavigatedTo, since it hands over the parameters the
        // page loads its values from.
        await page.InitializeAsync(parameters);
        await page.OnNavigatedTo(parameters);
        return (page, parameters);
    }

    [Fact]
    public async Task In_single_selection_a_tap_picks_that_value_alone_and_completes_the_page()
    {
        var low = Value("Low", selected: true);
        var high = Value("High");
        var (page, parameters) = await OpenAsync(false, low, high);
        // Both values are listed before any search text is set.
        Assert.Equal(2, page.FilteredValues.Count);

        // The value already chosen cannot be tapped off: the tap changes nothing.
        low.SelectValueCommand.Execute(null);
        Assert.True(low.IsSelected);
        // A tap that leaves the choice unchanged does not complete the page either.
        Assert.False(parameters.TaskCompletion.Task.IsCompleted);
        // In single selection this tap alone completes the task; no Done is needed.
        high.SelectValueCommand.Execute(null);

        var result = await parameters.TaskCompletion.Task;
        // The result carries every value with its IsSelected flag, so the selected ones are
        // filtered out here. Only High remains, which shows the earlier choice was cleared.
        Assert.Equal(new[] { "High" }, result.Where(v => v.IsSelected).Select(v => v.Payload));
        Assert.False(low.IsSelected);
    }

    [Fact]
    public async Task Cancel_gives_no_result_and_leaves_the_choices_alone()
    {
        var low = Value("Low", selected: true);
        var (page, parameters) = await OpenAsync(true, low, Value("High"));

        page.CancelCommand.Execute();

        // Cancel completes the task with null rather than with a set.
        Assert.Null(await parameters.TaskCompletion.Task);
        Assert.True(low.IsSelected);
    }

    [Fact]
    public async Task A_mandatory_multiple_selection_keeps_its_last_value_and_done_returns_the_choices()
    {
        var low = Value("Low", selected: true);
        var high = Value("High");
        var (page, parameters) = await OpenAsync(true, low, high);

        // Trace: selection starts as {Low}. Tapping High gives {Low, High}, and tapping Low gives
        // {High}.
        high.SelectValueCommand.Execute(null);
        low.SelectValueCommand.Execute(null);
        // High is now the only value left selected: the picker refuses to drop it and says why.
        high.SelectValueCommand.Execute(null);
        Assert.True(high.IsSelected);
        // Exactly one toast, for the refused tap on High.
        Assert.Single(_toasts.Shown);
        // In multiple selection a tap never completes the task; only Done or Cancel does.
        Assert.False(parameters.TaskCompletion.Task.IsCompleted);

        page.DoneCommand.Execute();

        var result = await parameters.TaskCompletion.Task;
        Assert.Equal(new[] { "High" }, result.Where(v => v.IsSelected).Select(v => v.Payload));
    }

    [Fact]
    public async Task A_mandatory_multiple_selection_with_nothing_chosen_takes_the_first_value()
    {
        var low = Value("Low");
        var (page, parameters) = await OpenAsync(true, low, Value("High"));

        // With nothing selected, the first tap is accepted silently, as the empty toast list
        // shows.
        low.SelectValueCommand.Execute(null);
        Assert.True(low.IsSelected);
        Assert.Empty(_toasts.Shown);

        page.DoneCommand.Execute();

        var result = await parameters.TaskCompletion.Task;
        Assert.Equal(new[] { "Low" }, result.Where(v => v.IsSelected).Select(v => v.Payload));
    }

    [Fact]
    public async Task Search_filters_the_values_by_name_without_case()
    {
        var (page, _) = await OpenAsync(true, Value("Low"), Value("High"), Value("Highest"));

        // Setting the text alone does not filter; the search command applies it. "HIGH" matches
        // High and Highest but not Low. Sorting makes the check independent of list order.
        page.SearchText = "HIGH";
        page.SearchCommand.Execute();

        Assert.Equal(new[] { "High", "Highest" }, page.FilteredValues.Select(v => v.DisplayName).OrderBy(n => n));
    }
}
