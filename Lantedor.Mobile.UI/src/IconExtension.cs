using Lantedor.Client.Attributes;
using Lantedor.Client.Enums;
using Lantedor.Client.Extensions;
using System;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.UI;

using FontAttributes = Microsoft.Maui.Controls.FontAttributes;
using IMarkupExtension = Microsoft.Maui.Controls.Xaml.IMarkupExtension;

/// <summary>
/// Source is the content property, so the icon can be given as the extension's positional argument
/// in markup.
/// </summary>
[Microsoft.Maui.Controls.ContentProperty(nameof(Source))]
public sealed class IconExtension : IMarkupExtension
{
    #region Variables

    private Icons _source;

    #endregion

    #region properties

    public Icons Source { get => _source; set => _source = value; }
    public bool ToXamlUnicode { get; set; } = true;

    #endregion

    #region Constructor

    public IconExtension() { }

    /// <summary>
    ///     Create new icon
    /// </summary>
    /// <param name="source"></param>
    public IconExtension(Icons source)
    {
        _source = source;
    }

    #endregion

    #region Methods

    /// <summary>
    ///     Get the text source for the desired icon
    /// </summary>
    /// <param name="serviceProvider"></param>
    /// <returns>
    ///     Return the text source for the desired icon or null if desired icon
    ///     is <see cref="Icons.none" />
    /// </returns>
    ///
    /// <exception cref="ArgumentException">
    ///     If non empty <see cref="Icons" /> source
    ///     has no <see cref="IconSourceAttribute" /> set.
    ///     This exception need to be debugged programatically.
    /// </exception>
    public object ProvideValue(IServiceProvider serviceProvider)
    {
        return GetIcon(_source, ToXamlUnicode);
    }

    /// <summary>
    /// Returns null only for Icons.none; any other value must carry an IconSourceAttribute with a
    /// name or this throws.
    /// </summary>
    public static string? GetIcon(Icons source, bool toXamlUnicode = true)
    {
        if (source == Icons.none)
            return null;

        string name = source.GetAttributeValue((IconSourceAttribute att) => att.Name);

        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException("Icon without IconSource set ! This should never happen !");
        }

        if (toXamlUnicode)
        {
            return LantedorIconCollection.GetIconUnicode(name)
                .ToString()
                .Replace("\\u", "&#x");
        }

        return name;
    }

    #endregion
}
