namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Transforms encoded images (JPEG, PNG...). Results are encoded as JPEG.
    /// </summary>
    public interface IImageProcessingService
    {
        /// <summary>
        /// Gets the width and height of the image.
        /// </summary>
        (int Width, int Height) GetSize(byte[] image);

        /// <summary>
        /// Scales the image to <paramref name="width"/>, keeping its proportions.
        /// </summary>
        byte[] ProportionalResize(byte[] image, int width);

        /// <summary>
        /// Rotates the image clockwise by <paramref name="degrees"/>.
        /// </summary>
        byte[] RotateImage(byte[] image, float degrees);

        /// <summary>
        /// Keeps the <paramref name="width"/> by <paramref name="height"/> part whose top-left
        /// corner is at <paramref name="x"/>, <paramref name="y"/>.
        /// </summary>
        byte[] CropImage(byte[] image, int x, int y, int width, int height);

        /// <summary>
        /// Scales the image down, keeping its proportions, until it fits in
        /// <paramref name="maxWidth"/> by <paramref name="maxHeight"/>. True when it had to be
        /// scaled; otherwise <paramref name="result"/> is the image itself.
        /// </summary>
        bool TryLimitImageSizeTo(byte[] image, int maxWidth, int maxHeight, out byte[] result);

        /// <summary>
        /// Re-encodes the image, lowering its quality then its size, until it takes at most
        /// <paramref name="maxBytes"/>. True when it had to be re-encoded; otherwise
        /// <paramref name="result"/> is the image itself.
        /// </summary>
        bool TryLimitImageWeightTo(byte[] image, int maxBytes, out byte[] result);
    }
}
