namespace Lantedor.Mobile.Windows.Controls.Pages;

using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// A class containing navigation parameters to be passed to the value selector view.
/// </summary>
/// <remarks>
/// Initializes a new instance of the <see cref="ValueSelectionParameters"/> class.
/// </remarks>
/// <param name="possibleValuesCreatorFunc">A async function that creates a list of selectable values.</param>
public sealed class ValueSelectionParameters(Func<CancellationToken, Task<ISet<IValueSelection>?>> possibleValuesCreatorFunc) : TaskCompletionNavigationParameters<ISet<IValueSelection>>
{
    /// <summary>
    /// Gets a value indicating whether multiple selection should be allowed.
    /// Default is <see langref="true" />.
    /// </summary>
    public bool MultiSelection { get; set; } = true;

    /// <summary>
    /// Gets a value indicating whether at least one value should be selected.
    /// Default is <see langref="true" />.
    /// </summary>
    /// <value>
    ///   <langref name="true" /> if [is selection mandatory]; otherwise, <langref name="false" />.
    /// </value>
    public bool IsSelectionMandatory { get; set; } = true;

    /// <summary>
    /// Gets a value indicating whether the search bar should be visible.
    /// </summary>
    public bool WithSearchBar { get; init; }

    /// <summary>
    /// Gets the title to show on the navigation bar.
    /// </summary>
    public string Title { get; init; } = string.Empty;

    /// <summary>
    /// Gets the async function that creates a list of selection value asynchronously.
    /// </summary>
    public Func<CancellationToken, Task<ISet<IValueSelection>?>> PossibleValuesCreatorFunc { get; private set; } = possibleValuesCreatorFunc;
}
