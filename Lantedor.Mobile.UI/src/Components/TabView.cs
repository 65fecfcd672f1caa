/*
 * Lays out a tabbed page as a grid of three rows: selected content on top, a one-unit divider, and
 * an 80-unit tab bar. Setting either the items source or the template rebuilds the bar, creating
 * one templated view per source item bound to a new TabItem. A tap maps its item back to an index
 * and sets SelectedIndex, whose change handler marks the selected TabItem, swaps the content view
 * to the item's GetView result and then runs OnTabItemSelectedCommand. _tabItemsSource and
 * _tabItems are kept index-aligned, so one index addresses both.
 */
using System.Collections;
using System.Collections.Specialized;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.UI.Behaviors;
using Microsoft.Maui.Layouts;

namespace Lantedor.Mobile.UI.Components
{
    public sealed class TabView : Grid
    {
        public static readonly BindableProperty TabItemsSourceProperty =
            BindableProperty.Create(nameof(TabItemsSource), typeof(IList), typeof(TabView), null, BindingMode.OneWay, propertyChanged: OnTabItemsSourceChanged);

        /// <summary>
        /// Defaults to -1; out-of-range values show the first tab but are not written back.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), -1, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        /// <summary>
        /// Shares the rebuild handler with the source, so source and template can be set in either
        /// order; nothing is built until both are non-null.
        /// </summary>
        public static readonly BindableProperty TabItemDataTemplateProperty =
            BindableProperty.Create(nameof(TabItemDataTemplate), typeof(DataTemplate), typeof(TabView), propertyChanged: OnTabItemsSourceChanged);

        /// <summary>
        /// Runs with the selected source item only when the displayed content view actually
        /// changes.
        /// </summary>
        public static readonly BindableProperty OnTabItemSelectedCommandProperty =
            BindableProperty.Create(nameof(OnTabItemSelectedCommand), typeof(IActionCommand<ITabItemSource>), typeof(TabView));

        /// <summary>
        /// Last source that was built and subscribed to, kept so the subscription can be removed on
        /// the next rebuild.
        /// </summary>
        private IList<ITabItemSource> _tabItemsSource;

        public IList<ITabItemSource> TabItemsSource
        {
            get => (IList<ITabItemSource>)GetValue(TabItemsSourceProperty);
            set => SetValue(TabItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public DataTemplate TabItemDataTemplate
        {
            get => (DataTemplate)GetValue(TabItemDataTemplateProperty);
            set => SetValue(TabItemDataTemplateProperty, value);
        }

        public IActionCommand<ITabItemSource> OnTabItemSelectedCommand
        {
            get => (IActionCommand<ITabItemSource>)GetValue(OnTabItemSelectedCommandProperty);
            set => SetValue(OnTabItemSelectedCommandProperty, value);
        }

        private const int TabHeight = 80;

        private IView _contentView;
        private readonly FlexLayout _tabLayout;
        /// <summary>
        /// One TabItem per source item, in source order.
        /// </summary>
        private readonly IList<ITabItem> _tabItems;

        public TabView()
        {
            _tabItems = new List<ITabItem>();
            IgnoreSafeArea = true;

            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height  = GridLength.Star
                },
                new RowDefinition
                {
                    Height = 1
                },
                new RowDefinition
                {
                    Height = TabHeight
                }
            };

            var divider = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Colors.Black
            };

            Add(divider);
            SetRow((BindableObject)divider, 1);


            _tabLayout = new FlexLayout
            {
                IgnoreSafeArea = true,
                HeightRequest = TabHeight,
                HorizontalOptions = LayoutOptions.Fill
            };

            Add(_tabLayout);
            SetRow((BindableObject)_tabLayout, 2);
        }

        private void UpdateTabItemsSource()
        {
            // Unsubscribes before the null check, so clearing the source also stops its change
            // events; the existing tabs and content are left in place.
            if (_tabItemsSource is INotifyCollectionChanged oldTabItemsSource)
            {
                oldTabItemsSource.CollectionChanged -= OnTabItemsSourceCollectionChanged;
            }

            if (TabItemsSource == null || TabItemDataTemplate == null)
            {
                return;
            }

            _tabItemsSource = TabItemsSource;

            if (_tabItemsSource is INotifyCollectionChanged enumSource)
            {
                enumSource.CollectionChanged += OnTabItemsSourceCollectionChanged;
            }

            _tabLayout.Clear();
            _tabItems.Clear();

            // Equal share per tab as a relative basis, for example 4 items give 0.25 each. An
            // empty list gives infinity, but then no views are built.
            var basisValue = 1f / _tabItemsSource.Count;
            var flexBasis = new FlexBasis(basisValue, true);
            foreach (var item in TabItemsSource)
            {
                AddTabViewItemFromTemplate(item, flexBasis);
            }

            // The rebuild created fresh TabItems with nothing selected, so the current index is
            // applied again.
            UpdateSelectedTabContent(SelectedIndex);
        }

        private void OnSelectTabSource(ITabItemSource selectedTabSource)
        {
            if (selectedTabSource == null)
            {
                return;
            }

            // IndexOf returns the first equal item, so duplicate entries all select the first one.
            var index = _tabItemsSource?.IndexOf(selectedTabSource);
            if (index != null && index >= 0)
            {
                SelectedIndex = index.Value;
            }
        }

        private void AddTabViewItemFromTemplate(ITabItemSource item, FlexBasis flexBasis)
        {
            // A selector picks a template per item; otherwise the single template is used for
            // every item.
            var view = TabItemDataTemplate is DataTemplateSelector template
                            ? (View)template.SelectTemplate(item, this).CreateContent()
                            : (View)(TabItemDataTemplate?.CreateContent() ?? throw new NullReferenceException());

            var tabItem = new TabItem
            {
                Title = item.Title,
                IconXamlUnicode = item.IconXamlUnicode
            };

            _tabItems.Add(tabItem);

            // Templates bind to the TabItem (Title, IconXamlUnicode, IsSelected), not to the
            // source item.
            view.BindingContext = tabItem;
            FlexLayout.SetBasis(view, flexBasis);
            TapGesture.SetAnimated(view, false);
            TapGesture.SetCommand(view, new Command(() => OnSelectTabSource(item)));

            _tabLayout.Add(view);
        }

        private void OnTabItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset rebuilds every tab.
            UpdateTabItemsSource();
        }

        private void UpdateSelectedTabContent(int selectedTabItemIndex)
        {
            var tabCount = _tabItems.Count;
            if (tabCount == 0)
            {
                return;
            }

            // Example: with the default index -1 and 3 tabs, tab 0 is shown. A later tap on tab 0
            // still changes SelectedIndex from -1 to 0, but the view is unchanged, so the command
            // does not run.
            if (selectedTabItemIndex >= tabCount || selectedTabItemIndex < 0)
            {
                selectedTabItemIndex = 0;
            }

            var selectedTabItem = _tabItems[selectedTabItemIndex];
            foreach (var tabView in _tabItems)
            {
                // Reference comparison against the chosen TabItem; exactly one ends up selected.
                tabView.IsSelected = tabView == selectedTabItem;
            }

            var tabViewItemSource = _tabItemsSource?[selectedTabItemIndex];
            // GetView runs on every selection. If it returns the instance already shown, the
            // method stops here.
            var newView = tabViewItemSource?.GetView();

            if (_contentView == newView)
            {
                return;
            }

            // The old view is removed before the new one is added, so row 0 holds only one content
            // view.
            Remove(_contentView);
            _contentView = newView;
            Add(_contentView);
            SetRow(_contentView, 0);
            OnTabItemSelectedCommand?.Execute(tabViewItemSource);
        }

        static void OnTabItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as TabView)?.UpdateTabItemsSource();
        }

        static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is TabView tabView)
            {
                // The new value is the raw index; range is checked in UpdateSelectedTabContent.
                tabView.UpdateSelectedTabContent((int)newValue);
            }
        }
    }
}
