namespace Lantedor.Resources.Bindings;

#nullable enable

using System;
using System.Globalization;
using Microsoft.Maui.Controls;

/// <summary>
/// This converter is responsible to convert to the right string for every binding point inside
/// the application.
/// </summary>
internal sealed class ResourceConverter : IValueConverter
{
    public object? Convert(
        object? value,
        Type targetType,
        object? parameter,
        CultureInfo culture)
    {
        // Only a BindingEntry parameter is looked up; any other parameter, including null, yields
        // null.
        if (parameter is not BindingEntry entry)
            return null;

        var result = ResourcesProvider.GetString(entry.Key, false);
        // Upper-cases with invariant rules when Capitalize is set; a null lookup stays null.
        return entry.Capitalize ? result?.ToUpperInvariant() : result;
    }

    public object ConvertBack(
        object? value,
        Type targetType,
        object? parameter,
        CultureInfo culture) => throw new NotImplementedException();
}
