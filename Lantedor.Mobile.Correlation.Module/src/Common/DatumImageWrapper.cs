/*
 * Holds an image source and a buffered image together, both set at construction and never changed
 * afterwards.
 */
using Lantedor.Mobile.Core.Data;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Correlation.Common
{
    public sealed class DatumImageWrapper
    {
        public ImageSource ImageSource { get; }
        public BufferedImage BufferedImage { get; }

        public DatumImageWrapper(ImageSource imageSource, BufferedImage bufferedImage)
        {
            ImageSource = imageSource;
            BufferedImage = bufferedImage;
        }
    }
}
