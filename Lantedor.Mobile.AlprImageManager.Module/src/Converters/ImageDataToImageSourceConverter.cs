using System.Diagnostics.CodeAnalysis;
using System.IO;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Value converter that gets a <see cref="ImageData" /> value and returns a valid <see cref="IImageSource" />.
    /// </summary>
    public sealed class ImageDataToImageSourceConverter : ValueConverter<ImageData?, ImageSource?>
    {
        private readonly IImageProcessingService _imageProcessingService;

        /// <summary>
        /// Initializes an instance of the <see cref="ImageDataToImageSourceConverter" /> class.
        /// </summary>
        public ImageDataToImageSourceConverter()
        {
            // The service is resolved once at construction because XAML creates converters through
            // the parameterless constructor.
            _imageProcessingService = this.GetService<IImageProcessingService>();
        }

        /// <inheritdoc />
        [SuppressMessage("Major Bug", "S4158:Empty collections should not be accessed or iterated", Justification = "Method is checking value nullability")]
        public override ImageSource? Convert(ImageData? value)
        {
            if (value != null)
            {
                // The rotation is applied once here, and the rotated bytes are reused for every
                // stream request.
                var imageContent = _imageProcessingService.RotateImage(value.Content, value.Rotation);
                // A new stream is created for each call of the factory, because the image loader
                // may read the source more than once and disposes each stream.
                return ImageSource.FromStream(() => new MemoryStream(imageContent));
            }
            return null;
        }
    }
}
