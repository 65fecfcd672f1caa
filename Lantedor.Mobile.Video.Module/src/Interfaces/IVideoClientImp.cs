/*
 * Internal contract for disposable video client implementations that carry a settable video feed
 * context id.
 */
namespace Lantedor.Mobile.Video.Interfaces;
internal interface IVideoClientImp : IDisposable
{
    Guid VideoFeedContextId { get; set; }
}
