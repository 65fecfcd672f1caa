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
    }
}
