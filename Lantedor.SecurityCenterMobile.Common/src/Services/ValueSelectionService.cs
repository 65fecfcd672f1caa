/*
 * Configures and shows a value-selection page through a fluent builder. Title, search bar,
 * ordering and selection mode sit in fields until WithValueSelectionFactory. That call wraps the
 * caller-built factory in three stages (drop unselectable items, order them, then check or fill
 * the initial selection), copies the settings into ValueSelectionParameters and resets the fields
 * to their defaults. The returned object navigates to the page when run and casts the selected
 * payloads back to T for the callback. Settings must therefore be chained before
 * WithValueSelectionFactory, and they apply to that one selection only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using static Lantedor.Mobile.Interfaces.Pages;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Pages;
using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class ValueSelectionService : IValueSelectionService
{
    private readonly INavigationService _navigationService;
    private readonly ILogger _logger;
    private readonly ICommandBuilder _commandBuilder;

    /// <summary>
    /// Builder state for the next selection only; Reset restores these values after each
    /// WithValueSelectionFactory call.
    /// </summary>
    private string _title = string.Empty;
    private bool _isSearchable;
    private bool _orderBySelectedFirst;
    private SelectionModeFlags _selectionMode = SelectionModeFlags.Single;

    private const bool DefaultIsSearchBarVisible = false;
    private const bool DefaultOrderBySelectableFirst = false;
    private const SelectionModeFlags DefaultSelectionMode = SelectionModeFlags.Single;

    public ValueSelectionService(INavigationService navigationService, ILogger<ValueSelectionService> logger, ICommandBuilder commandBuilder)
    {
        _navigationService = navigationService;
        _logger = logger;
        _commandBuilder = commandBuilder;
    }

    public IValidValueSelectionService<T> WithValueSelectionFactory<T>(Action<IValueSelectionFactoryBuilder<T>> valueSelectionFactoryBuilder)
    {
        // The caller fills in the factory, and its CreateAsync becomes the innermost stage of the
        // pipeline.
        var factory = new DefaultValueSelectionFactory<T>(_commandBuilder);
        valueSelectionFactoryBuilder(factory);
        return InternalWithValueSelectionFactory<T>(factory.CreateAsync);
    }

    public IValueSelectionService Title(string title)
    {
        _title = title;
        return this;
    }

    public IValueSelectionService WithSearchBar(bool isSearchable = true)
    {
        _isSearchable = isSearchable;
        return this;
    }

    public IValueSelectionService WithSelectedItemsAppearingFirst(bool areSelectedItemsAppearingFirst = true)
    {
        _orderBySelectedFirst = areSelectedItemsAppearingFirst;
        return this;
    }

    public IValueSelectionService WithSelectionMode(SelectionModeFlags selectionMode)
    {
        // Single and Multiple together throw an exception; EmptySelectionAllowed may be combined
        // with either one.
        Guard.IsFalse(selectionMode.HasFlag(SelectionModeFlags.Single) && selectionMode.HasFlag(SelectionModeFlags.Multiple));
        _selectionMode = selectionMode;
        return this;
    }

    private IValidValueSelectionService<T> InternalWithValueSelectionFactory<T>(Func<CancellationToken, Task<ISet<IValueSelection>>> possibleValuesCreatorFunc)
    {
        // The stages run from the inside out: items are filtered first, then ordered, then checked
        // against the selection mode. The ordering and requirement stages copy their settings now,
        // because Reset clears the fields before the factory ever runs.
        Func<CancellationToken, Task<ISet<IValueSelection>>> factory = ApplySelectionRequirements(OrderItems(RemoveUnselectableValuesThatCannotBeSelected(possibleValuesCreatorFunc)));
        var parameters = new ValueSelectionParameters(factory)
        {
            Title = _title,
            MultiSelection = _selectionMode.HasFlag(SelectionModeFlags.Multiple),
            IsSelectionMandatory = !_selectionMode.HasFlag(SelectionModeFlags.EmptySelectionAllowed),
            WithSearchBar = _isSearchable,
        };

        Reset();

        // Each run of the returned service navigates to the page again with the same parameters.
        return new ValidValueSelectionService<T>(() => ShowSelectionPageAsync(parameters));
    }

    private async Task<ISet<IValueSelection>> ShowSelectionPageAsync(ValueSelectionParameters valueSelectionParameters)
    {
        try
        {
            INavigationResult<ISet<IValueSelection>> resultTask = await _navigationService.NavigateAsyncWithResult<ISet<IValueSelection>>(
                ValueSelection.Id,
                valueSelectionParameters);

            return resultTask.Result;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error occurred while showing selection value page");
            // For this reference type, default is null, which RunWithEnumerableResult treats as no
            // result and skips the callback.
            return default;
        }
    }

    private Func<CancellationToken, Task<ISet<IValueSelection>>> OrderItems(
        Func<CancellationToken, Task<ISet<IValueSelection>>> originalFactory)
    {
        // Copied now because Reset clears the field before the returned function is invoked.
        bool isShowingSelectedFirst = _orderBySelectedFirst;

        return async (cancellationToken) =>
        {
            ISet<IValueSelection> unorderedValues = await originalFactory(cancellationToken);
            
            // Early Return if cancelled already
            cancellationToken.ThrowIfCancellationRequested();

            // false sorts before true, so items with IsSelectable false come first. When enabled,
            // selected items follow next (descending puts true first), and DisplayName breaks the
            // remaining ties.
            IOrderedEnumerable<IValueSelection> unselectableValuesFirst = unorderedValues.OrderBy(value => value.IsSelectable);
            return isShowingSelectedFirst
                ? unselectableValuesFirst.ThenByDescending(filterItem => filterItem.IsSelected)
                    .ThenBy(filterItem => filterItem.DisplayName)
                    .ToHashSet()
                : unselectableValuesFirst.ThenBy(filterItem => filterItem.DisplayName)
                    .ToHashSet();
        };
    }

    private Func<CancellationToken, Task<ISet<IValueSelection>>> ApplySelectionRequirements(
        Func<CancellationToken, Task<ISet<IValueSelection>>> originalFactory)
    {
        SelectionModeFlags selectionMode = _selectionMode;

        return async (cancellationToken) =>
        {
            ISet<IValueSelection> selectionValues = await originalFactory(cancellationToken);

            // Early Return if cancelled already
            cancellationToken.ThrowIfCancellationRequested();

            // An empty set counts as all unselected, because All returns true when there are no
            // items.
            bool areAllValuesUnselected = selectionValues.All(item => !item.IsSelected);

            bool shouldNotHaveAnEmptyInitialSelection = selectionMode.HasFlag(SelectionModeFlags.Single)
                                                        && !selectionMode.HasFlag(SelectionModeFlags.EmptySelectionAllowed);

            // Single mode without EmptySelectionAllowed throws when nothing is preselected,
            // including for an empty set.
            Guard.IsFalse(areAllValuesUnselected && shouldNotHaveAnEmptyInitialSelection);

            if (selectionMode.HasFlag(SelectionModeFlags.Single)
                && !areAllValuesUnselected)
            {
                IEnumerable<IValueSelection> initialSelection = selectionValues.Where(item => item.IsSelected);
                // With any preselection in Single mode, exactly one item may be selected: two
                // preselected items throw.
                Guard.IsEqualTo(initialSelection.Count(), 1);
            }

            bool shouldSelectAllIfNoInitialSelection = selectionMode.HasFlag(SelectionModeFlags.Multiple)
                                                       && !selectionMode.HasFlag(SelectionModeFlags.EmptySelectionAllowed);
            
            if (shouldSelectAllIfNoInitialSelection
                && areAllValuesUnselected)
            {
                // Multiple mode without EmptySelectionAllowed and no preselection selects every
                // item, so three unselected items all become selected, while an empty set stays
                // empty.
                selectionValues.ForEach(item => item.IsSelected = true);
            }

            return selectionValues;
        };
    }

    private Func<CancellationToken, Task<ISet<IValueSelection>>> RemoveUnselectableValuesThatCannotBeSelected(
        Func<CancellationToken, Task<ISet<IValueSelection>>> originalFactory)
    {
        return async cancellationToken =>
        {
            ISet<IValueSelection> selectionValues = await originalFactory(cancellationToken);

            // Early Return if cancelled already
            cancellationToken.ThrowIfCancellationRequested();

            // Unselectable items survive only when already selected, so a fixed existing choice
            // remains visible.
            bool Predicate(IValueSelection value) => value.IsSelectable || value.IsSelected;

            return selectionValues.Where(Predicate).ToHashSet();
        };
    }

    private void Reset()
    {
        _title = string.Empty;
        _selectionMode = DefaultSelectionMode;
        _orderBySelectedFirst = DefaultOrderBySelectableFirst;
        _isSearchable = DefaultIsSearchBarVisible;
    }

    private sealed class ValidValueSelectionService<T> : IValidValueSelectionService<T>
    {
        private readonly Func<Task<ISet<IValueSelection>>> _selectionResultResolver;

        public ValidValueSelectionService(Func<Task<ISet<IValueSelection>>> selectionResultResolver)
        {
            _selectionResultResolver = selectionResultResolver;
        }

        public Task RunWithResult(Action<T> onSelectionConfirmed)
        {
            // Passes the first converted value, or T's default when nothing was selected.
            return RunWithEnumerableResult(selectionResultsThatShouldContainSingle =>
                onSelectionConfirmed(selectionResultsThatShouldContainSingle.FirstOrDefault()));
        }

        public async Task RunWithEnumerableResult(Action<IEnumerable<T>> onSelectionConfirmed)
        {
            // A null result, such as after a navigation error, skips the callback entirely.
            ISet<IValueSelection> results = await _selectionResultResolver();
            if (results != null)
            {
                IEnumerable<T> multiSelection = ConvertResult(results);
                onSelectionConfirmed(multiSelection);
            }
        }

        /// <summary>
        /// Keeps only the items marked selected and casts each Payload to T. A payload of an
        /// incompatible type throws InvalidCastException, and equal payloads collapse into one
        /// entry of the set.
        /// </summary>
        private ISet<T> ConvertResult(ISet<IValueSelection> valueSelection)
        {
            var selectedValues = valueSelection.Where(value => value.IsSelected).ToHashSet();
            return selectedValues.Select(selectedValue => (T)selectedValue.Payload).ToHashSet();
        }
    }
}
