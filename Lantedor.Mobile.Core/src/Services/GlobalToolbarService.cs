using System.Windows.Input;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IGlobalToolbarService"/> over the pages' own toolbars: each global icon is a
    /// toolbar item added to the page shown when the icon is added and to every page that appears
    /// while it is kept.
    /// </summary>
    public sealed class GlobalToolbarService : IGlobalToolbarService
    {
        /// <summary>
        /// Font the application registers its icon glyphs under.
        /// </summary>
        public const string IconFontFamily = "GenFont";

        private readonly IThreadService _threadService;
        private readonly Dictionary<string, ToolbarItem> _items = new();
        private readonly HashSet<Page> _pagesShowingItems = new();
        private readonly HashSet<ToolbarItem> _removedItems = new();
        private readonly HashSet<Page> _watchedPages = new();
        private Application _observedApplication;

        public GlobalToolbarService(IThreadService threadService)
        {
            _threadService = threadService;
        }

        /// <inheritdoc />
        public void AddFontIcon(string icon, ICommand command, Color color)
        {
            if (string.IsNullOrEmpty(icon))
            {
                return;
            }

            _threadService.InvokeOnMainThread(() =>
            {
                RemoveItem(icon);

                var item = new ToolbarItem
                {
                    Text = icon,
                    Command = command,
                    Order = ToolbarItemOrder.Primary,
                    IconImageSource = new FontImageSource { Glyph = icon, Color = color, FontFamily = IconFontFamily },
                };
                _items[icon] = item;

                ObserveApplication();
                AddTo(CurrentPage, item);
            });
        }

        /// <inheritdoc />
        public void RemoveIcon(string icon)
        {
            if (string.IsNullOrEmpty(icon))
            {
                return;
            }

            _threadService.InvokeOnMainThread(() => RemoveItem(icon));
        }

        private void RemoveItem(string icon)
        {
            if (!_items.Remove(icon, out var item))
            {
                return;
            }

            _removedItems.Add(item);

            foreach (var page in _pagesShowingItems.ToList())
            {
                page.ToolbarItems.Remove(item);
                if (!_items.Values.Any(page.ToolbarItems.Contains))
                {
                    _pagesShowingItems.Remove(page);
                }
            }
        }

        private void ObserveApplication()
        {
            var application = Application.Current;
            if (application == null || ReferenceEquals(application, _observedApplication))
            {
                return;
            }

            if (_observedApplication != null)
            {
                _observedApplication.PageAppearing -= OnPageAppearing;
            }

            _observedApplication = application;
            _observedApplication.PageAppearing += OnPageAppearing;
        }

        /// <summary>
        /// A page may get back toolbar items it showed before (pages keep their items across
        /// navigation), so removed global icons are taken off it again.
        /// </summary>
        private void OnPageAppearing(object sender, Page page)
        {
            TakeOffRemovedItems(page);

            foreach (var item in _items.Values)
            {
                AddTo(page, item);
            }
        }

        private void AddTo(Page page, ToolbarItem item)
        {
            if (page == null || page.ToolbarItems.Contains(item))
            {
                return;
            }

            page.ToolbarItems.Add(item);
            _pagesShowingItems.Add(page);
            if (_watchedPages.Add(page) && page.ToolbarItems is System.Collections.Specialized.INotifyCollectionChanged items)
            {
                // Pages get back the toolbar items they showed when shown again, after they
                // appeared: a global icon removed meanwhile is taken off again, once the page's
                // items are settled.
                items.CollectionChanged += (_, e) =>
                {
                    if (e.NewItems?.OfType<ToolbarItem>().Any(_removedItems.Contains) == true)
                    {
                        _threadService.QueueOnMainThread(() => TakeOffRemovedItems(page));
                    }
                };
            }
        }

        private void TakeOffRemovedItems(Page page)
        {
            foreach (var staleItem in page.ToolbarItems.Where(_removedItems.Contains).ToList())
            {
                page.ToolbarItems.Remove(staleItem);
            }
        }

        /// <summary>
        /// The page on top of the first window: its last modal page, or the page it shows, through
        /// flyout, navigation and tabbed pages.
        /// </summary>
        private static Page CurrentPage
        {
            get
            {
                var page = Application.Current?.Windows.FirstOrDefault()?.Page;
                page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
                while (true)
                {
                    var shown = page switch
                    {
                        FlyoutPage flyoutPage => flyoutPage.Detail,
                        NavigationPage navigationPage => navigationPage.CurrentPage,
                        TabbedPage tabbedPage => tabbedPage.CurrentPage,
                        _ => null,
                    };

                    if (shown == null)
                    {
                        return page;
                    }

                    page = shown;
                }
            }
        }
    }
}
