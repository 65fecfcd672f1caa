// Stands in for the phone and MAUI's Android platform: the screen, drawn as text.
using System.Collections;
using System.Text;

namespace Lantedor.Host;

/// <summary>
/// What a numbered thing on the screen is.
/// </summary>
public enum TargetKind
{
    Button,
    Toolbar,
    Tappable,
    Entry,
    Switch,
    CheckBox,
    Radio,
    Picker,
    DateTime,
    Item,
    Tab,
    Swipe,
    DialogButton,
}

/// <summary>
/// A numbered thing of the last drawn screen that commands act on.
/// </summary>
public sealed class Target
{
    public int Number { get; init; }

    public TargetKind Kind { get; init; }

    public string Text { get; set; }

    /// <summary>
    /// The control (button, entry, tappable view, toolbar item, swipe item, tab page).
    /// </summary>
    public object Element { get; set; }

    /// <summary>
    /// For list items: the list (CollectionView, CarouselView or ListView).
    /// </summary>
    public object Owner { get; set; }

    /// <summary>
    /// For list items: the item of the list's source.
    /// </summary>
    public object Item { get; set; }

    /// <summary>
    /// For list items: the view or cell made from the list's item template.
    /// </summary>
    public object ItemView { get; set; }

    public int GroupIndex { get; set; } = -1;

    public int Index { get; set; }
}

/// <summary>
/// Draws the page the window shows as text: title, toolbar, tabs, then its labels, buttons,
/// fields, switches and list items, numbered so commands can name them; an open dialog comes last.
/// </summary>
public sealed class PageRenderer
{
    private const int MaxItems = 40;
    private const string Rule = "--------------------------------------------------------------";

    private readonly Dictionary<object, Dictionary<object, object>> _itemViews = new(ReferenceEqualityComparer.Instance);
    private List<Target> _targets = new();
    private string _lastCaption;

    /// <summary>
    /// Gets the numbered things of the last drawn screen.
    /// </summary>
    public IReadOnlyList<Target> Targets => _targets;

    /// <summary>
    /// Gets the page the user sees: the top modal page, else the root page, followed down through
    /// flyout (its menu when open), navigation stacks and tabs.
    /// </summary>
    public static Page VisiblePage(Window window)
    {
        var root = window?.Page;
        if (root == null)
        {
            return null;
        }

        var page = root.Navigation.ModalStack.LastOrDefault() ?? root;
        return Descend(page);
    }

    /// <summary>
    /// Follows a container page down to the page it shows.
    /// </summary>
    public static Page Descend(Page page)
    {
        for (var guard = 0; page != null && guard < 32; guard++)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    // An open flyout replaces the detail page here and only the menu is drawn,
                    // whereas on the phone the menu slides over the detail page, which stays
                    // partly visible beside it.
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    break;
                case NavigationPage navigation:
                    page = navigation.CurrentPage;
                    break;
                case TabbedPage tabbed:
                    page = tabbed.CurrentPage;
                    break;
                case Shell shell:
                    page = shell.CurrentPage;
                    break;
                default:
                    return page;
            }
        }

        return page;
    }

    /// <summary>
    /// Draws the window's visible page and the open dialog, numbering what can be acted on.
    /// </summary>
    public string Render(Window window, ConsoleDialogs.Dialog dialog)
    {
        _targets = new List<Target>();
        _lastCaption = null;
        var lines = new List<string> { Rule };
        var root = window?.Page;
        var page = VisiblePage(window);
        if (page == null)
        {
            lines.Add(" (no page)");
        }
        else
        {
            RenderHeader(root, page, lines);
            lines.Add(Rule);
            var before = lines.Count;
            var titleView = NavigationPage.GetTitleView(page);
            if (titleView != null)
            {
                Walk(titleView, new Context(lines, null, 0));
            }

            Walk(page, new Context(lines, null, 0));
            if (lines.Count == before)
            {
                lines.Add(" (nothing to show)");
            }
        }

        if (dialog != null)
        {
            lines.Add(Rule);
            lines.Add($" [{dialog.Kind}] {dialog.Title}".TrimEnd());
            if (!string.IsNullOrWhiteSpace(dialog.Message))
            {
                lines.Add(" " + dialog.Message);
            }

            if (dialog.HasField)
            {
                lines.Add($" field: {(string.IsNullOrEmpty(dialog.Text) ? "___" + (dialog.Placeholder != null ? $" ({dialog.Placeholder})" : string.Empty) : dialog.Text)}");
            }

            lines.Add(" " + string.Join(" ", dialog.Buttons.Select(button => $"[{Add(TargetKind.DialogButton, button, button).Number} {button}]")));
        }

        lines.Add(Rule);
        return string.Join(Environment.NewLine, lines);
    }

    private void RenderHeader(Page root, Page page, List<string> lines)
    {
        var modalDepth = root.Navigation.ModalStack.Count;
        var navigation = FindParent<NavigationPage>(page);
        var flyout = FindParent<FlyoutPage>(page) ?? (root as FlyoutPage);
        var canGoBack = modalDepth > 0 || (navigation?.Navigation.NavigationStack.Count ?? 0) > 1;
        var title = string.IsNullOrWhiteSpace(page.Title) ? navigation?.Title : page.Title;
        var tags = new List<string> { page.GetType().Name };
        if (modalDepth > 0)
        {
            tags.Add("modal");
        }

        if (flyout is { IsPresented: true })
        {
            tags.Add("menu open");
        }

        if (canGoBack)
        {
            tags.Add("back possible");
        }

        lines.Add($" {Clean(title)}  ({string.Join(", ", tags)})".Replace("  (", string.IsNullOrWhiteSpace(title) ? "(" : "  ("));

        var toolbarItems = new List<ToolbarItem>();
        for (Element element = page; element != null; element = element.Parent)
        {
            if (element is Page holder)
            {
                toolbarItems.AddRange(holder.ToolbarItems.Where(item => !toolbarItems.Contains(item)));
            }
        }

        var shown = toolbarItems;
        if (shown.Count > 0)
        {
            lines.Add(" toolbar: " + string.Join(" ", shown.Select(item =>
            {
                var text = Describe(item.Text, item.AutomationId, item.IconImageSource);
                return $"[{Add(TargetKind.Toolbar, item, text).Number} {text}{(item.IsEnabled ? string.Empty : " (disabled)")}]";
            })));
        }

        var tabbed = FindParent<TabbedPage>(page);
        if (tabbed != null)
        {
            lines.Add(" tabs: " + string.Join(" ", tabbed.Children.Select(child =>
            {
                var text = Clean(child.Title) ?? child.GetType().Name;
                var mark = child == tabbed.CurrentPage ? "*" : string.Empty;
                return $"[{Add(TargetKind.Tab, child, text).Number} {mark}{text}{mark}]";
            })));
        }
    }

    private static T FindParent<T>(Element element) where T : Element
    {
        for (var parent = element?.Parent; parent != null; parent = parent.Parent)
        {
            if (parent is T match)
            {
                return match;
            }
        }

        return null;
    }

    private sealed record Context(List<string> Lines, List<string> Texts, int Depth)
    {
        public string Pad => new(' ', 1 + Depth * 4);
    }

    private void Walk(Element element, Context context)
    {
        if (element == null || element is VisualElement { IsVisible: false })
        {
            return;
        }

        if (element is View view and not Button and not ImageButton and not InputView && FindTap(view) != null)
        {
            var target = Add(TargetKind.Tappable, view, null);
            var texts = new List<string>();
            var inner = new List<string>();
            if (view is Label tappableLabel)
            {
                texts.Add(Clean(LabelText(tappableLabel)));
                texts.RemoveAll(text => text == null);
            }
            else
            {
                WalkChildren(view, new Context(inner, texts, context.Depth + 1));
            }

            target.Text = texts.Count > 0 ? string.Join(" ", texts) : Describe(null, view.AutomationId ?? SemanticProperties.GetDescription(view), (view as Image)?.Source);
            if (context.Texts != null && texts.Count > 0)
            {
                context.Texts.AddRange(texts);
            }

            context.Lines.Add($"{context.Pad}[{target.Number} {target.Text}]{Disabled(view)}");
            context.Lines.AddRange(inner);
            return;
        }

        switch (element)
        {
            case Label label:
                var text = Clean(LabelText(label));
                if (!string.IsNullOrWhiteSpace(text))
                {
                    _lastCaption = text;
                    if (context.Texts != null)
                    {
                        context.Texts.Add(text);
                    }
                    else
                    {
                        context.Lines.Add(context.Pad + text);
                    }
                }

                return;
            case Button button:
                var buttonText = Describe(button.Text, button.AutomationId, button.ImageSource);
                context.Lines.Add($"{context.Pad}[{Add(TargetKind.Button, button, buttonText).Number} {buttonText}]{Disabled(button)}");
                return;
            case ImageButton imageButton:
                var imageText = Describe(null, imageButton.AutomationId ?? SemanticProperties.GetDescription(imageButton), imageButton.Source);
                context.Lines.Add($"{context.Pad}[{Add(TargetKind.Button, imageButton, imageText).Number} {imageText}]{Disabled(imageButton)}");
                return;
            case InputView input when input is Entry or Editor or SearchBar:
                RenderInput(input, context);
                return;
            case Switch toggle:
                var switchText = Caption(toggle);
                context.Lines.Add($"{context.Pad}({Add(TargetKind.Switch, toggle, switchText).Number} {switchText}: {(toggle.IsToggled ? "on" : "off")}){Disabled(toggle)}");
                return;
            case CheckBox checkBox:
                var checkText = Caption(checkBox);
                context.Lines.Add($"{context.Pad}({Add(TargetKind.CheckBox, checkBox, checkText).Number} {checkText}: {(checkBox.IsChecked ? "[x]" : "[ ]")}){Disabled(checkBox)}");
                return;
            case RadioButton radio:
                var radioText = Clean(radio.Content as string) ?? radio.Value?.ToString() ?? Caption(radio);
                context.Lines.Add($"{context.Pad}({Add(TargetKind.Radio, radio, radioText).Number} {(radio.IsChecked ? "(o)" : "( )")} {radioText}){Disabled(radio)}");
                return;
            case Picker picker:
                var pickerText = Clean(picker.Title) ?? Caption(picker);
                // The picker's choices are written out inline, up to twelve, with only a count
                // beyond that, whereas the platform shows them only in a popup after the picker is
                // tapped.
                var choices = picker.Items.Count <= 12 ? " (" + string.Join(" / ", picker.Items) + ")" : $" ({picker.Items.Count} choices)";
                context.Lines.Add($"{context.Pad}{{{Add(TargetKind.Picker, picker, pickerText).Number} {pickerText}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "none")}{choices}}}{Disabled(picker)}");
                return;
            case DatePicker datePicker:
                var dateText = Caption(datePicker);
                // The date is always written as yyyy-MM-dd and the picker's Format property is
                // ignored, whereas the platform formats the shown date with that property.
                context.Lines.Add($"{context.Pad}{{{Add(TargetKind.DateTime, datePicker, dateText).Number} {dateText}: {datePicker.Date:yyyy-MM-dd}}}{Disabled(datePicker)}");
                return;
            case TimePicker timePicker:
                var timeText = Caption(timePicker);
                // The time is always written as hours and minutes of the TimeSpan, so 14:05 stays
                // 14:05, and the picker's Format property is ignored, whereas the platform formats
                // the shown time with it.
                context.Lines.Add($"{context.Pad}{{{Add(TargetKind.DateTime, timePicker, timeText).Number} {timeText}: {timePicker.Time:hh\\:mm}}}{Disabled(timePicker)}");
                return;
            case ActivityIndicator indicator:
                if (indicator.IsRunning)
                {
                    context.Lines.Add(context.Pad + "(working...)");
                }

                return;
            case ProgressBar progress:
                context.Lines.Add($"{context.Pad}(progress {progress.Progress:P0})");
                return;
            case WebView webView:
                // The web view's page is neither loaded nor drawn; only its address is shown, or
                // the word content for a source that is not a URL, whereas the platform loads and
                // displays the page.
                context.Lines.Add($"{context.Pad}(web page: {(webView.Source as UrlWebViewSource)?.Url ?? "content"})");
                return;
            case ItemsView itemsView:
                RenderItemsView(itemsView, context);
                return;
            case ListView listView:
                RenderListView(listView, context);
                return;
            case TableView tableView:
                RenderTableView(tableView, context);
                return;
        }

        if (element is SwipeView swipeView)
        {
            WalkChildren(swipeView, context);
            var swipeItems = new[] { swipeView.LeftItems, swipeView.RightItems, swipeView.TopItems, swipeView.BottomItems }
                .Where(items => items != null)
                .SelectMany(items => items)
                .ToList();
            foreach (var swipeItem in swipeItems)
            {
                var swipeText = swipeItem is SwipeItem menuItem ? Describe(menuItem.Text, menuItem.AutomationId, menuItem.IconImageSource) : "swipe action";
                if (swipeItem is VisualElement { IsVisible: false } || swipeItem is SwipeItem { IsVisible: false })
                {
                    continue;
                }

                context.Lines.Add($"{context.Pad}  <swipe> [{Add(TargetKind.Swipe, swipeItem, swipeText).Number} {swipeText}]");
            }

            return;
        }

        WalkChildren(element, context);
    }

    private void WalkChildren(Element element, Context context)
    {
        if (element is IVisualTreeElement tree)
        {
            foreach (var child in tree.GetVisualChildren().OfType<Element>().ToList())
            {
                Walk(child, context);
            }
        }
    }

    private void RenderInput(InputView input, Context context)
    {
        var caption = input switch
        {
            Entry entry => Clean(entry.Placeholder),
            Editor editor => Clean(editor.Placeholder),
            SearchBar searchBar => Clean(searchBar.Placeholder),
            _ => null,
        } ?? Clean(input.AutomationId) ?? _lastCaption ?? input.GetType().Name;
        var value = input.Text;
        if (input is Entry { IsPassword: true } && !string.IsNullOrEmpty(value))
        {
            // A password is masked with one asterisk per character, whereas Android's password
            // field masks each character with a dot.
            value = new string('*', value.Length);
        }

        var target = Add(TargetKind.Entry, input, caption);
        context.Lines.Add($"{context.Pad}<{target.Number} {caption}: {(string.IsNullOrEmpty(value) ? "___" : value)}>{(input.IsReadOnly ? " (read-only)" : string.Empty)}{Disabled(input)}");
    }

    private void RenderItemsView(ItemsView itemsView, Context context)
    {
        if (itemsView is StructuredItemsView structured)
        {
            RenderHeaderOrFooter(structured.Header, structured.HeaderTemplate, itemsView, context);
        }

        var items = (itemsView.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        var used = new HashSet<object>();
        if (items.Count == 0)
        {
            switch (itemsView.EmptyView)
            {
                case View emptyView:
                    // As the platform's list does, the empty view joins the list and takes its binding context.
                    if (emptyView.Parent == null)
                    {
                        itemsView.AddLogicalChild(emptyView);
                    }

                    Walk(emptyView, context);
                    break;
                case string emptyText:
                    context.Lines.Add($"{context.Pad}(empty: {emptyText})");
                    break;
                case null when itemsView.EmptyViewTemplate != null:
                    if (CreateItemView(itemsView, "empty", itemsView.EmptyViewTemplate, null, used) is View templated)
                    {
                        Walk(templated, context);
                    }

                    break;
                default:
                    context.Lines.Add(context.Pad + "(no items)");
                    break;
            }
        }
        else
        {
            var grouped = itemsView is GroupableItemsView { IsGrouped: true };
            var shown = 0;
            var total = 0;
            // Only the first MaxItems rows are drawn and the rest are counted in a trailing "more"
            // line, whereas the platform's list draws the rows that fit on screen and brings in
            // others as the user scrolls.
            for (var groupIndex = 0; groupIndex < items.Count; groupIndex++)
            {
                var entry = items[groupIndex];
                if (grouped && entry is IEnumerable group and not string)
                {
                    var groupable = (GroupableItemsView)itemsView;
                    context.Lines.Add($"{context.Pad}# {ItemSummary(itemsView, ("header", entry), groupable.GroupHeaderTemplate, entry, used) ?? Clean(entry.ToString())}");
                    var index = 0;
                    foreach (var item in group)
                    {
                        total++;
                        if (shown < MaxItems)
                        {
                            RenderItem(itemsView, item, itemsView.ItemTemplate, groupIndex, index, used, context with { Depth = context.Depth + 1 });
                            shown++;
                        }

                        index++;
                    }
                }
                else
                {
                    total++;
                    if (shown < MaxItems)
                    {
                        RenderItem(itemsView, entry, itemsView.ItemTemplate, -1, groupIndex, used, context);
                        shown++;
                    }
                }
            }

            if (total > shown)
            {
                context.Lines.Add($"{context.Pad}... {total - shown} more");
            }
        }

        Forget(itemsView, used);

        if (itemsView is StructuredItemsView footered)
        {
            RenderHeaderOrFooter(footered.Footer, footered.FooterTemplate, itemsView, context);
        }
    }

    private void RenderHeaderOrFooter(object content, DataTemplate template, Element owner, Context context)
    {
        switch (content)
        {
            case View view:
                if (view.Parent == null)
                {
                    view.Parent = owner;
                }

                Walk(view, context);
                break;
            case string text when !string.IsNullOrWhiteSpace(text):
                context.Lines.Add(context.Pad + Clean(text));
                break;
            case null:
                break;
            default:
                if (template != null && template.CreateContent() is View made)
                {
                    made.BindingContext = content;
                    made.Parent = owner;
                    Walk(made, context);
                }

                break;
        }
    }

    private void RenderItem(Element owner, object item, DataTemplate template, int groupIndex, int index, HashSet<object> used, Context context)
    {
        var target = Add(TargetKind.Item, null, null);
        target.Owner = owner;
        target.Item = item;
        target.GroupIndex = groupIndex;
        target.Index = index;
        var texts = new List<string>();
        var inner = new List<string>();
        var made = CreateItemView(owner, item, template, item, used);
        target.ItemView = made;
        var itemContext = new Context(inner, texts, context.Depth + 1);
        switch (made)
        {
            case ViewCell viewCell:
                WalkItemRoot(viewCell.View, itemContext);
                break;
            case TextCell textCell:
                texts.Add(Clean(textCell.Text));
                texts.Add(Clean(textCell.Detail));
                break;
            case SwitchCell switchCell:
                texts.Add($"{Clean(switchCell.Text)}: {(switchCell.On ? "on" : "off")}");
                break;
            case EntryCell entryCell:
                texts.Add($"{Clean(entryCell.Label)}: {entryCell.Text}");
                break;
            case View view:
                WalkItemRoot(view, itemContext);
                break;
            default:
                texts.Add(Clean(item?.ToString()));
                break;
        }

        var selected = owner is SelectableItemsView selectable &&
                       (Equals(selectable.SelectedItem, item) || (selectable.SelectedItems?.Contains(item) ?? false)) ||
                       owner is ListView listView && Equals(listView.SelectedItem, item);
        var summary = string.Join(" | ", texts.Where(text => !string.IsNullOrWhiteSpace(text)));
        target.Text = string.IsNullOrEmpty(summary) ? Clean(item?.ToString()) : summary;
        context.Lines.Add($"{context.Pad}{target.Number}) {target.Text}{(selected ? "  <selected>" : string.Empty)}");
        context.Lines.AddRange(inner);
    }

    /// <summary>
    /// Walks an item's root view; a tap on the root is the item's own action, so it is not listed
    /// again as a separate tappable.
    /// </summary>
    private void WalkItemRoot(View view, Context context)
    {
        if (view == null || !view.IsVisible)
        {
            return;
        }

        if (FindTap(view) != null)
        {
            WalkChildren(view, context);
        }
        else
        {
            Walk(view, context);
        }
    }

    private string ItemSummary(Element owner, object key, DataTemplate template, object bindingContext, HashSet<object> used)
    {
        if (template == null)
        {
            return null;
        }

        var texts = new List<string>();
        var inner = new List<string>();
        switch (CreateItemView(owner, key, template, bindingContext, used))
        {
            case ViewCell viewCell:
                Walk(viewCell.View, new Context(inner, texts, 0));
                break;
            case TextCell textCell:
                texts.Add(Clean(textCell.Text));
                break;
            case View view:
                Walk(view, new Context(inner, texts, 0));
                break;
        }

        return texts.Count > 0 ? string.Join(" | ", texts.Where(text => !string.IsNullOrWhiteSpace(text))) : null;
    }

    /// <summary>
    /// Makes (once per item) the view of an item from its template, bound to the item and parented
    /// to the list, as the platform's list does for a row it shows.
    /// </summary>
    private object CreateItemView(Element owner, object key, DataTemplate template, object bindingContext, HashSet<object> used)
    {
        if (key == null)
        {
            return null;
        }

        used.Add(key);
        if (!_itemViews.TryGetValue(owner, out var views))
        {
            _itemViews[owner] = views = new Dictionary<object, object>();
        }

        if (views.TryGetValue(key, out var existing))
        {
            return existing;
        }

        if (template is DataTemplateSelector selector)
        {
            template = selector.SelectTemplate(bindingContext, owner);
        }

        object made = null;
        try
        {
            made = template?.CreateContent();
        }
        catch (Exception ex)
        {
            made = new Label { Text = $"(template failed: {ex.GetType().Name}: {ex.Message})" };
        }

        if (made is BindableObject bindable)
        {
            if (made is Element element)
            {
                element.Parent = owner;
            }

            bindable.BindingContext = bindingContext;
        }

        views[key] = made;
        return made;
    }

    private void Forget(Element owner, HashSet<object> used)
    {
        if (_itemViews.TryGetValue(owner, out var views))
        {
            foreach (var key in views.Keys.Where(key => !used.Contains(key)).ToList())
            {
                views.Remove(key);
            }
        }
    }

    private void RenderListView(ListView listView, Context context)
    {
        RenderHeaderOrFooter(listView.Header, listView.HeaderTemplate, listView, context);
        var items = (listView.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        var used = new HashSet<object>();
        var shown = 0;
        var total = 0;
        if (items.Count == 0)
        {
            context.Lines.Add(context.Pad + "(no items)");
        }

        for (var groupIndex = 0; groupIndex < items.Count; groupIndex++)
        {
            var entry = items[groupIndex];
            if (listView.IsGroupingEnabled && entry is IEnumerable group and not string)
            {
                context.Lines.Add($"{context.Pad}# {ItemSummary(listView, ("header", entry), listView.GroupHeaderTemplate, entry, used) ?? Clean(entry.ToString())}");
                var index = 0;
                foreach (var item in group)
                {
                    total++;
                    if (shown < MaxItems)
                    {
                        RenderItem(listView, item, listView.ItemTemplate ?? TextTemplate, groupIndex, index, used, context with { Depth = context.Depth + 1 });
                        shown++;
                    }

                    index++;
                }
            }
            else
            {
                total++;
                if (shown < MaxItems)
                {
                    RenderItem(listView, entry, listView.ItemTemplate ?? TextTemplate, -1, groupIndex, used, context);
                    shown++;
                }
            }
        }

        if (total > shown)
        {
            context.Lines.Add($"{context.Pad}... {total - shown} more");
        }

        Forget(listView, used);
        RenderHeaderOrFooter(listView.Footer, listView.FooterTemplate, listView, context);
    }

    private static readonly DataTemplate TextTemplate = new(() =>
    {
        var cell = new TextCell();
        cell.SetBinding(TextCell.TextProperty, new Binding("."));
        return cell;
    });

    private void RenderTableView(TableView tableView, Context context)
    {
        if (tableView.Root == null)
        {
            return;
        }

        foreach (var section in tableView.Root)
        {
            if (!string.IsNullOrWhiteSpace(section.Title))
            {
                context.Lines.Add($"{context.Pad}# {Clean(section.Title)}");
            }

            foreach (var cell in section)
            {
                switch (cell)
                {
                    case ViewCell viewCell when viewCell.GetType().GetProperty("Command")?.GetValue(viewCell) != null:
                        // A row with a command (e.g. a navigation row) is tapped as a whole, as the table does.
                        var row = Add(TargetKind.Item, null, null);
                        row.Owner = tableView;
                        row.ItemView = viewCell;
                        var rowTexts = new List<string>();
                        var rowInner = new List<string>();
                        Walk(viewCell.View, new Context(rowInner, rowTexts, context.Depth + 1));
                        row.Text = string.Join(" | ", rowTexts.Where(text => !string.IsNullOrWhiteSpace(text)));
                        context.Lines.Add($"{context.Pad}{row.Number}) {row.Text}");
                        context.Lines.AddRange(rowInner);
                        break;
                    case ViewCell viewCell:
                        Walk(viewCell.View, context);
                        break;
                    case SwitchCell switchCell:
                        context.Lines.Add($"{context.Pad}({Add(TargetKind.Switch, switchCell, Clean(switchCell.Text)).Number} {Clean(switchCell.Text)}: {(switchCell.On ? "on" : "off")})");
                        break;
                    case TextCell textCell:
                        var item = Add(TargetKind.Item, null, Clean(textCell.Text));
                        item.Owner = tableView;
                        item.ItemView = textCell;
                        context.Lines.Add($"{context.Pad}{item.Number}) {Clean(textCell.Text)}{(string.IsNullOrWhiteSpace(textCell.Detail) ? string.Empty : " | " + Clean(textCell.Detail))}");
                        break;
                    default:
                        // An EntryCell, or any other cell not matched above, shows only its type
                        // name and gets no number, whereas the platform draws an editable field
                        // for an EntryCell.
                        context.Lines.Add($"{context.Pad}({cell.GetType().Name})");
                        break;
                }
            }
        }
    }

    private Target Add(TargetKind kind, object element, string text)
    {
        var target = new Target { Number = _targets.Count + 1, Kind = kind, Element = element, Text = text };
        _targets.Add(target);
        return target;
    }

    private string Caption(View view) =>
        Clean(view.AutomationId) ?? Clean(SemanticProperties.GetDescription(view)) ?? _lastCaption ?? view.GetType().Name;

    private static string Disabled(VisualElement element) => element.IsEnabled ? string.Empty : " (disabled)";

    /// <summary>
    /// The text of a label, its spans joined when it has formatted text.
    /// </summary>
    public static string LabelText(Label label)
    {
        if (label.FormattedText is { Spans.Count: > 0 } formatted)
        {
            return string.Concat(formatted.Spans.Select(span => span.Text));
        }

        return label.Text;
    }

    /// <summary>
    /// Text as shown: icon-font glyphs (private use characters) dropped, white space folded; null
    /// when nothing is left.
    /// </summary>
    public static string Clean(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        var builder = new StringBuilder(text.Length);
        var space = false;
        foreach (var c in text)
        {
            if (c is >= '\uE000' and <= '\uF8FF' || char.IsSurrogate(c))
            {
                continue;
            }

            if (char.IsWhiteSpace(c))
            {
                space = builder.Length > 0;
                continue;
            }

            if (space)
            {
                builder.Append(' ');
                space = false;
            }

            builder.Append(c);
        }

        return builder.Length == 0 ? null : builder.ToString();
    }

    private static string Describe(string text, string name, ImageSource image)
    {
        var clean = Clean(text);
        if (clean != null)
        {
            return clean;
        }

        if (Clean(name) is { } cleanName)
        {
            return cleanName;
        }

        return image switch
        {
            FileImageSource file when !string.IsNullOrEmpty(file.File) => "icon " + Path.GetFileNameWithoutExtension(file.File),
            FontImageSource font when Clean(font.Glyph) is { } glyph => glyph,
            _ => "icon",
        };
    }

    /// <summary>
    /// The first tap gesture of a view, or null.
    /// </summary>
    public static TapGestureRecognizer FindTap(View view) =>
        view?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

    /// <summary>
    /// The first view with a tap gesture in a view's tree, the view itself first.
    /// </summary>
    public static View FindTappable(Element root)
    {
        var queue = new Queue<Element>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var element = queue.Dequeue();
            if (element is View view && view.IsVisible && FindTap(view) != null)
            {
                return view;
            }

            if (element is IVisualTreeElement tree)
            {
                foreach (var child in tree.GetVisualChildren().OfType<Element>())
                {
                    queue.Enqueue(child);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A dump of the element tree under the visible page, with types, for finding out why
    /// something shows or not.
    /// </summary>
    public static string Tree(Window window)
    {
        var builder = new StringBuilder();
        void Dump(Element element, int depth)
        {
            if (element == null || depth > 60)
            {
                return;
            }

            var visual = element as VisualElement;
            var detail = element switch
            {
                Label label => $" \"{LabelText(label)}\"",
                Button button => $" \"{button.Text}\"",
                Page page => $" \"{page.Title}\"",
                InputView input => $" text=\"{input.Text}\"",
                ItemsView itemsView => $" items={(itemsView.ItemsSource as IEnumerable)?.Cast<object>().Count()}",
                ListView listView => $" items={(listView.ItemsSource as IEnumerable)?.Cast<object>().Count()}",
                _ => string.Empty,
            };
            builder.Append(new string(' ', depth * 2)).Append(element.GetType().Name).Append(detail);
            if (visual is { IsVisible: false })
            {
                builder.Append(" (hidden)");
            }

            if (element.BindingContext != null && (element.Parent == null || !ReferenceEquals(element.BindingContext, element.Parent.BindingContext)))
            {
                builder.Append(" ctx=").Append(element.BindingContext.GetType().Name);
            }

            builder.AppendLine();
            if (element is IVisualTreeElement tree)
            {
                foreach (var child in tree.GetVisualChildren().OfType<Element>())
                {
                    Dump(child, depth + 1);
                }
            }
        }

        var root = window?.Page;
        Dump(root, 0);
        foreach (var modal in root?.Navigation.ModalStack ?? (IReadOnlyList<Page>)Array.Empty<Page>())
        {
            builder.AppendLine("modal:");
            Dump(modal, 1);
        }

        return builder.ToString();
    }
}
