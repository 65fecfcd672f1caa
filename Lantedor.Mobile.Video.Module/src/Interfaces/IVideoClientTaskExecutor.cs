/*
 * Internal contract for types that receive a video client task synchronizer through a settable
 * property.
 */
using Lantedor.Mobile.Video.VideoClientImplementations;

namespace Lantedor.Mobile.Video.Interfaces;

internal interface IVideoClientTaskExecutor
{
    IVideoClientTaskSynchronizer VideoClientTaskSynchronizer { get; set; }
}
