/*
 * Exposes a byte array and an offset into it; both setters are internal.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Video.H264;

internal interface IBuffer
{
    byte[] Data { get; internal set; }

    int DataOffset { get; internal set; }
}
