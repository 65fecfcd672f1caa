/*
 * Fluent selection contract: title, search bar, selected-first ordering and selection mode each
 * return the service so calls can chain. WithValueSelectionFactory configures a typed builder and
 * returns the runner that delivers results.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IValueSelectionService
{
    IValueSelectionService Title(string title);
    IValueSelectionService WithSearchBar(bool withSearchBar = true);
    IValueSelectionService WithSelectedItemsAppearingFirst(bool areSelectedItemsAppearingFirst = true);
    IValueSelectionService WithSelectionMode(SelectionModeFlags selectionMode);
    IValidValueSelectionService<T> WithValueSelectionFactory<T>(Action<IValueSelectionFactoryBuilder<T>> valueSelectionFactoryOptions);
}

/// <summary>
/// There is no zero member, so modes combine bitwise; for example, Multiple | EmptySelectionAllowed
/// gives 2 | 4 = 6.
/// </summary>
[Flags]
[SuppressMessage("Design", "CA1008:Enums should have zero value", Justification = "Let's keep the flags explicit")]
public enum SelectionModeFlags
{
    Single = 1 << 0, // = 1
    Multiple = 1 << 1, // = 2
    EmptySelectionAllowed = 1 << 2, // = 4
}
