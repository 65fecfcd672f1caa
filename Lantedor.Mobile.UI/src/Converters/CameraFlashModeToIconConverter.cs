/*
 * Maps a camera flash mode to the matching icon image, loaded through ResourcesProvider.GetImage.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;
using Lantedor.Mobile.UI.Components.Camera;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class CameraFlashModeToIconConverter : ValueConverter<CameraFlashMode, ImageSource>
    {
        /// <summary>
        /// Any mode outside Off, On and Auto gets the off icon, so an unexpected value still shows
        /// an image.
        /// </summary>
        public override ImageSource Convert(CameraFlashMode value) => value switch
        {
            CameraFlashMode.Off => GetImageSource("flash_off.png"),
            CameraFlashMode.On => GetImageSource("flash_on.png"),
            CameraFlashMode.Auto => GetImageSource("flash_auto.png"),
            _ => GetImageSource("flash_off.png")
        };

        private ImageSource GetImageSource(string key)
        {
            return ResourcesProvider.GetImage(key, false);
        }
    }
}
