/*
 * A disposable holder for an FFImageLoading image service that uses self-disposing bitmap
 * drawables.
 */
using FFImageLoading;
using FFImageLoading.Drawables;

namespace Lantedor.Mobile.UI.Services;

public interface IImageService : IDisposable
{
    IImageService<SelfDisposingBitmapDrawable> Instance { get; }
}
