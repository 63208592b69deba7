// Stands in for the phone's screen and Xamarin.Forms' Android renderers: it shows the page on top as text
// (title, back arrow, toolbar, tabs, menu, the views of the page with their values, list rows with their
// bound text, the open dialog) and numbers what can be used, so that commands can tap, type, pick and toggle.
// Like the platform, it sends the pages it shows their Appearing and Disappearing, scrolls a list where the app
// asks, and reports a video's length (read from the media) and its time.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace AMSApp.Host
{
    /// <summary>A numbered thing on the screen, with what each command does to it (null: the command does not apply).</summary>
    public sealed class Target
    {
        public string Name;
        public Action Tap;
        public Action<string> Type;
        public Action Enter;
        public Action<string> Pick;
        public Action Toggle;
        public Action Scroll;
        public Action Hold;
        public Func<IList<string>> Choices;
    }

    public sealed class Screen
    {
        private static readonly MethodInfo CellOnTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        private readonly HostSettings _settings;
        private readonly Dialogs _dialogs;
        private readonly ConditionalWeakTable<Element, ListState> _lists = new ConditionalWeakTable<Element, ListState>();
        private List<Page> _shown = new List<Page>();
        private StringBuilder _text;
        private int _indent;
        private DateTime _fedAt;

        public Screen(HostSettings settings, Dialogs dialogs)
        {
            _settings = settings;
            _dialogs = dialogs;
        }

        public List<Target> Targets { get; private set; } = new List<Target>();

        /// <summary>What the last print showed: the pages and the dialog (a change shows the screen again).</summary>
        public string Signature(Application app)
        {
            var chain = Chain(app);
            return string.Join("/", chain.Select(p => RuntimeHelpers.GetHashCode(p))) + "|" + (_dialogs.Current == null ? 0 : RuntimeHelpers.GetHashCode(_dialogs.Current));
        }

        /// <summary>The page on top: the last modal page, else the application's main page.</summary>
        public static Page Root(Application app)
        {
            if (app?.MainPage == null)
                return null;
            IReadOnlyList<Page> modal = app.MainPage.Navigation.ModalStack;
            return modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage;
        }

        /// <summary>The pages shown, from the root to the page in front (with an open menu: menu page, then detail).</summary>
        public static List<Page> Chain(Application app)
        {
            var chain = new List<Page>();
            AddChain(Root(app), chain);
            return chain;
        }

        private static void AddChain(Page page, List<Page> chain)
        {
            if (page == null)
                return;
            chain.Add(page);
            switch (page)
            {
                case FlyoutPage flyout:
                    if (flyout.IsPresented)
                        AddChain(flyout.Flyout, chain);
                    AddChain(flyout.Detail, chain);
                    break;
                case Shell shell:
                    AddChain(shell.CurrentPage, chain);
                    break;
                case NavigationPage navigation:
                    AddChain(navigation.CurrentPage, chain);
                    break;
                case TabbedPage tabbed:
                    AddChain(tabbed.CurrentPage, chain);
                    break;
                case CarouselPage carousel:
                    AddChain(carousel.CurrentPage, chain);
                    break;
            }
        }

        /// <summary>
        /// Brings the pages' state in line with what is shown, as the platform does when it attaches and detaches
        /// their views: pages no longer shown disappear, newly shown pages are platform-enabled and appear.
        /// </summary>
        public void UpdateShownPages(Application app)
        {
            List<Page> now = Chain(app);
            foreach (Page gone in Enumerable.Reverse(_shown).Where(p => !now.Contains(p)).ToList())
                gone.SendDisappearing();
            foreach (Page page in now)
            {
                if (!page.IsPlatformEnabled)
                {
                    // As the platform's renderers do: each view gets a native side, and the page the screen's size, so
                    // views that arrange their items by size fill.
                    page.IsPlatformEnabled = true;
                    foreach (VisualElement view in page.Descendants().OfType<VisualElement>())
                        view.IsPlatformEnabled = true;
                    page.DescendantAdded += (s, e) => { if (e.Element is VisualElement view) view.IsPlatformEnabled = true; };
                }
                if (page.Width <= 0)
                    page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                if (!_shown.Contains(page))
                    page.SendAppearing();
            }
            _shown = now;
            FeedPlayers();
        }

        public string Render(Application app)
        {
            _text = new StringBuilder();
            Targets = new List<Target>();
            _indent = 0;
            List<Page> chain = Chain(app);
            if (chain.Count == 0)
            {
                Line("(no page)");
                return _text.ToString();
            }
            Page front = chain[chain.Count - 1];
            OpenDialog dialog = _dialogs.Current;
            Line("=== " + TitleOf(chain) + " ===" + (chain.Any(_dialogs.IsBusy) ? "  (busy)" : string.Empty));
            if (dialog != null)
            {
                RenderDialog(dialog);
                return _text.ToString();
            }
            RenderBars(app, chain);
            Page menu = OpenMenu(chain);
            if (menu != null)
            {
                Line("--- menu (back or 'menu' closes it) ---");
                RenderPage(menu);
            }
            else
            {
                RenderPage(front);
            }
            return _text.ToString();
        }

        private static string TitleOf(List<Page> chain)
        {
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(chain[i].Title) && !(chain[i] is FlyoutPage))
                    return chain[i].Title;
            }
            return chain[chain.Count - 1].GetType().Name;
        }

        private static Page OpenMenu(List<Page> chain)
        {
            foreach (Page page in chain)
            {
                if (page is FlyoutPage flyout && flyout.IsPresented)
                    return flyout.Flyout;
            }
            return null;
        }

        private void RenderDialog(OpenDialog dialog)
        {
            Line("+-- " + dialog.Kind + (string.IsNullOrEmpty(dialog.Title) ? string.Empty : ": " + dialog.Title));
            if (!string.IsNullOrEmpty(dialog.Message))
                Line("| " + dialog.Message.Replace("\n", "\n| "));
            if (dialog.Prompt != null)
                Line("| (answer with: type <text>)" + (string.IsNullOrEmpty(dialog.Prompt.Placeholder) ? string.Empty : "  placeholder: " + dialog.Prompt.Placeholder));
            var parts = new List<string>();
            for (int i = 0; i < dialog.Buttons.Count; i++)
            {
                int index = i;
                parts.Add(Number(new Target { Name = dialog.Buttons[i], Tap = () => { _dialogs.Close(dialog); dialog.Choose(index); } }) + " " + dialog.Buttons[i]);
            }
            Line("| " + string.Join("   ", parts));
            Line("+--");
        }

        private void RenderBars(Application app, List<Page> chain)
        {
            var left = new List<string>();
            bool modal = app.MainPage.Navigation.ModalStack.Count > 0;
            NavigationPage navigation = chain.OfType<NavigationPage>().LastOrDefault();
            if (modal || (navigation != null && navigation.Navigation.NavigationStack.Count > 1))
                left.Add("<- back");
            if (chain.Any(p => p is FlyoutPage || p is Shell))
                left.Add("= menu");
            if (left.Count > 0)
                Line("(" + string.Join(", ", left) + ")");

            var items = chain.SelectMany(p => p.ToolbarItems).Distinct().ToList();
            if (items.Count > 0)
            {
                var parts = new List<string>();
                foreach (ToolbarItem item in items.OrderBy(i => i.Order == ToolbarItemOrder.Secondary ? 1 : 0).ThenBy(i => i.Priority))
                {
                    ToolbarItem it = item;
                    string text = !string.IsNullOrEmpty(it.Text) ? it.Text : it.IconImageSource?.ToString() ?? "(icon)";
                    if (it.Order == ToolbarItemOrder.Secondary)
                        text = "... " + text;
                    parts.Add(Number(new Target { Name = text, Tap = () => ((IMenuItemController)it).Activate() }, () => it.IsEnabled) + " " + text + Off(it.IsEnabled));
                }
                Line("toolbar: " + string.Join("  ", parts));
            }

            foreach (Page page in chain)
            {
                if (page is TabbedPage tabbed)
                    RenderTabs(tabbed.Children, tabbed.CurrentPage, p => tabbed.CurrentPage = p);
                else if (page is CarouselPage carousel)
                    RenderTabs(carousel.Children.Cast<Page>().ToList(), carousel.CurrentPage, p => carousel.CurrentPage = (ContentPage)p);
            }
        }

        private void RenderTabs(IList<Page> tabs, Page current, Action<Page> select)
        {
            var parts = new List<string>();
            foreach (Page tab in tabs)
            {
                Page t = tab;
                string title = string.IsNullOrEmpty(t.Title) ? t.GetType().Name : t.Title;
                parts.Add(Number(new Target { Name = title, Tap = () => select(t) }) + " " + title + (t == current ? "*" : string.Empty));
            }
            Line("tabs: " + string.Join("  ", parts));
        }

        private void RenderPage(Page page)
        {
            if (page is Shell shell && shell.FlyoutIsPresented)
            {
                foreach (ShellItem item in shell.Items)
                {
                    ShellItem it = item;
                    Line(Number(new Target { Name = it.Title, Tap = () => { shell.CurrentItem = it; shell.FlyoutIsPresented = false; } }) + " " + it.Title);
                }
                return;
            }
            Walk(page, false);
        }

        // ---- views ----

        private void Walk(Element element, bool textShown)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    if (!textShown || Tappable(label))
                        Show(label, LabelText(label));
                    return;
                case Button button:
                    Line(Number(new Target { Name = button.Text, Tap = () => button.SendClicked() }, () => Enabled(button)) + " (" + button.Text + ")" + Off(Enabled(button)));
                    return;
                case ImageButton imageButton:
                    Line(Number(new Target { Name = "image button", Tap = () => imageButton.SendClicked() }, () => Enabled(imageButton)) + " (image button: " + imageButton.Source + ")" + Off(Enabled(imageButton)));
                    return;
                case SearchBar search:
                    Line(Number(new Target
                    {
                        Name = "search",
                        Type = text => TypeInto(search, () => search.Text = text),
                        Enter = () => search.OnSearchButtonPressed()
                    }, () => Enabled(search)) + " search " + search.Placeholder + " = \"" + search.Text + "\"" + Off(Enabled(search)));
                    return;
                case Entry entry:
                    Line(Number(new Target
                    {
                        Name = entry.Placeholder,
                        Type = text => TypeInto(entry, () => entry.Text = text),
                        Enter = () => entry.SendCompleted()
                    }, () => Enabled(entry) && !entry.IsReadOnly) + " entry " + entry.Placeholder + " = \"" + (entry.IsPassword ? new string('*', (entry.Text ?? string.Empty).Length) : entry.Text) + "\"" + Off(Enabled(entry) && !entry.IsReadOnly));
                    return;
                case Editor editor:
                    Line(Number(new Target
                    {
                        Name = editor.Placeholder,
                        Type = text => TypeInto(editor, () => editor.Text = text),
                        Enter = () => editor.SendCompleted()
                    }, () => Enabled(editor) && !editor.IsReadOnly) + " editor " + editor.Placeholder + " = \"" + editor.Text + "\"" + Off(Enabled(editor) && !editor.IsReadOnly));
                    return;
                case Switch toggle:
                    Line(Number(new Target { Name = "switch", Toggle = () => toggle.IsToggled = !toggle.IsToggled, Tap = () => toggle.IsToggled = !toggle.IsToggled }, () => Enabled(toggle)) + " switch " + (toggle.IsToggled ? "on" : "off") + Off(Enabled(toggle)));
                    return;
                case CheckBox check:
                    Line(Number(new Target { Name = "check box", Toggle = () => check.IsChecked = !check.IsChecked, Tap = () => check.IsChecked = !check.IsChecked }, () => Enabled(check)) + " check box [" + (check.IsChecked ? "x" : " ") + "]" + Off(Enabled(check)));
                    return;
                case Picker picker:
                    RenderPicker(picker);
                    return;
                case DatePicker date:
                    // The date comes from typed text read in the current culture, and text that
                    // does not parse throws FormatException. A phone picks the date from a
                    // calendar dialog instead.
                    Line(Number(new Target { Name = "date", Pick = text => date.Date = DateTime.Parse(text, CultureInfo.CurrentCulture).Date }, () => Enabled(date)) + " date " + date.Date.ToString(string.IsNullOrEmpty(date.Format) ? "d" : date.Format) + Off(Enabled(date)));
                    return;
                case TimePicker time:
                    Line(Number(new Target { Name = "time", Pick = text => time.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture) }, () => Enabled(time)) + " time " + DateTime.Today.Add(time.Time).ToString(string.IsNullOrEmpty(time.Format) ? "t" : time.Format) + Off(Enabled(time)));
                    return;
                case Slider slider:
                    Line(Number(new Target
                    {
                        Name = "slider",
                        // As a finger's drag does: drag start, the thumb at the new value, drag end.
                        Pick = text =>
                        {
                            double value = double.Parse(text, CultureInfo.InvariantCulture);
                            ((ISliderController)slider).SendDragStarted();
                            slider.Value = value;
                            ((ISliderController)slider).SendDragCompleted();
                        }
                    }) + " slider " + slider.Value + " (" + slider.Minimum + " to " + slider.Maximum + ")");
                    return;
                case Stepper stepper:
                    // The typed number becomes the Value directly, held to the stepper's Minimum
                    // and Maximum. On a phone the stepper moves only by Increment from its
                    // buttons, so values between steps can reach the page here but not there.
                    Line(Number(new Target { Name = "stepper", Pick = text => stepper.Value = double.Parse(text, CultureInfo.InvariantCulture) }) + " stepper " + stepper.Value + " (" + stepper.Minimum + " to " + stepper.Maximum + ")");
                    return;
                case ActivityIndicator activity:
                    if (activity.IsRunning)
                        Line("(working...)");
                    return;
                case ProgressBar progress:
                    Line("progress " + Math.Round(progress.Progress * 100) + "%");
                    return;
                case Image image:
                    // A picture read from a file's bytes (a stored file) shows; an icon only where it takes a tap.
                    if (Tappable(image) || image.Source is StreamImageSource)
                        Show(image, "(image: " + image.Source + ")");
                    return;
                case WebView web:
                    // The web view's page is never loaded or drawn. A URL source shows as its
                    // address and an HTML source as its markup cut to 160 characters, where a
                    // phone shows the page itself.
                    string page = "web page: " + (web.Source is UrlWebViewSource url ? url.Url : web.Source is HtmlWebViewSource html ? Shorten(html.Html) : string.Empty);
                    // An ExtendedWebView's page hands what is typed into it back to its Html, where it is editable (the Android renderer's CSharp.UpdateHtml).
                    Line(!(web is AMSApp.Renderers.ExtendedWebView edited) ? page : Number(new Target { Name = "web page", Type = text => TypeInto(edited, () => edited.Html = text) },
                        () => Enabled(edited) && edited.EnableEditing) + " " + page + Off(Enabled(edited) && edited.EnableEditing));
                    return;
                case ListView list:
                    RenderListView(list);
                    return;
                case TableView table:
                    RenderTable(table);
                    return;
                case ItemsView items:
                    RenderItemsView(items);
                    return;
                case SwipeView swipe:
                    Walk(swipe.Content, textShown);
                    foreach (ISwipeItem swipeItem in swipe.LeftItems.Concat(swipe.RightItems).Concat(swipe.TopItems).Concat(swipe.BottomItems))
                    {
                        if (swipeItem is SwipeItem item && item.IsVisible)
                            Line(Number(new Target { Name = item.Text, Tap = () => item.OnInvoked() }) + " swipe: " + item.Text);
                    }
                    return;
                case RefreshView refresh:
                    if (refresh.Command != null)
                        // As the platform does: set from the renderer, so the page's one-way binding of IsRefreshing stays.
                        Line(Number(new Target { Name = "refresh", Tap = () => refresh.SetValueFromRenderer(RefreshView.IsRefreshingProperty, true) }) + " (pull to refresh)" + (refresh.IsRefreshing ? " refreshing..." : string.Empty));
                    Walk(refresh.Content, textShown);
                    return;
            }
            if (element is View view && IsGrid(view))
            {
                RenderGrid(view);
                return;
            }
            if (element is View drawing && IsDrawing(drawing))
            {
                RenderDrawing(drawing);
                return;
            }
            if (element is View player && IsPlayer(player))
            {
                var time = (TimeSpan)Member(player, "Position");
                string video = "video: " + (Member(player, "Source")?.ToString() ?? "(none)") + " (" + Member(player, "CurrentState") + ") at " + (int)time.TotalMinutes + time.ToString(@"\:ss");
                // Its own playback controls, where it shows them: play/pause (its Play and Pause) and a seek bar (its Position, in seconds).
                if ((bool)Member(player, "ShowsPlaybackControls"))
                    Line(Number(new Target
                    {
                        Name = "video",
                        Tap = () => player.GetType().GetMethod(Member(player, "CurrentState").ToString() == "Playing" ? "Pause" : "Play").Invoke(player, null),
                        Pick = text =>
                        {
                            // As a seek bar's, the value stays within 0 and the media's length (where it is known).
                            double seconds = Math.Max(0, double.Parse(text, CultureInfo.InvariantCulture));
                            if (Member(player, "Duration") is TimeSpan length && length > TimeSpan.Zero)
                                seconds = Math.Min(seconds, length.TotalSeconds);
                            player.GetType().GetProperty("Position").SetValue(player, TimeSpan.FromSeconds(seconds));
                        }
                    }) + " " + video);
                else
                    Line(video);
                return;
            }
            if (element is View tappable && Tappable(tappable))
            {
                Show(tappable, Summary(tappable));
                _indent++;
                WalkChildren(element, true);
                _indent--;
                return;
            }
            WalkChildren(element, textShown);
        }

        private void WalkChildren(Element element, bool textShown)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, textShown);
        }

        private void Show(View view, string text)
        {
            if (Tappable(view))
                Line(Number(new Target { Name = text, Tap = () => TapGestures(view) }) + " " + text);
            else
                Line(text);
        }

        private static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        private static void TapGestures(View view)
        {
            foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        }

        /// <summary>Focus, text, and focus leaving again: what typing into a field does on a phone.</summary>
        private static void TypeInto(VisualElement field, Action setText)
        {
            field.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            setText();
            field.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        private void RenderPicker(Picker picker)
        {
            IList<string> Choices()
            {
                var names = new List<string>();
                if (picker.ItemsSource != null)
                {
                    foreach (object item in picker.ItemsSource)
                        names.Add(DisplayOf(picker, item));
                }
                else
                {
                    names.AddRange(picker.Items);
                }
                return names;
            }
            var choices = Choices();
            string chosen = picker.SelectedIndex >= 0 && picker.SelectedIndex < choices.Count ? choices[picker.SelectedIndex] : "(none)";
            Line(Number(new Target
            {
                Name = picker.Title,
                Choices = Choices,
                Pick = text =>
                {
                    var names = Choices();
                    int index = names.IndexOf(text);
                    if (index < 0 && int.TryParse(text, out int number) && number >= 1 && number <= names.Count)
                        index = number - 1;
                    if (index < 0)
                        throw new ArgumentException("no such choice: " + text);
                    picker.SelectedIndex = index;
                }
            }, () => Enabled(picker)) + " picker " + picker.Title + " = " + chosen + Off(Enabled(picker)) + "  {" + Shorten(string.Join(" | ", choices)) + "}");
        }

        private static string DisplayOf(Picker picker, object item)
        {
            if (picker.ItemDisplayBinding is Binding binding && !string.IsNullOrEmpty(binding.Path) && item != null)
            {
                object value = item;
                foreach (string member in binding.Path.Split('.'))
                    value = value?.GetType().GetProperty(member)?.GetValue(value);
                return value?.ToString() ?? string.Empty;
            }
            return item?.ToString() ?? string.Empty;
        }

        // ---- lists ----

        private sealed class ListState
        {
            public int Offset;
            public readonly HashSet<object> Appeared = new HashSet<object>(ReferenceEqualityComparer.Instance);
            public readonly Dictionary<object, View> Rows = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
        }

        /// <summary>Which rows are shown now (RowsPerList from the list's scroll position), and a scroll target when there are more.</summary>
        private (int from, int to) Window(Element list, int count)
        {
            ListState state = _lists.GetOrCreateValue(list);
            if (state.Offset >= count)
                state.Offset = 0;
            int to = Math.Min(count, state.Offset + _settings.RowsPerList);
            if (count > _settings.RowsPerList)
            {
                int from = state.Offset;
                Line(Number(new Target
                {
                    Name = "list",
                    Scroll = () =>
                    {
                        // Each Scroll moves a whole window of RowsPerList rows and goes back to
                        // the first row after the last window. With 45 rows and 20 per window, the
                        // rows shown go 1-20, 21-40, 41-45, then 1-20 again. A phone's list
                        // scrolls by any distance and stops at its end.
                        state.Offset = to >= count ? 0 : to;
                        if (list is ItemsView items && items.RemainingItemsThreshold >= 0 && count - Math.Min(count, state.Offset + _settings.RowsPerList) <= items.RemainingItemsThreshold)
                            items.SendRemainingItemsThresholdReached();
                    }
                }) + " list: rows " + (from + 1) + "-" + to + " of " + count + " (scroll for more)");
            }
            return (state.Offset, to);
        }

        private void RenderHeader(Element list, object header)
        {
            if (header is View view)
            {
                // As the platform's list does when it shows its header: the view becomes the list's child and so gets its binding context.
                if (view.Parent == null && list is ItemsView items)
                    items.AddLogicalChild(view);
                Walk(view, false);
            }
            else if (header != null)
            {
                Line(header.ToString());
            }
        }

        /// <summary>A group header's line; tappable where the header's view (or a view in it) has a tap gesture, held where its list takes long presses, as on a phone.</summary>
        private void RenderGroupHeader(string text, View view, Action hold = null)
        {
            View tappable = view == null ? null : new[] { view }.Concat(view.Descendants().OfType<View>()).FirstOrDefault(v => v.IsVisible && Tappable(v));
            Line((tappable == null && hold == null ? string.Empty : Number(new Target { Name = text, Tap = tappable == null ? null : () => TapGestures(tappable), Hold = hold }) + " ") + "-- " + text + " --");
        }

        /// <summary>The app's own cells and menu items carry an IsVisible that their platform renderers honour (ICell, FPMenuItem): false hides them.</summary>
        private static bool Hidden(BindableObject item) => item.GetType().GetProperty("IsVisible")?.GetValue(item) is bool visible && !visible;

        private void RenderListView(ListView list)
        {
            RenderHeader(list, ((IListViewController)list).HeaderElement);
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            ListState state = _lists.GetOrCreateValue(list);
            if (list.IsGroupingEnabled)
            {
                var rows = new List<(int group, int index, ITemplatedItemsList<Cell> groupList)>();
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    for (int i = 0; i < group.Count; i++)
                        rows.Add((g, i, group));
                }
                var (from, to) = Window(list, rows.Count);
                int lastGroup = -1;
                for (int r = from; r < to; r++)
                {
                    var (g, i, group) = rows[r];
                    if (g != lastGroup)
                    {
                        RenderGroupHeader(CellText(group.HeaderContent), (group.HeaderContent as ViewCell)?.View);
                        lastGroup = g;
                    }
                    RenderCell(list, group[i], () => list.NotifyRowTapped(g, i, group[i]), state);
                }
            }
            else
            {
                var (from, to) = Window(list, items.Count);
                for (int i = from; i < to; i++)
                {
                    int index = i;
                    Cell cell = items[i];
                    RenderCell(list, cell, () => list.NotifyRowTapped(index, cell), state);
                }
            }
            RenderHeader(list, ((IListViewController)list).FooterElement);
        }

        private void RenderTable(TableView table)
        {
            if (table.Root == null)
                return;
            if (!string.IsNullOrEmpty(table.Root.Title))
                Line(table.Root.Title);
            foreach (TableSection section in table.Root)
            {
                if (!string.IsNullOrEmpty(section.Title))
                    Line("-- " + section.Title + " --");
                foreach (Cell cell in section)
                {
                    Cell c = cell;
                    RenderCell(null, c, () => CellOnTapped.Invoke(c, null), null);
                }
            }
        }

        private void RenderCell(ListView list, Cell cell, Action tapRow, ListState state)
        {
            if (Hidden(cell))
                return;
            // An item's ItemAppearing is sent only the first time its row is shown in this list.
            // The item is matched by reference to its binding context, or to the cell where there
            // is none. No ItemDisappearing is ever sent, while the platform's ListView raises both
            // events as rows move into and out of view.
            if (list != null && state.Appeared.Add(cell.BindingContext ?? cell))
                list.SendCellAppearing(cell);
            switch (cell)
            {
                case SwitchCell switchCell:
                    Line(Number(new Target { Name = switchCell.Text, Toggle = () => switchCell.On = !switchCell.On, Tap = () => switchCell.On = !switchCell.On }) + " " + switchCell.Text + ": " + (switchCell.On ? "on" : "off"));
                    break;
                case EntryCell entryCell:
                    Line(Number(new Target { Name = entryCell.Label, Type = text => entryCell.Text = text, Enter = () => entryCell.SendCompleted() }) + " " + entryCell.Label + " = \"" + entryCell.Text + "\"");
                    break;
                case ViewCell viewCell when viewCell.View != null:
                    Line(Number(new Target { Name = "row", Tap = tapRow }) + " " + Summary(viewCell.View));
                    _indent++;
                    Walk(viewCell.View, true);
                    _indent--;
                    break;
                default:
                    Line(Number(new Target { Name = "row", Tap = tapRow }) + " " + CellText(cell));
                    break;
            }
            foreach (MenuItem action in cell.ContextActions.Where(a => !Hidden(a)))
            {
                MenuItem a = action;
                Line("  " + Number(new Target { Name = a.Text, Tap = () => ((IMenuItemController)a).Activate() }) + " ... " + a.Text);
            }
        }

        private string CellText(Cell cell)
        {
            switch (cell)
            {
                case null: return string.Empty;
                case TextCell text: return text.Text + (string.IsNullOrEmpty(text.Detail) ? string.Empty : " - " + text.Detail);
                case ViewCell view: return view.View == null ? string.Empty : Summary(view.View);
                default: return cell.BindingContext?.ToString() ?? string.Empty;
            }
        }

        private void RenderItemsView(ItemsView items)
        {
            RenderHeader(items, (items as StructuredItemsView)?.Header);
            ListState state = _lists.GetValue(items, _ =>
            {
                // Only an ItemsView's ScrollToRequested is followed here. A ListView's ScrollTo
                // changes nothing that is shown, whereas the platform's ListView scrolls to the
                // row.
                items.ScrollToRequested += (s, e) => ScrollTo(items, e);
                return new ListState();
            });
            var rows = Rows(items);
            if (rows.Count == 0)
            {
                RenderHeader(items, items.EmptyView);
            }
            else
            {
                var (from, to) = Window(items, rows.Count);
                var live = new HashSet<object>(ReferenceEqualityComparer.Instance);
                for (int r = from; r < to; r++)
                {
                    var (item, group) = rows[r];
                    if (group != null)
                    {
                        DataTemplate header = ((GroupableItemsView)items).GroupHeaderTemplate;
                        live.Add(group);
                        View headerView = header == null ? null : RowView(items, state, group, header);
                        RenderGroupHeader(headerView == null ? group.ToString() : Summary(headerView), headerView, Hold(items, group));
                        continue;
                    }
                    live.Add(item);
                    RenderItem(items, state, item);
                }
                foreach (object gone in state.Rows.Keys.Where(k => !live.Contains(k)).ToList())
                {
                    items.RemoveLogicalChild(state.Rows[gone]);
                    state.Rows.Remove(gone);
                }
            }
            RenderHeader(items, (items as StructuredItemsView)?.Footer);
        }

        private void RenderItem(ItemsView items, ListState state, object item)
        {
            // A null item (a list changed while it was filled) is a blank row, as on a phone.
            View row = items.ItemTemplate == null || item == null ? null : RowView(items, state, item, items.ItemTemplate);
            string text = row == null ? item?.ToString() : Summary(row);
            var selectable = items as SelectableItemsView;
            bool selected = selectable != null && (selectable.SelectionMode == SelectionMode.Single ? Equals(selectable.SelectedItem, item) : selectable.SelectedItems?.Contains(item) == true);
            Action tap = null;
            if (selectable != null && selectable.SelectionMode == SelectionMode.Single)
                tap = () => selectable.SelectedItem = item;
            else if (selectable != null && selectable.SelectionMode == SelectionMode.Multiple)
                tap = () =>
                {
                    if (!selectable.SelectedItems.Remove(item))
                        selectable.SelectedItems.Add(item);
                };
            else if (row != null && Tappable(row))
                tap = () => TapGestures(row);
            Action hold = Hold(items, item);
            Line((tap == null && hold == null ? "-" : Number(new Target { Name = "row", Tap = tap, Hold = hold })) + (selected ? " * " : " ") + text);
            if (row != null)
            {
                _indent++;
                if (tap != null && Tappable(row))
                    WalkChildren(row, true);
                else
                    Walk(row, true);
                _indent--;
            }
        }

        /// <summary>The list's rows: its items, or each group's header (item null) followed by its items.</summary>
        private static List<(object item, object group)> Rows(ItemsView items)
        {
            var source = items.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var rows = new List<(object item, object group)>();
            if (items is GroupableItemsView groupable && groupable.IsGrouped)
            {
                foreach (object group in source)
                {
                    rows.Add((null, group));
                    if (group is IEnumerable groupItems)
                        rows.AddRange(groupItems.Cast<object>().Select(i => (i, (object)null)));
                }
            }
            else
            {
                rows.AddRange(source.Select(i => (i, (object)null)));
            }
            return rows;
        }

        /// <summary>
        /// The list's ScrollTo, as the platform's list honours it: the row asked for (by item, or by index within its
        /// group, whose first row is the group's header) becomes the first row shown, unless MakeVisible finds it shown.
        /// </summary>
        private void ScrollTo(ItemsView items, ScrollToRequestEventArgs e)
        {
            var rows = Rows(items);
            var headers = Enumerable.Range(0, rows.Count).Where(i => rows[i].group != null).ToList();
            int row;
            if (e.Mode == ScrollToMode.Element)
                row = rows.FindIndex(r => r.group == null ? Equals(r.item, e.Item) : Equals(r.group, e.Group));
            else if (e.GroupIndex >= 0)
                row = e.GroupIndex < headers.Count ? headers[e.GroupIndex] + (e.Index > 0 ? e.Index + 1 : 0) : -1;
            else
                row = e.Index;
            ListState state = _lists.GetOrCreateValue(items);
            bool shown = row >= state.Offset && row < state.Offset + _settings.RowsPerList;
            // Start, Center and End all make the row the first one shown, and no animation is
            // made. MakeVisible leaves the window alone when the row is already in it. A phone's
            // list places the row at the top, middle or bottom as asked, and animates where
            // Animate is set.
            if (row >= 0 && row < rows.Count && rows.Count > _settings.RowsPerList && (e.ScrollToPosition != ScrollToPosition.MakeVisible || !shown))
                state.Offset = row;
        }

        /// <summary>A long press on a row, where the list takes one (RaiseLongPress stands in for the platform's gesture).</summary>
        private static Action Hold(ItemsView items, object row)
        {
            MethodInfo raise = items.GetType().GetMethod("RaiseLongPress");
            return raise == null ? null : () => raise.Invoke(items, new[] { row });
        }

        /// <summary>The row's view, made once from the template with the item as its binding context, as the platform's list does.</summary>
        private static View RowView(ItemsView items, ListState state, object item, DataTemplate template)
        {
            if (state.Rows.TryGetValue(item, out View row))
                return row;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, items);
            object content = template.CreateContent();
            row = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            row.BindingContext = item;
            items.AddLogicalChild(row);
            state.Rows[item] = row;
            return row;
        }

        // ---- the grid (DevExpress.XamarinForms.DataGrid's stand-in, read by its members) ----

        private static bool IsGrid(View view) => view.GetType().GetMethod("GetCellDisplayText") != null && view.GetType().GetMethod("RaiseTap") != null;

        private void RenderGrid(View grid)
        {
            Type type = grid.GetType();
            int count = (int)type.GetProperty("VisibleRowCount").GetValue(grid);
            var columns = ((IEnumerable)type.GetProperty("Columns").GetValue(grid)).Cast<BindableObject>()
                .Where(c => (bool?)c.GetType().GetProperty("IsVisible")?.GetValue(c) != false)
                .Select(c => (field: (string)c.GetType().GetProperty("FieldName").GetValue(c), caption: (string)c.GetType().GetProperty("Caption")?.GetValue(c)))
                .ToList();
            Line("| " + string.Join(" | ", columns.Select(c => string.IsNullOrEmpty(c.caption) ? c.field : c.caption)));
            var (from, to) = Window(grid, count);
            for (int r = from; r < to; r++)
            {
                int row = r;
                var cells = columns.Select(c => (string)type.GetMethod("GetCellDisplayText").Invoke(grid, new object[] { row, c.field }));
                string firstField = columns.Count > 0 ? columns[0].field : null;
                Line(Number(new Target { Name = "row", Tap = () => type.GetMethod("RaiseTap").Invoke(grid, new object[] { row, firstField }) }) + " | " + string.Join(" | ", cells));
            }
        }

        // ---- drawings (001's SVGRenderer) and the player (Xamarin.CommunityToolkit's MediaElement), read by their members ----

        private static bool IsDrawing(View view) => view.GetType().GetProperty("Definition")?.GetValue(view) is IEnumerable && view.GetType().GetMethod("Click")?.GetParameters().Length == 1;

        /// <summary>
        /// The drawing's shapes that the page reacts to, each a target whose tap is the platform's Click on it: the shapes
        /// that carry an option value (Click makes it the drawing's Value) and, where the page listens to OnClick, those
        /// with a text or a name (the name is added where texts repeat); a listened drawing with none is one target.
        /// </summary>
        private void RenderDrawing(View drawing)
        {
            MethodInfo click = drawing.GetType().GetMethod("Click");
            bool listened = false;
            for (Type type = drawing.GetType(); type != null && !listened; type = type.BaseType)
                listened = type.GetField("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(drawing) != null;
            var shapes = Shapes((IEnumerable)Member(drawing, "Definition")).ToList();
            var texts = shapes.Select(x => (string)Member(x, "Text")).ToList();
            var parts = new List<string>();
            foreach (object shape in shapes)
            {
                string text = (string)Member(shape, "Text"), name = (string)Member(shape, "Name");
                if ((int)Member(shape, "Value") == 28 && (!listened || string.IsNullOrEmpty(text) && string.IsNullOrEmpty(name)))
                    continue;
                string label = string.IsNullOrEmpty(text) ? name : string.IsNullOrEmpty(name) || texts.Count(t => t == text) == 1 ? text : text + " (" + name + ")";
                parts.Add(Number(new Target { Name = label, Tap = () => click.Invoke(drawing, new[] { shape }) }) + " " + label);
            }
            if (parts.Count == 0 && listened && shapes.Count > 0)
                parts.Add(Number(new Target { Name = "drawing", Tap = () => click.Invoke(drawing, new[] { shapes[0] }) }) + " (drawing)");
            if (parts.Count > 0)
                Line("drawing: " + string.Join("  ", parts));
        }

        /// <summary>The visible shapes that hold no others (a group is tapped through its shapes).</summary>
        private static IEnumerable<object> Shapes(IEnumerable elements) => elements.Cast<object>().Where(x => (bool)Member(x, "Visible"))
            .SelectMany(x => ((IEnumerable)Member(x, "Children")).Cast<object>().Any() ? Shapes((IEnumerable)Member(x, "Children")) : new[] { x });

        private static bool IsPlayer(View view) => view.GetType().GetProperty("CurrentState") != null && view.GetType().GetProperty("Position")?.PropertyType == typeof(TimeSpan);

        /// <summary>
        /// As the platform's player reports its time, whatever its state (paused too): every half second, a shown player gives its
        /// position (in seconds) to its TimeUpdateCommand. A player given a source first gets the media's length (Duration).
        /// </summary>
        private void FeedPlayers()
        {
            if (DateTime.UtcNow - _fedAt < TimeSpan.FromMilliseconds(500))
                return;
            _fedAt = DateTime.UtcNow;
            foreach (View player in _shown.SelectMany(p => p.Descendants()).OfType<View>().Where(IsPlayer).Distinct().ToList())
            {
                if (Member(player, "Source") is object source && Member(player, "Duration") == null)
                    player.GetType().GetProperty("Duration").SetValue(player, Length(source));
                if (player.GetType().GetProperty("TimeUpdateCommand")?.GetValue(player) is System.Windows.Input.ICommand update)
                    update.Execute(((TimeSpan)Member(player, "Position")).TotalSeconds);
            }
        }

        /// <summary>
        /// The media's length as a player reads it from an MP4's movie header (mvhd: its time scale, then its duration, 32 or,
        /// in version 1, 64 bits); zero where the media can't be read or gives none. A stream is fetched from its address; a
        /// local video, which the app names by its file name, is in the offline videos' folder (HostVideoStore's).
        /// </summary>
        private TimeSpan Length(object source)
        {
            byte[] media;
            try
            {
                media = source.GetType().GetProperty("Uri")?.GetValue(source) is Uri uri
                    ? HostVideoStore.Client.GetByteArrayAsync(uri).GetAwaiter().GetResult()
                    : File.ReadAllBytes(Path.Combine(HostVideoStore.Folder(_settings.DataFolder), source.ToString()));
            }
            catch (Exception e) when (e is IOException || e is HttpRequestException)
            {
                return TimeSpan.Zero;
            }
            int at = media.AsSpan().IndexOf("mvhd"u8);
            // Only media holding an mvhd box gives a length, taken from the first "mvhd" bytes
            // found. Any other media gives zero, where a phone's player gets the length from its
            // decoder. For example, version 0 with time scale 1000 and duration 90500 gives 90.5
            // seconds.
            if (at < 0 || media.Length < at + 36)
                return TimeSpan.Zero;
            bool wide = media[at + 4] == 1;
            ReadOnlySpan<byte> times = media.AsSpan(at + (wide ? 24 : 16));
            uint scale = BinaryPrimitives.ReadUInt32BigEndian(times);
            ulong units = wide ? BinaryPrimitives.ReadUInt64BigEndian(times.Slice(4)) : BinaryPrimitives.ReadUInt32BigEndian(times.Slice(4));
            return scale == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds((double)units / scale);
        }

        private static object Member(object target, string name) => target.GetType().GetProperty(name).GetValue(target);

        // ---- text ----

        private static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
            return label.Text ?? string.Empty;
        }

        /// <summary>The texts inside a view (labels, buttons, fields, cells), joined: a row's or a tappable area's text.</summary>
        private static string Summary(Element element)
        {
            var texts = new List<string>();
            Collect(element, texts);
            return Shorten(string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Replace("\n", " "))));
        }

        private static void Collect(Element element, List<string> texts)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label: texts.Add(LabelText(label)); return;
                case Button button: texts.Add(button.Text); return;
                case Entry entry: texts.Add(entry.Text ?? entry.Placeholder); return;
                case Switch toggle: texts.Add(toggle.IsToggled ? "on" : "off"); return;
                case CheckBox check: texts.Add(check.IsChecked ? "[x]" : "[ ]"); return;
                case ItemsView _: return;
                case ListView _: return;
            }
            foreach (Element child in ((IElementController)element).LogicalChildren)
                Collect(child, texts);
        }

        private static string Shorten(string text) => text == null ? string.Empty : text.Length > 160 ? text.Substring(0, 157) + "..." : text;

        /// <summary>As on the platform, where a disabled layout takes the touches meant for its views: a view inside one is disabled too.</summary>
        private static bool Enabled(Element element) => element == null || (!(element is VisualElement visual) || visual.IsEnabled) && Enabled(element.Parent);

        private static string Off(bool enabled) => enabled ? string.Empty : " (disabled)";

        /// <summary>A control's target: while the control is disabled or read-only, each command is refused with a line saying so, as a phone's disabled view takes no input.</summary>
        private string Number(Target target, Func<bool> enabled)
        {
            string refused = "[" + (Targets.Count + 1) + "]" + (string.IsNullOrEmpty(target.Name) ? string.Empty : " " + target.Name) + " is disabled";
            // A refused command throws ArgumentException naming the target's number and name,
            // whereas a phone's disabled view just takes no input and raises nothing. The check
            // runs when the command is given, so a control enabled after the screen was printed
            // takes it.
            Action Check(Action act) => act == null ? null : () => { if (!enabled()) throw new ArgumentException(refused); act(); };
            Action<string> CheckText(Action<string> act) => act == null ? null : text => { if (!enabled()) throw new ArgumentException(refused); act(text); };
            target.Tap = Check(target.Tap);
            target.Enter = Check(target.Enter);
            target.Toggle = Check(target.Toggle);
            target.Type = CheckText(target.Type);
            target.Pick = CheckText(target.Pick);
            return Number(target);
        }

        private string Number(Target target)
        {
            Targets.Add(target);
            return "[" + Targets.Count + "]";
        }

        private void Line(string text)
        {
            foreach (string line in text.Split('\n'))
                _text.Append(' ', _indent * 2).AppendLine(line);
        }
    }
}
