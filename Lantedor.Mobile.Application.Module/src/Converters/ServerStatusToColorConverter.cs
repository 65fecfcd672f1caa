/*
 * Maps a ServerStatus to a theme color for one-way bindings. Trusted, Untrusted and Unreachable
 * each look up their own theme resource, any other status returns UnknownColor, and a value that
 * is not a ServerStatus returns null.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Application.Converters;

public sealed class ServerStatusToColorConverter : OneWayValueConverter
{
    /// <summary>
    /// Resolved from the theme once, when the converter is constructed; setting UnknownColor
    /// replaces it for this instance.
    /// </summary>
    private Color _unknownColor = ThemeService.GetColor("UnknownServer");

    /// <summary>
    /// Specifies the color to return when <see cref="ServerStatus.Unknown"/> is provided to Convert.
    /// </summary>
    public Color UnknownColor
    {
        get => _unknownColor;
        set => _unknownColor = value;
    }

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ServerStatus serverStatus)
        {
            var resourceKey = serverStatus switch
            {
                ServerStatus.Trusted => "TrustedServer",
                ServerStatus.Untrusted => "UntrustedServer",
                ServerStatus.Unreachable => "UnreachableServer",
                _ => string.Empty,
            };

            // An empty key marks a status that has no resource of its own.
            return string.IsNullOrEmpty(resourceKey)
                ? UnknownColor
                : ThemeService.GetColor(resourceKey);
        }

        return null;
    }
}
