namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Images held as bytes, shown by the views.
    /// </summary>
    public static class ImageSourceExtensions
    {
        /// <summary>
        /// An image source reading <paramref name="data"/> (an encoded image: JPEG, PNG...); null
        /// when there is no data.
        /// </summary>
        public static ImageSource ToImageSource(this byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            return ImageSource.FromStream(() => new MemoryStream(data));
        }

        /// <summary>
        /// An image source reading the image that <paramref name="base64"/> encodes, as report
        /// results carry them; null when there is no text.
        /// </summary>
        public static ImageSource ToImageSource(this string base64)
        {
            return string.IsNullOrEmpty(base64) ? null : Convert.FromBase64String(base64).ToImageSource();
        }
    }
}
