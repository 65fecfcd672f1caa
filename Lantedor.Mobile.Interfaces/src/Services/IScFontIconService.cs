/*
 * Contract that renders an icon to a buffered image, optionally with extra icon arguments.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Data;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IScFontIconService
{
    BufferedImage GetBufferedImage(Icons icon);

    BufferedImage GetBufferedImage(Icons icon, ScFontIconArgs args);
}
