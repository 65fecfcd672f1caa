using Microsoft.Maui;
using Microsoft.Maui.Graphics;

using Color = Microsoft.Maui.Graphics.Color;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// Represents a map object that can be displayed as text on a map.
/// </summary>
public interface ITextMapObject : ISourceMapObject
{
  /// <summary>
  /// Gets the width of the surface
  /// </summary>
  double Width { get; }

  /// <summary>
  /// Gets the height of the surface
  /// </summary>
  double Height { get; }

  /// <summary>
  /// Gets the color of the surface
  /// </summary>
  Color Background { get; }

  /// <summary>
  /// Gets the brush for the border of the surface
  /// </summary>
  Color BorderColor { get; }

  /// <summary>
  /// Gets the border thickness.
  /// </summary>
  Thickness BorderThickness { get; }

  /// <summary>
  /// Gets the opacity of the surface
  /// </summary>
  double Opacity { get; }

  /// <summary>
  /// Gets the font family
  /// </summary>
  string FontFamily { get; }

  /// <summary>
  /// Gets a value indicating whether the associated text is bold.
  /// </summary>
  bool FontIsBold { get; }

  /// <summary>
  /// Gets a value indicating whether the associated text is italic.
  /// </summary>
  bool FontIsItalic { get; }

  /// <summary>
  /// Gets a value indicating whether the associated text is underlined.
  /// </summary>
  bool FontIsUnderline { get; }

  /// <summary>
  /// Gets the size of the associated text.
  /// </summary>
  double FontSize { get; }

  /// <summary>
  /// Gets the color of the associated text.
  /// </summary>
  Color Foreground { get; }

  /// <summary>
  /// Gets the associated text.
  /// </summary>
  string Text { get; }

  /// <summary>
  /// Gets the text alignment of the associated text.
  /// </summary>
  string TextAlignment { get; }

  /// <summary>
  /// Gets a value indicating whether the shadow of the surface and the associated text is displayed.
  /// </summary>
  bool IsShadowDisplayed { get; }
}
