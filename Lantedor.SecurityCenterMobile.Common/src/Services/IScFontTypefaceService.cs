using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    /// <summary>
    /// Specific service only to Security Center Mobile
    /// </summary>
    public interface IScFontTypefaceService
    {
        /// <summary>
        /// Returns the typeface used when drawing Security Center text.
        /// </summary>
        SKTypeface GetTypeFace();
    }
}
