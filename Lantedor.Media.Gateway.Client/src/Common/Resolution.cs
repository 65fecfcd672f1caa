/*
 * Holds a non-negative width and height and fits one resolution inside another while keeping its
 * height-to-width ratio. The ordering operators compare both dimensions, so two resolutions can be
 * neither smaller nor larger than each other, e.g. 1920x1080 and 1280x1440.
 */
using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents a resolution in width/height.
    /// </summary>
    public struct Resolution : IEquatable<Resolution>
    {
        public int Width { get; private set; }
        public int Height { get; private set; }

        public double AspectRatio
        {
            // Height over width, not width over height; Zero (0x0) yields NaN and a zero width
            // with nonzero height yields infinity.
            get { return Height/(double) Width; }
        }

        public Resolution(int width, int height) : this()
        {
            if (width < 0)
                throw new ArgumentException("width value must not be negative");

            if (height < 0)
                throw new ArgumentException("height value must not be negative");

            Width = width;
            Height = height;
        }

        public Resolution Downscale(Resolution maximum)
        {
            return Downscale(maximum, false);
        }

        /// <summary>
        /// Downscales a resolution to fit within a maximum resolution.
        /// </summary>
        /// <param name="maximum">Maximum resolution.</param>
        /// <param name="evenNumberOnly">Will round result down to even numbers if <c>true</c>.</param>
        public Resolution Downscale(Resolution maximum, bool evenNumberOnly)
        {
            int newWidth = Width;
            int newHeight = Height;
            
            // A zero in either maximum dimension leaves the size unchanged, and so does a size
            // that already fits; the result is never larger than the source.
            if (maximum.Width != 0 && maximum.Height != 0 && (maximum.Height < Height || maximum.Width < Width))
            {
                // E.g. 1000x2000 (ratio 2.0) into 1280x720 (ratio 0.5625) takes height 720 and
                // width 720/2 = 360, while 1920x1080 (0.5625) into 1280x1024 (0.8) takes width
                // 1280 and height 1280*0.5625 = 720; casts truncate.
                if (AspectRatio >= maximum.AspectRatio)
                {
                    newHeight = maximum.Height;
                    newWidth = (int) (newHeight/AspectRatio);
                }
                else
                {
                    newWidth = maximum.Width;
                    newHeight = (int) (newWidth*AspectRatio);
                }
            }

            return evenNumberOnly ? new Resolution(ToEvenNumber(newWidth), ToEvenNumber(newHeight)) : new Resolution(newWidth, newHeight);
        }

        private static int ToEvenNumber(int number)
        {
            // E.g. 721 becomes 720; inputs at or above 2^28 also lose their high bits.
            return number & 0x0FFFFFFE; // Set the less significant bit (and the four upper bits) to zero.
        }

        /// <summary>
        /// The default struct value, 0x0.
        /// </summary>
        public static readonly Resolution Zero = new Resolution();

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{Width}x{Height}";
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is Resolution && Equals((Resolution) obj);
        }

        public static bool operator ==(Resolution a, Resolution b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Resolution a, Resolution b)
        {
            return !(a == b);
        }

        public static bool operator >(Resolution a, Resolution b)
        {
            // Larger means at least as large in both dimensions and strictly larger in one, e.g.
            // 1280x720 > 1280x480.
            return a.Height > b.Height && a.Width >= b.Width || a.Height >= b.Height && a.Width > b.Width;
        }

        public static bool operator <(Resolution a, Resolution b)
        {
            return a.Height < b.Height && a.Width <= b.Width || a.Height <= b.Height && a.Width < b.Width;
        }

        public static bool operator <=(Resolution a, Resolution b)
        {
            // Matches "< or ==", since both reduce to neither dimension exceeding the other's.
            return a.Height <= b.Height && a.Width <= b.Width;
        }

        public static bool operator >=(Resolution a, Resolution b)
        {
            return a.Height >= b.Height && a.Width >= b.Width;
        }

        #region IEquatable

        /// <inheritdoc />
        public bool Equals(Resolution other)
        {
            return Width == other.Width && Height == other.Height;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiply wrap instead of throwing; the 397 factor makes
                // swapped sizes such as 4x3 and 3x4 hash differently.
                return Width*397 ^ Height;
            }
        }

        #endregion
    }
}
