/*
 * Builds a set of selectable items from values of T. The With, Select and Use methods each store
 * one setting and return the same instance, so calls can be chained; CreateAsync then reads all of
 * them together. SelectFrom must be called before CreateAsync. Every other setting has a default:
 * display names come from the value's ToString(), there is no icon, nothing is preselected and
 * every value is selectable. CreateAsync resolves the possible values, removes duplicates,
 * optionally asks which of them are unselectable, and builds one ValueSelectionItem per distinct
 * value.
 */
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using System.Globalization;

namespace Lantedor.SecurityCenterMobile.Common.Services;

/// <summary>
/// A factory to build a collection of mutable value selectors.
/// </summary>
/// <typeparam name="T">The type of value to select.</typeparam>
internal sealed class DefaultValueSelectionFactory<T> : IValueSelectionFactoryBuilder<T>
{
    private readonly ICommandBuilder _commandBuilder;
    /// <summary>
    /// These settings stay mutable because each builder call overwrites the matching field, so the
    /// last call before CreateAsync wins.
    /// </summary>
    private IValueConverter _displayNameConverter;
    private Func<CancellationToken, Task<IEnumerable<T>>>? _possibleValuesResolver;
    private Func<IEnumerable<T>, CancellationToken, Task<IEnumerable<T>>>? _unselectableValuesResolver;
    private Func<T, bool> _initialSelectionPredicate;
    private IValueConverter? _iconConverter;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="commandBuilder">The command builder.</param>
    public DefaultValueSelectionFactory(ICommandBuilder commandBuilder)
    {
        // Default display name is the value's own text, through DefaultNameConverter.
        _displayNameConverter = new DefaultNameConverter();
        // By default no value starts selected; a later WithInitialSelection call replaces this
        // predicate.
        _initialSelectionPredicate = static _ => false;

        _commandBuilder = commandBuilder;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> WithInitialSelection(T initialSelection)
    {
        // Replaces any earlier initial-selection rule, including one set from a collection or a
        // predicate, because all three overloads share the same field.
        _initialSelectionPredicate = value => initialSelection.Equals(value);

        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> WithInitialSelection(IEnumerable<T> initialSelection)
    {
        // The values are captured as given and only read when CreateAsync runs.
        _initialSelectionPredicate = value => initialSelection.Contains(value);

        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> WithInitialSelectionPredicate(Func<T, bool> initialSelectionPredicate)
    {
        _initialSelectionPredicate = initialSelectionPredicate;
        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> WithUnselectableValues(Func<IEnumerable<T>, CancellationToken, Task<IEnumerable<T>>> unselectableValuesResolver)
    {
        _unselectableValuesResolver = unselectableValuesResolver;
        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> SelectFrom(IEnumerable<T> possibleValues)
    {
        // Wraps the fixed collection in an already-completed task and ignores the token, so both
        // SelectFrom overloads feed CreateAsync the same way.
        Func<CancellationToken, Task<IEnumerable<T>>> possibleValuesResolver = _ => Task.FromResult(possibleValues);
        return SelectFrom(possibleValuesResolver);
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> SelectFrom(Func<CancellationToken, Task<IEnumerable<T>>> possibleValuesResolver)
    {
        _possibleValuesResolver = possibleValuesResolver;
        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> UseDisplayNameConverter(IValueConverter displayNameConverter)
    {
        _displayNameConverter = displayNameConverter;
        return this;
    }

    /// <inheritdoc/>
    public IValueSelectionFactoryBuilder<T> UseIconConverter(IValueConverter iconConverter)
    {
        _iconConverter = iconConverter;
        return this;
    }

    /// <summary>
    /// Creates the list of <see cref="IValueSelection"/>
    /// </summary>
    internal async Task<ISet<IValueSelection>> CreateAsync(CancellationToken cancellationToken)
    {
        // Throws when SelectFrom was never called, because there is then nothing to enumerate.
        CommunityToolkit.Diagnostics.Guard.IsNotNull(_possibleValuesResolver, "SelectFrom must be called enforcer");

        IEnumerable<T> possibleValues = await _possibleValuesResolver(cancellationToken);
        // Checked again after the await, so a resolver that ignores the token still stops the
        // build before any items are made.
        cancellationToken.ThrowIfCancellationRequested();

        // Duplicates collapse here, so [A, A, B] yields two items, not three. The unselectable
        // resolver receives this de-duplicated set.
        possibleValues = possibleValues.ToHashSet();

        // Without an unselectable resolver, every value is selectable.
        var selectableValuePredicate = new Func<T, bool>(_ => true);
        if (_unselectableValuesResolver is not null)
        {
            IEnumerable<T> unselectableValues = await _unselectableValuesResolver(possibleValues, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            // Each possible value is tested against the resolved unselectable values one by one
            // while the items are built.
            selectableValuePredicate = value => !unselectableValues.Contains(value);
        }

        var valueSelectionItems = new HashSet<IValueSelection>();

        foreach (T value in possibleValues)
        {
            // Calls the converter with the invariant culture. With the default converter, a value
            // whose ToString() returns null makes the next Guard throw and aborts the whole build.
            string? filterName = _displayNameConverter.Convert(value, typeof(object), null, CultureInfo.InvariantCulture)?.ToString();
            CommunityToolkit.Diagnostics.Guard.IsNotNull(filterName);

            // Whether the item starts selected is decided now, by running the current predicate on
            // this value.
            var filterItem = new ValueSelectionItem(_commandBuilder, _initialSelectionPredicate(value), value)
            {
                DisplayName = filterName,
                IsSelectable = selectableValuePredicate(value),
            };

            // Without an icon converter, the item's Icon is never assigned.
            if (_iconConverter is not null)
            {
                filterItem.Icon = _iconConverter.Convert(value, typeof(object), null, CultureInfo.InvariantCulture)?.ToString();
            }

            valueSelectionItems.Add(filterItem);
        }

        return valueSelectionItems;
    }

    /// <summary>
    /// Filter name converter. A basic converter to transform a value of <typeparamref name="T"/> into a <see cref="string"/>.
    /// </summary>
    private class DefaultNameConverter : Mobile.Core.Converter.ValueConverter<object, string>
    {
        /// <inheritdoc/>
        public override string? Convert(object? value)
        {
            // A null value gives a null name, which CreateAsync then rejects.
            return value?.ToString();
        }

        /// <inheritdoc/>
        public override object? ConvertBack(string value)
        {
            // The string is returned unchanged; it is not turned back into a T.
            return value;
        }
    }
}
