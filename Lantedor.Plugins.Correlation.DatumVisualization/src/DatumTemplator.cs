/*
 * Base for templators that turn configured text into colors and that own an optional cache of
 * extended info keyed by ExtendedInfoCacheKey. GenerateColor accepts a known color name or a
 * '#'-prefixed hex string of 3, 4, 6 or 8 digits. Its datum overload first evaluates text carrying
 * an expression prefix against the datum's values. An unrecognised format or a bad hex digit
 * yields the caller's default color instead of an exception. Dispose releases the cache when one
 * was created.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Lantedor.Plugins.Correlation.DatumVisualization.Caching;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <seealso cref="IDisposable" />
    public abstract class DatumTemplator : IDisposable
    {
        /// <summary>
        /// CachingEnabled and CacheTimeout record the constructor flags. ExtendedInfoCache is null
        /// when caching is disabled, so any use must tolerate null, as Dispose does.
        /// </summary>
        protected readonly bool CachingEnabled;
        protected readonly bool CacheTimeout;
        protected readonly TimedCache<ExtendedInfoCacheKey, string> ExtendedInfoCache;

        protected DatumTemplator(bool enableCaching = true, bool enableCacheTimeout = true)
        {
            CachingEnabled = enableCaching;
            CacheTimeout = enableCacheTimeout;

            // With both flags on, entries expire after ten minutes. With caching on and timeouts
            // off, the cache is built without a timespan. With caching off, no cache exists,
            // whatever the timeout flag says.
            if (enableCaching && enableCacheTimeout)
                ExtendedInfoCache = new TimedCache<ExtendedInfoCacheKey, string>(TimeSpan.FromMinutes(10));
            else if (enableCaching)
                ExtendedInfoCache = new TimedCache<ExtendedInfoCacheKey, string>();
        }

        /// <summary>
        /// Generates the color from the specified text
        /// </summary>
        /// <param name="text">Supports Hex Strings (#RGB, #RGBA, #RRGGBB, #RRGGBBAA).</param>
        /// <param name="defaultColor">The default color</param>
        public static Color GenerateColor(string text, Color defaultColor)
        {
            var ret = defaultColor;

            if (string.IsNullOrEmpty(text))
                return ret;
            try
            {
                // Names are tried first. Color.FromName returns a zero-alpha color for unknown
                // names, so any named color with nonzero alpha wins. "Transparent" has alpha 0: it
                // falls through, fails the hex check for lacking '#', and yields the default.
                var maybeColor = Color.FromName(text);
                if (maybeColor.A > 0)
                {
                    ret = maybeColor;
                    return ret;
                }

                // The hex form is picked from the string length alone, so the digits are only
                // checked when Convert.ToInt32 parses them. A bad digit, as in "#GG0000", throws
                // FormatException, which the catch turns into the default.
                if (ColorHexExt.GetHexFormat(text, out var spec) == false)
                    return ret;
                switch (spec)
                {
                    case ColorHexFormatSpecification.FullHexWithAlpha:
                        // With #RRGGBBAA the last pair is passed as alpha. For example
                        // "#FF000080" gives A=0x80, R=0xFF, G=0, B=0.
                        ret = Color.FromArgb(Convert.ToInt32(text.Substring(7, 2), 16),
                            Convert.ToInt32(text.Substring(1, 2), 16),
                            Convert.ToInt32(text.Substring(3, 2), 16),
                            Convert.ToInt32(text.Substring(5, 2), 16));
                        return ret;
                    case ColorHexFormatSpecification.FullHexNoAlpha:
                        // The three-argument FromArgb sets alpha to 255, so "#1A2B3C" gives R=26,
                        // G=43, B=60, fully opaque.
                        ret = Color.FromArgb(Convert.ToInt32(text.Substring(1, 2), 16),
                            Convert.ToInt32(text.Substring(3, 2), 16),
                            Convert.ToInt32(text.Substring(5, 2), 16));
                        return ret;
                    case ColorHexFormatSpecification.ShortWithAlpha:
                        var firstC = $"{text[1]}";
                        var secondC = $"{text[2]}";
                        var thirdC = $"{text[3]}";
                        var fourthC = $"{text[4]}";
                        // With #RGBA the last digit is the alpha: "#F008" gives A=0x88,
                        // R=0xFF, G=0, B=0.
                        ret = Color.FromArgb(Convert.ToInt32(fourthC + fourthC, 16),
                            Convert.ToInt32(firstC + firstC, 16),
                            Convert.ToInt32(secondC + secondC, 16),
                            Convert.ToInt32(thirdC + thirdC, 16));
                        return ret;
                    case ColorHexFormatSpecification.ShortNoAlpha:
                        // Each short digit is doubled to form a byte: "#F80" gives R=0xFF, G=0x88,
                        // B=0x00 with full alpha.
                        firstC = $"{text[1]}";
                        secondC = $"{text[2]}";
                        thirdC = $"{text[3]}";
                        ret = Color.FromArgb(Convert.ToInt32(firstC + firstC, 16),
                            Convert.ToInt32(secondC + secondC, 16),
                            Convert.ToInt32(thirdC + thirdC, 16));
                        return ret;
                    default:
                        return ret;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Generates the color from the specified text
        /// </summary>
        /// <param name="text">Supports Hex Strings (#RGB, #RGBA, #RRGGBB, #RRGGBBAA) or Expressions.</param>
        /// <param name="datum">The datum used for expressions parameters</param>
        /// <param name="defaultColor">The default color</param>
        public static Color GenerateColor(string text, CorrelatedDatum datum, Color defaultColor)
        {
            var ret = defaultColor;

            if (!string.IsNullOrEmpty(text))
            {
                // Expression text is evaluated only when a datum is given. With a null datum it
                // goes to the plain parser with its prefix intact, which matches neither a color
                // name nor '#', so the default comes back.
                if (IsExpression(text, out var expression) && datum != null)
                {
                    var dict = datum.ToDictionary();
                    // The evaluated string is parsed like literal text, so an expression may yield
                    // either a name or a hex string. A failed evaluation leaves the default.
                    if (ExpressionHelper.TryEvaluate(expression, dict, null, out var newStringValue))
                    {
                        ret = DatumTemplator.GenerateColor(newStringValue, defaultColor);
                    }
                }
                else
                {
                    ret = DatumTemplator.GenerateColor(text, defaultColor);
                }
            }
           
            return ret;
        }

        /// <summary>
        /// Determines whether the specified text represents an expression.
        /// </summary>
        /// <param name="text">The text that may have an expression</param>
        /// <param name="expression">The determined expression</param>
        /// <returns>
        ///   <c>true</c> if the specified text represents an expression; otherwise, <c>false</c>.
        /// </returns>
        protected internal static bool IsExpression(string text, out string expression)
        {
            var ret = false;
            expression = null;

            if (text != null)
            {
                // Matching is case-insensitive on a lowered copy, but the expression is cut from
                // the original text, so "Expression:Foo" yields "Foo" with its casing kept.
                var maybeExpression = text.ToLowerInvariant();
                if (maybeExpression.StartsWith(ExpressionPrefix))
                {
                    expression = text.Substring(ExpressionPrefix.Length);
                    ret = true;
                }
                else if (maybeExpression.StartsWith("<expression>"))
                {
                    expression = text.Substring("<expression>".Length);
                    ret = true;
                }
            }
            
            return ret;
        }

        public static readonly Color DefaultBackgroundColor = Color.Blue;
        public static readonly Color DefaultForegroundColor = Color.White;

        private static class ColorHexExt
        {
            public static bool GetHexFormat(string input, out ColorHexFormatSpecification spec)
            {
                spec = ColorHexFormatSpecification.ShortNoAlpha;
                // The enum values equal total string lengths including '#', so the length both
                // validates and selects the form: "#RGB" is 4, "#RRGGBBAA" is 9. When false is
                // returned, the out value is meaningless.
                if (!string.IsNullOrWhiteSpace(input) && input.StartsWith("#") && Enum.IsDefined(typeof(ColorHexFormatSpecification), input.Length))
                {
                    spec = (ColorHexFormatSpecification) input.Length;
                    return true;
                }

                return false;
            }
        }

        private enum ColorHexFormatSpecification
        {
            FullHexWithAlpha = 9,
            FullHexNoAlpha = 7,
            ShortWithAlpha = 5,
            ShortNoAlpha = 4
        }

        public const string Base64Prefix = "base64:";
        public const string ExpressionPrefix = "expression:";
        public const string ImagePrefix = "image:";
        public const string ShapePrefix = "shape:";

        /// <summary>
        /// ExtendedInfoCache may be null here. An override that does not call this base method
        /// leaves the cache undisposed.
        /// </summary>
        public virtual void Dispose()
        {
            ExtendedInfoCache?.Dispose();
        }
    }
}
