/*
 * Keeps pages of video feeds and a current page index, so that subclasses get subscribe and
 * unsubscribe calls only for the feeds on the current page. Replacing the pages unsubscribes the
 * current index in the old list, assigns the new list, then subscribes the same index in it.
 * Changing CurrentPage starts the will-change and changed hooks without awaiting them and logs
 * their exceptions. The base changed hook moves subscriptions from the previous page to the new
 * one.
 */
#region

using Microsoft.Extensions.Logging;

using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

#endregion

namespace Lantedor.Mobile.Video.MultiVideoFeedBehaviors;

public abstract class MultiVideoFeedBehaviorBase: IDisposable
{
    /// <summary>
    /// Page whose feeds stay subscribed until OnCurrentPageChanged moves them; afterwards it is
    /// reset to the current page.
    /// </summary>
    int _previousPage;

    int _currentPage;

    IList<IList<IVideoFeed>> _videoFeedPages;

    protected MultiVideoFeedBehaviorBase(ILogger logger)
    {
        Logger = logger;
        _videoFeedPages = new List<IList<IVideoFeed>>();
    }

    protected ILogger Logger { get; }

    public IList<IList<IVideoFeed>> VideoFeedPages
    {
        get => _videoFeedPages;
        protected set
        {
            OnWillSetVideoFeedPages();
            _videoFeedPages = value;
            OnSetVideoFeedPages();
        }
    }

    protected IList<IVideoFeed> CurrentVideoFeeds => VideoFeedPages?.Count > 0 ? VideoFeedPages?[CurrentPage] : new List<IVideoFeed>();

    /// <summary>
    /// Flattens every page except the current one, e.g. pages [[a,b],[c],[d]] with CurrentPage 1
    /// give [a,b,d].
    /// </summary>
    protected IList<IVideoFeed> IdleVideoFeeds => VideoFeedPages?.Count > 0
        ? VideoFeedPages
          .Where((_, i) => i != CurrentPage)
          .SelectMany(i => i).ToList()
        : new List<IVideoFeed>();

    public int CurrentPage
    {
        get => _currentPage;
        set
        {
            // Assigning the same page does nothing, so no hooks run and subscriptions stay as they
            // are.
            if (_currentPage == value)
            {
                return;
            }

            _previousPage = _currentPage;

            OnWillChangeCurrentPage(_previousPage).OnException(exc => Logger.LogWarning(exc, "Exception OnWillChange current page")).FireAndForget();

            _currentPage = value;

            OnCurrentPageChanged(_previousPage).OnException(exc => Logger.LogWarning(exc, "Exception while changing current page")).FireAndForget();
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
    }

    public virtual void SetVideoFeedPages(IList<IList<IVideoFeed>> videoFeedPages)
    {
        // A null list is ignored, leaving the existing pages and subscriptions unchanged.
        if (videoFeedPages == null)
        {
            return;
        }

        VideoFeedPages = videoFeedPages;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The lists given to SetVideoFeedPages are cleared in place, so the caller's lists end
            // up empty too.
            UnsubscribeFromPage(CurrentPage);
            foreach (var page in VideoFeedPages)
            {
                page.Clear();
            }
            VideoFeedPages.Clear();
        }
    }

    protected virtual void OnSetVideoFeedPages()
    {
        SubscribeToPage(CurrentPage);
    }

    protected virtual void OnWillSetVideoFeedPages()
    {
        UnsubscribeFromPage(CurrentPage);
    }

    protected virtual void UnsubscribeFromVideoFeed(IVideoFeed videoFeed)
    {
    }

    protected virtual void SubscribeToVideoFeed(IVideoFeed videoFeed)
    {
    }

    protected virtual Task OnCurrentPageChanged(int previousPage)
    {
        // Reads the field rather than the parameter; the setter gave both the page that was
        // current before the change.
        UnsubscribeFromPage(_previousPage);
        SubscribeToPage(CurrentPage);
        _previousPage = CurrentPage;

        return Task.FromResult(true);
    }

    protected virtual Task OnWillChangeCurrentPage(int previousPage)
    {
        return Task.FromResult(true);
    }

    void UnsubscribeFromPage(int page)
    {
        // Out-of-range indexes are skipped, e.g. CurrentPage 2 after a two-page list is set
        // subscribes nothing.
        if (page < 0 || page >= VideoFeedPages.Count)
        {
            return;
        }

        foreach (var videoFeed in VideoFeedPages[page])
        {
            UnsubscribeFromVideoFeed(videoFeed);
        }
    }

    void SubscribeToPage(int page)
    {
        if (page < 0 || page >= VideoFeedPages.Count)
        {
            return;
        }

        foreach (var videoFeed in VideoFeedPages[page])
        {
            SubscribeToVideoFeed(videoFeed);
        }
    }
}
