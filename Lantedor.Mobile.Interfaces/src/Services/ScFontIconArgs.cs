/*
 * Settings for drawing a font icon. They default to size 96, a zero margin and a white color.
 */
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Interfaces.Services;

public class ScFontIconArgs
{
	public int FontSize { get; set; } = 96;
	public int Margin { get; set; } = 0;
	public Color FontColor { get; set; } = Colors.White;
}
