/*
 * Fluent builder in which every method returns the builder so calls can chain. It sets icon and
 * display-name converters, an initial selection given as a value, a sequence or a predicate, and
 * an async cancellable resolver of unselectable values. The possible values come either as a
 * sequence that may be null or as an async cancellable factory.
 */
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IValueSelectionFactoryBuilder<T>
{
    IValueSelectionFactoryBuilder<T> UseIconConverter(IValueConverter? iconConverter);
    IValueSelectionFactoryBuilder<T> UseDisplayNameConverter(IValueConverter? displayNameConverter);
    IValueSelectionFactoryBuilder<T> WithInitialSelection(T initialSelection);
    IValueSelectionFactoryBuilder<T> WithInitialSelection(IEnumerable<T> initialSelection);
    IValueSelectionFactoryBuilder<T> WithInitialSelectionPredicate(Func<T, bool>? initialSelectionPredicate);
    IValueSelectionFactoryBuilder<T> WithUnselectableValues(Func<IEnumerable<T>, CancellationToken, Task<IEnumerable<T>>>? unselectableValuesResolver);
    IValueSelectionFactoryBuilder<T> SelectFrom([MaybeNull] IEnumerable<T> possibleValues);
    IValueSelectionFactoryBuilder<T> SelectFrom(Func<CancellationToken, Task<IEnumerable<T>>>? possibleValues);
}
