// Stands in for the phone and MAUI's Android platform: the user's fingers and the back button, as typed commands.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Host;

/// <summary>
/// Reads commands (from a terminal or piped lines), runs each on the UI thread, lets the app
/// settle, then draws the screen again. Between commands the UI thread keeps running, and the
/// screen is drawn again by itself when the page or the dialog changes.
/// </summary>
public sealed class InputLoop
{
    public const string Help =
        "commands:\n" +
        "  tap <n|text>            tap a button, toolbar item, tappable view, tab, switch, list item or dialog button\n" +
        "  type <n|field> <text>   set the text of a field (by number, placeholder, name or caption); a picker's choice; a prompt's text\n" +
        "  enter <n|field>         press the keyboard's enter key in a field\n" +
        "  pick <n|text>           select a list item (or tap it)\n" +
        "  back                    the back button (closes a dialog or the menu, pops a page)\n" +
        "  menu                    open the side menu (flyout)\n" +
        "  tab <n|text>            switch to a tab\n" +
        "  refresh                 pull to refresh the page's list\n" +
        "  browse <url|values>     the page's web view follows a link to the address (values: name=value&... fill in its page's form)\n" +
        "  link <url>              the phone opens the app from a link (com.lantedor.platformmobile://...)\n" +
        "  wait [seconds] [text]   let the app run (default 1 s); with text, until the screen shows it (at most the seconds, else 10 s)\n" +
        "  show | tree | help      draw the screen again | dump its element tree | this help\n" +
        "  quit                    leave the app";

    private static readonly MethodInfo CellTapped =
        typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic);

    private static readonly MethodInfo SendTapped =
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    private readonly ConsoleDispatcher _dispatcher;
    private readonly Func<Window> _window;
    private readonly ConsoleDialogs _dialogs;
    private readonly TextWriter _out;
    private readonly PageRenderer _renderer = new();
    private readonly BlockingCollection<string> _commands = new();
    private bool _echo;
    private object _shownSignature;

    public InputLoop(ConsoleDispatcher dispatcher, Func<Window> window, ConsoleDialogs dialogs, TextWriter output)
    {
        _dispatcher = dispatcher;
        _window = window;
        _dialogs = dialogs;
        _out = output;
    }

    /// <summary>
    /// The app's own handling of the hardware back button, as the platform's activity calls it:
    /// true when the app consumed the press.
    /// </summary>
    public Func<Window, bool> BackButtonHandler { get; set; }

    /// <summary>
    /// Ends the session after the current command, as when the app closes itself; any thread.
    /// </summary>
    public void RequestQuit(string reason) => _commands.Add(QuitMarker + reason);

    private const char QuitMarker = '\u0000';

    /// <summary>
    /// Runs until <c>quit</c> or the end of the input. Must be called on the UI thread.
    /// </summary>
    public int Run(TextReader input, bool echo)
    {
        _echo = echo;
        var reader = new Thread(() =>
        {
            try
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    _commands.Add(line);
                }
            }
            catch (Exception)
            {
                // A closed input ends the session like its end does.
            }

            _commands.Add(null);
        }) { IsBackground = true, Name = "input" };

        _dispatcher.RunUntilQuiet(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(15));
        Show();
        reader.Start();

        while (true)
        {
            if (_commands.TryTake(out var line))
            {
                if (line == null)
                {
                    return 0;
                }

                if (line.Length > 0 && line[0] == QuitMarker)
                {
                    _out.WriteLine(line[1..]);
                    return 0;
                }

                if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith('#'))
                {
                    continue;
                }

                if (_echo)
                {
                    _out.WriteLine("> " + line.Trim());
                }

                bool goOn;
                try
                {
                    goOn = Execute(line.Trim());
                }
                catch (Exception ex)
                {
                    var cause = ex is TargetInvocationException { InnerException: { } inner } ? inner : ex;
                    _out.WriteLine($"! {cause.GetType().Name}: {cause.Message}");
                    goOn = true;
                }

                if (!goOn)
                {
                    return 0;
                }

                continue;
            }

            _dispatcher.RunOne(TimeSpan.FromMilliseconds(50));
            if (_dispatcher.Pending == 0 && !Equals(Signature(), _shownSignature))
            {
                // Let the new page finish appearing before drawing it.
                _dispatcher.RunUntilQuiet(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(3));
                _out.WriteLine("(screen changed)");
                Show();
            }
        }
    }

    private bool Execute(string line)
    {
        var space = line.IndexOf(' ');
        var verb = (space < 0 ? line : line[..space]).ToLowerInvariant();
        var rest = space < 0 ? string.Empty : line[(space + 1)..].Trim();
        switch (verb)
        {
            case "quit":
            case "exit":
                return false;
            case "help":
            case "?":
                _out.WriteLine(Help);
                return true;
            case "show":
                Show();
                return true;
            case "tree":
                _out.WriteLine(PageRenderer.Tree(_window()));
                return true;
            case "wait":
                Wait(rest);
                return true;
            case "tap":
                Report(Tap(rest));
                break;
            case "pick":
                Report(Pick(rest));
                break;
            case "type":
                Report(Type(rest));
                break;
            case "enter":
                Report(Enter(rest));
                break;
            case "back":
                Report(Back());
                break;
            case "menu":
                Report(Menu());
                break;
            case "tab":
                Report(Tab(rest));
                break;
            case "refresh":
                Report(Refresh());
                break;
            case "browse":
                Report(Browse(Unquote(rest)));
                break;
            case "link":
                Report(Link(Unquote(rest)));
                break;
            default:
                _out.WriteLine($"! unknown command '{verb}' (help lists them)");
                return true;
        }

        Settle();
        Show();
        return true;
    }

    private void Report(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            _out.WriteLine(message);
        }
    }

    private void Settle()
    {
        _dispatcher.RunUntilQuiet(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(5));
    }

    private void Show()
    {
        var window = _window();
        HostPlatform.EnablePages(window);
        _dispatcher.DrainReady();
        _out.WriteLine(_renderer.Render(window, _dialogs.Current));
        _shownSignature = Signature();
        if (!_echo)
        {
            _out.Write("> ");
        }
    }

    private object Signature()
    {
        var window = _window();
        HostPlatform.EnablePages(window);
        var page = PageRenderer.VisiblePage(window);
        return (page, window?.Page?.Navigation.ModalStack.Count, page?.Navigation.NavigationStack.Count, _dialogs.Current);
    }

    private void Wait(string rest)
    {
        var parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var seconds = 1.0;
        var text = rest;
        if (parts.Length > 0 && double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var parsed))
        {
            seconds = parsed;
            text = parts.Length > 1 ? parts[1] : string.Empty;
        }

        if (string.IsNullOrWhiteSpace(text))
        {
            _dispatcher.RunFor(TimeSpan.FromSeconds(seconds));
        }
        else
        {
            var end = DateTime.UtcNow + TimeSpan.FromSeconds(parts.Length > 1 || text != rest ? seconds : 10);
            var probe = new PageRenderer();
            while (true)
            {
                _dispatcher.RunFor(TimeSpan.FromMilliseconds(200));
                if (probe.Render(_window(), _dialogs.Current).Contains(text, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }

                if (DateTime.UtcNow >= end)
                {
                    _out.WriteLine($"! '{text}' not shown after waiting");
                    break;
                }
            }

            Settle();
        }

        Show();
    }

    private Target Find(string spec, Func<Target, bool> filter)
    {
        spec = Unquote(spec);
        var targets = _renderer.Targets.Where(filter).ToList();
        if (int.TryParse(spec, out var number))
        {
            return _renderer.Targets.FirstOrDefault(target => target.Number == number && filter(target));
        }

        return targets.FirstOrDefault(target => string.Equals(target.Text, spec, StringComparison.OrdinalIgnoreCase))
               ?? targets.FirstOrDefault(target => target.Text?.StartsWith(spec, StringComparison.OrdinalIgnoreCase) == true)
               ?? targets.FirstOrDefault(target => target.Text?.Contains(spec, StringComparison.OrdinalIgnoreCase) == true);
    }

    private string Tap(string spec)
    {
        if (string.IsNullOrEmpty(spec))
        {
            return "! tap what? (a number or a text of the screen)";
        }

        var dialog = _dialogs.Current;
        if (dialog != null)
        {
            var button = Find(spec, target => target.Kind == TargetKind.DialogButton);
            if (button == null)
            {
                return $"! the dialog has no button '{spec}'";
            }

            dialog.Answer(button.Text);
            return null;
        }

        var found = Find(spec, target => target.Kind != TargetKind.DialogButton);
        return found == null ? $"! nothing to tap matches '{spec}'" : Activate(found);
    }

    private string Activate(Target target)
    {
        switch (target.Kind)
        {
            case TargetKind.Button:
                var view = (VisualElement)target.Element;
                // A button disabled while the page is working (a server check) is waited for, as a user would.
                for (var i = 0; i < 25 && !view.IsEnabled; i++)
                {
                    // A tap on a disabled button does nothing on the device. This command instead
                    // keeps the UI thread running for up to 25 rounds of 200 ms, 5 s in all, and
                    // reports the button as disabled only if it is still disabled after that.
                    _dispatcher.RunFor(TimeSpan.FromMilliseconds(200));
                }

                if (!view.IsEnabled)
                {
                    return $"! '{target.Text}' is disabled";
                }

                var button = (IButton)target.Element;
                // One command raises Pressed, Released and Clicked back to back, with no time
                // between them. With a finger, time passes between press and release, and a press
                // released off the button raises no Clicked; neither of these can happen here.
                button.Pressed();
                button.Released();
                button.Clicked();
                return null;
            case TargetKind.Toolbar:
                var toolbarItem = (ToolbarItem)target.Element;
                if (!toolbarItem.IsEnabled)
                {
                    return $"! '{target.Text}' is disabled";
                }

                ((IMenuItemController)toolbarItem).Activate();
                return null;
            case TargetKind.Tappable:
                return TapView((View)target.Element);
            case TargetKind.Switch:
                switch (target.Element)
                {
                    case Switch toggle:
                        if (!toggle.IsEnabled)
                        {
                            return $"! '{target.Text}' is disabled";
                        }

                        toggle.IsToggled = !toggle.IsToggled;
                        break;
                    // A SwitchCell is flipped here without any IsEnabled check, whereas on the
                    // device a disabled cell ignores the tap.
                    case SwitchCell cell:
                        cell.On = !cell.On;
                        break;
                }

                return null;
            // Unlike the button, switch and toolbar cases, a CheckBox is toggled here, and a
            // RadioButton below is checked, without an IsEnabled check. On the device a disabled
            // control ignores the tap.
            case TargetKind.CheckBox:
                var checkBox = (CheckBox)target.Element;
                checkBox.IsChecked = !checkBox.IsChecked;
                return null;
            case TargetKind.Radio:
                ((RadioButton)target.Element).IsChecked = true;
                return null;
            case TargetKind.Picker:
                var picker = (Picker)target.Element;
                return $"choices of '{target.Text}': {string.Join(" / ", picker.Items)}  (type {target.Number} <choice>)";
            case TargetKind.Entry when PageRenderer.FindTap((View)target.Element) != null:
                return TapView((View)target.Element);
            case TargetKind.Entry:
            case TargetKind.DateTime:
                return $"(a field: type {target.Number} <text>)";
            case TargetKind.Item:
                return PickItem(target);
            case TargetKind.Tab:
                var page = (Page)target.Element;
                if (page.Parent is TabbedPage tabbed)
                {
                    tabbed.CurrentPage = page;
                }

                return null;
            case TargetKind.Swipe:
                ((Microsoft.Maui.ISwipeItem)target.Element).OnInvoked();
                return null;
        }

        return $"! can't tap '{target.Text}'";
    }

    private static string TapView(View view)
    {
        if (!view.IsEnabled)
        {
            return "! that is disabled";
        }

        var tap = PageRenderer.FindTap(view);
        if (tap == null)
        {
            return "! that can't be tapped";
        }

        if (SendTapped != null)
        {
            var parameters = SendTapped.GetParameters();
            SendTapped.Invoke(tap, parameters.Length == 2 ? new object[] { view, null } : new object[] { view });
        }
        else if (tap.Command?.CanExecute(tap.CommandParameter) == true)
        {
            tap.Command.Execute(tap.CommandParameter);
        }

        return null;
    }

    private string Pick(string spec)
    {
        if (string.IsNullOrEmpty(spec))
        {
            return "! pick what? (an item number or text)";
        }

        var dialog = _dialogs.Current;
        if (dialog != null)
        {
            return Tap(spec);
        }

        var target = Find(spec, candidate => candidate.Kind == TargetKind.Item);
        return target == null ? $"! no list item matches '{spec}'" : PickItem(target);
    }

    private static string PickItem(Target target)
    {
        switch (target.Owner)
        {
            case ListView listView:
                var cell = target.ItemView as Cell;
                if (target.GroupIndex >= 0)
                {
                    listView.NotifyRowTapped(target.GroupIndex, target.Index, cell);
                }
                else
                {
                    listView.NotifyRowTapped(target.Index, cell);
                }

                return null;
            case TableView:
                if (target.ItemView is TextCell { Command: { } command } textCell && command.CanExecute(textCell.CommandParameter))
                {
                    command.Execute(textCell.CommandParameter);
                }
                else if (target.ItemView is ViewCell viewCell)
                {
                    CellTapped.Invoke(viewCell, null);
                }

                return null;
        }

        var root = target.ItemView as View;
        if (root != null && PageRenderer.FindTap(root) != null)
        {
            return TapView(root);
        }

        if (target.Owner is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
        {
            if (selectable.SelectionMode == SelectionMode.Multiple)
            {
                if (selectable.SelectedItems.Contains(target.Item))
                {
                    selectable.SelectedItems.Remove(target.Item);
                }
                else
                {
                    selectable.SelectedItems.Add(target.Item);
                }
            }
            else
            {
                selectable.SelectedItem = target.Item;
            }

            return null;
        }

        var inner = root == null ? null : PageRenderer.FindTappable(root);
        if (inner != null)
        {
            return TapView(inner);
        }

        if (target.Owner is CarouselView carousel)
        {
            carousel.CurrentItem = target.Item;
            return null;
        }

        return $"! item '{target.Text}' can't be selected or tapped";
    }

    private string Type(string rest)
    {
        var dialog = _dialogs.Current;
        if (dialog is { HasField: true })
        {
            var typed = Unquote(rest);
            dialog.Text = dialog.MaxLength >= 0 && typed.Length > dialog.MaxLength ? typed[..dialog.MaxLength] : typed;
            return null;
        }

        var (field, text) = SplitFirst(rest);
        if (string.IsNullOrEmpty(field))
        {
            return "! type into what? (type <n|field> <text>)";
        }

        var target = FindField(field);
        if (target == null)
        {
            return $"! no field matches '{field}'";
        }

        text = Unquote(text);
        switch (target.Element)
        {
            case InputView input:
                if (!input.IsEnabled || input.IsReadOnly)
                {
                    return $"! '{target.Text}' can't be edited";
                }

                // The whole text is set in one assignment, so the field raises a single
                // TextChanged. Typing on the device raises one per key, and it also focuses the
                // field and opens the keyboard, none of which happens here.
                input.Text = text;
                return null;
            case Picker picker:
                var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(item => string.Equals(item, text, StringComparison.OrdinalIgnoreCase))
                                                 ?? picker.Items.FirstOrDefault(item => item.Contains(text, StringComparison.OrdinalIgnoreCase)));
                if (index < 0)
                {
                    return $"! '{target.Text}' has no choice '{text}': {string.Join(" / ", picker.Items)}";
                }

                picker.SelectedIndex = index;
                return null;
            case DatePicker datePicker:
                if (!DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date))
                {
                    return "! a date reads like 2024-05-31";
                }

                datePicker.Date = date.Date;
                return null;
            case TimePicker timePicker:
                if (!TimeSpan.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, out var time))
                {
                    return "! a time reads like 14:30";
                }

                timePicker.Time = time;
                return null;
        }

        return $"! '{target.Text}' is not a field";
    }

    private Target FindField(string field)
    {
        static bool IsField(Target target) => target.Kind is TargetKind.Entry or TargetKind.Picker or TargetKind.DateTime;
        var target = Find(field, IsField);
        if (target != null)
        {
            return target;
        }

        field = Unquote(field);
        return _renderer.Targets.Where(IsField).FirstOrDefault(candidate =>
            candidate.Element is Element element &&
            (string.Equals(element.AutomationId, field, StringComparison.OrdinalIgnoreCase) ||
             element.AutomationId?.Contains(field, StringComparison.OrdinalIgnoreCase) == true));
    }

    private string Enter(string rest)
    {
        var dialog = _dialogs.Current;
        if (dialog is { HasField: true })
        {
            dialog.Answer(dialog.Buttons[0]);
            return null;
        }

        var target = FindField(rest);
        if (target?.Element is Entry entry)
        {
            entry.SendCompleted();
            return null;
        }

        if (target?.Element is SearchBar searchBar)
        {
            searchBar.OnSearchButtonPressed();
            return null;
        }

        return $"! no entry matches '{rest}'";
    }

    private string Back()
    {
        var dialog = _dialogs.Current;
        if (dialog != null)
        {
            dialog.Answer(dialog.Cancel);
            return null;
        }

        var window = _window();
        var root = window?.Page;
        if (root == null)
        {
            return "! no page";
        }

        if (BackButtonHandler?.Invoke(window) == true)
        {
            return null;
        }

        var flyout = FindFlyout(root);
        if (flyout is { IsPresented: true })
        {
            flyout.IsPresented = false;
            return null;
        }

        var modal = root.Navigation.ModalStack.LastOrDefault();
        if (modal != null)
        {
            if (!modal.SendBackButtonPressed())
            {
                _ = root.Navigation.PopModalAsync();
            }

            return null;
        }

        // As Android does: the window's page gets the back button; a navigation page pops its
        // stack, and when nothing handles it the app would go to the background.
        if (!root.SendBackButtonPressed())
        {
            return "(back at the first page: the phone would leave the app)";
        }

        return null;
    }

    private static FlyoutPage FindFlyout(Page page)
    {
        for (var guard = 0; page != null && guard < 32; guard++)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    return flyout;
                case NavigationPage navigation:
                    page = navigation.CurrentPage;
                    break;
                case TabbedPage tabbed:
                    page = tabbed.CurrentPage;
                    break;
                default:
                    return null;
            }
        }

        return null;
    }

    private string Menu()
    {
        var window = _window();
        var root = window?.Page;
        var page = root?.Navigation.ModalStack.LastOrDefault() ?? root;
        if (page is Shell shell)
        {
            shell.FlyoutIsPresented = true;
            return null;
        }

        var flyout = FindFlyout(page);
        if (flyout == null)
        {
            return "! this screen has no side menu";
        }

        if (!flyout.IsGestureEnabled && !flyout.IsPresented)
        {
            _out.WriteLine("(the menu's swipe gesture is off on this screen; opening it anyway)");
        }

        // Setting IsPresented opens the flyout even when its swipe gesture is off. On the device,
        // with the gesture off, the user can't swipe the menu open.
        flyout.IsPresented = true;
        return null;
    }

    private string Tab(string spec)
    {
        var target = Find(spec, candidate => candidate.Kind == TargetKind.Tab);
        return target == null ? $"! no tab matches '{spec}'" : Activate(target);
    }

    private string Refresh()
    {
        var page = PageRenderer.VisiblePage(_window());
        var refreshView = page == null ? null : Descendants(page).OfType<RefreshView>().FirstOrDefault(view => view.IsVisible);
        if (refreshView == null)
        {
            return "! nothing to refresh on this screen";
        }

        if (!refreshView.IsEnabled)
        {
            return "! refreshing is off on this screen";
        }

        refreshView.IsRefreshing = true;
        return null;
    }

    /// <summary>
    /// As the Android head's web view handler: a link in the Horizon scheme goes to the app as a
    /// custom URL scheme callback and is not loaded; any other is loaded, and a web page's redirect
    /// into the Horizon scheme goes to the app the same way (a page it stays on is shown). Values
    /// ("username=...&password=...") instead of an address fill in the shown page's form.
    /// </summary>
    private string Browse(string url)
    {
        var page = PageRenderer.VisiblePage(_window());
        var webView = page == null ? null : Descendants(page).OfType<WebView>().FirstOrDefault(view => view.IsVisible);
        if (webView == null)
        {
            return "! no web page on this screen";
        }

        var form = Lantedor.Host.DeviceServices.HostWebPages.IsFormValues(url) ? (webView.Source as UrlWebViewSource)?.Url : null;
        if (form != null)
        {
            // The form is sent from the page shown, which stays the page its values fill in.
            url = Lantedor.Host.DeviceServices.HostWebPages.Fill(form, url);
        }

        if (url.StartsWith("com.lantedor.securitycenter.cloud:/", StringComparison.CurrentCultureIgnoreCase))
        {
            Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<Lantedor.Mobile.Core.Events.CustomUrlSchemeCallbackEvent>().Publish(url);
        }
        else
        {
            if (form == null)
            {
                webView.Source = url;
            }

            if (Lantedor.Host.DeviceServices.HostWebPages.IsWebAddress(url))
            {
                var (ended, loaded) = Task.Run(() => Lantedor.Host.DeviceServices.HostWebPages.OpenAsync(url, address => address.StartsWith("com.lantedor.securitycenter.cloud:/", StringComparison.CurrentCultureIgnoreCase))).GetAwaiter().GetResult();
                return ended == null ? $"[web page] {loaded}" : Browse(ended);
            }
        }

        return null;
    }

    /// <summary>
    /// As the Android head's activity given a link: the app hears of it when the flag for opening
    /// links is on.
    /// </summary>
    private static string Link(string url)
    {
        if (!Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<Lantedor.Mobile.Core.Services.FeatureFlags.IFeatureFlagService>()
                .IsFlagEnabled(Lantedor.Client.FeatureFlags.OpenCameraFromLink))
        {
            return "(the app doesn't take links: its OpenCameraFromLink flag is off)";
        }

        Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<Lantedor.SecurityCenterMobile.Common.Events.OpenedAppFromLinkEvent>().Publish(url, false);
        return null;
    }

    private static IEnumerable<Element> Descendants(Element root)
    {
        var queue = new Queue<Element>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            var element = queue.Dequeue();
            yield return element;
            if (element is IVisualTreeElement tree)
            {
                foreach (var child in tree.GetVisualChildren().OfType<Element>())
                {
                    queue.Enqueue(child);
                }
            }
        }
    }

    private static (string Head, string Tail) SplitFirst(string text)
    {
        text = text.Trim();
        if (text.StartsWith('"'))
        {
            var close = text.IndexOf('"', 1);
            if (close > 0)
            {
                return (text[1..close], text[(close + 1)..].TrimStart());
            }
        }

        var space = text.IndexOf(' ');
        return space < 0 ? (text, string.Empty) : (text[..space], text[(space + 1)..]);
    }

    private static string Unquote(string text)
    {
        text = text?.Trim() ?? string.Empty;
        return text.Length >= 2 && text[0] == '"' && text[^1] == '"' ? text[1..^1] : text;
    }
}
