/*
 * Loads the icon font typeface lazily from the stream supplied by IGenFontService and keeps it for
 * later calls, disposing the stream once the typeface is built.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal class ScFontTypefaceService : IScFontTypefaceService
    {
        private readonly IGenFontService _genFontService;
        private SKTypeface _typeface;

        public ScFontTypefaceService(IGenFontService genFontService)
        {
            _genFontService = genFontService;
        }

        public SKTypeface GetTypeFace()
        {
            // A load that throws or yields null leaves the field null, so the next call tries
            // again.
            if (_typeface == null)
            {
                using (Stream fontStream = _genFontService.LoadFontResourceStream())
                {
                    _typeface = SKTypeface.FromStream(fontStream, 0);
                }
            }
            return _typeface;
        }
    }
}
