/*
 * Wraps raw image bytes and converts them to a MAUI ImageSource through a byte-array extension on
 * every call.
 */
using Lantedor.Mobile.Core.Extensions;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Models
{    public class Icon
    {
        public byte[] Content { get; }

        public Icon(byte[] content) => Content = content;

        public ImageSource ToImageSource() => Content.ToImageSource();
    }
}
