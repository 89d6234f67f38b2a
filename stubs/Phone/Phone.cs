// Part of the phone stand-in: a phone's screen as text. It starts the app as MainActivity does,
// sends Appearing and Disappearing as pages come into view and leave it, shows the screen one
// line a view (the interactive ones numbered) and carries out typed touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        static Phone current;

        readonly TextWriter output;
        readonly HashSet<Picker> pickers = new HashSet<Picker>();
        List<Page> shown = new List<Page>();
        List<object> targets = new List<object>();
        HashSet<Element> drawn;
        CarouselPage carousel;

        public MainLoop Loop { get; } = new MainLoop();
        public List<string> Alerts { get; } = new List<string>();
        public string LastScreen { get; private set; }

        static Phone()
        {
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) => current?.Answer(alert));
        }

        public Phone(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Does what Forms.Init and MainActivity do, then shows the first screen.</summary>
        public void Start()
        {
            current = this;
            SynchronizationContext.SetSynchronizationContext(Loop);
            Device.PlatformServices = new PlatformServices(Loop);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new LoopTicker(Loop));
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            Loop.AfterEach = Track;
            // Unlike MainActivity, nothing here calls Xamarin.Essentials.Platform.Init, and no
            // permission results are passed on to Essentials.
            new CytaDex.App();
            Track();
            Settle();
        }

        void Answer(AlertArguments alert)
        {
            var line = "[alert] " + alert.Title + ": " + alert.Message + " (" + (alert.Accept ?? alert.Cancel) + ")";
            Alerts.Add(line);
            output.WriteLine(line);
            // Every alert is answered at once, with no one choosing: one with an accept button
            // gets true, as if accepted, and one with only a cancel button gets false. On a phone,
            // the dialog waits for a tap.
            alert.SetResult(alert.Accept != null);
        }

        public void Settle()
        {
            Loop.Settle();
            Show();
        }

        /// <summary>Runs the loop until the screen holds the text, ten seconds at most.</summary>
        public string WaitFor(string text)
        {
            var start = Loop.Now;
            while (!Render().Contains(text))
            {
                if (Loop.Now - start > 10000)
                    throw new TimeoutException("\"" + text + "\" is not on the screen:\n" + LastScreen);
                Loop.RunOne(50);
            }
            Loop.Settle();
            return Show();
        }

        public string Show()
        {
            var screen = Render();
            output.WriteLine("------------------------------------------------------------");
            output.WriteLine(screen);
            return screen;
        }

        /// <summary>Carries out one command; false for quit.</summary>
        public bool Do(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            var verb = parts[0];
            if (verb == "quit")
                return false;
            if (verb == "show")
            {
                Show();
                return true;
            }
            if (verb == "back")
                Back();
            else if (verb == "page" && carousel != null && int.TryParse(parts.Length > 1 ? parts[1] : "", out var p) && p >= 1 && p <= carousel.Children.Count)
                carousel.CurrentPage = carousel.Children[p - 1];
            else if (parts.Length > 1 && int.TryParse(parts[1], out var n) && n >= 1 && n <= targets.Count)
            {
                var target = targets[n - 1];
                var text = parts.Length > 2 ? parts[2] : "";
                if (!Act(verb, target, text))
                {
                    output.WriteLine("[phone] cannot " + verb + " " + n);
                    return true;
                }
            }
            else
            {
                output.WriteLine("[phone] commands: tap N, type N TEXT, pick N TEXT, page N, back, show, quit");
                return true;
            }
            Track();
            Settle();
            return true;
        }

        bool Act(string verb, object target, string text)
        {
            switch (verb)
            {
                case "tap":
                    switch (target)
                    {
                        case ToolbarItem item:
                            ((IMenuItemController)item).Activate();
                            return true;
                        case Tuple<ListView, int> row:
                            row.Item1.NotifyRowTapped(row.Item2, row.Item1.TemplatedItems[row.Item2]);
                            return true;
                        case Button button:
                            // Only Clicked, with the button's command, is raised. Pressed and
                            // Released, which a finger on a phone also sends, never fire here.
                            button.SendClicked();
                            return true;
                        case SearchBar search:
                            search.OnSearchButtonPressed();
                            return true;
                        case Picker opened:
                            // Opened and closed again without a choice.
                            ((IVisualElementController)opened).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                            ((IVisualElementController)opened).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                            return true;
                        case View view when Taps(view).Any():
                            // Every tap recognizer on the view fires once, whatever its
                            // NumberOfTapsRequired. On a phone, a single touch fires only the
                            // recognizers that need one tap.
                            foreach (var tap in Taps(view).ToList())
                                tap.SendTapped(view);
                            return true;
                    }
                    return false;
                case "type":
                    switch (target)
                    {
                        case InputView input:
                            // The whole text is set at once, so TextChanged fires once rather than
                            // once per keystroke, and Completed, which the keyboard's return key
                            // raises on a phone, is never sent.
                            input.Text = text;
                            return true;
                        case Slider slider when double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value):
                            slider.Value = value;
                            return true;
                    }
                    return false;
                case "pick":
                    if (target is Picker picker && picker.Items.Contains(text))
                    {
                        picker.SelectedIndex = picker.Items.IndexOf(text);
                        ((IVisualElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        ((IVisualElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                        return true;
                    }
                    return false;
            }
            return false;
        }

        /// <summary>The phone's back button: a popup closes, else the top modal page or the main
        /// page handles it, else the top modal closes, else the app closes.</summary>
        void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return;
            }
            var app = Application.Current;
            var modals = app.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals.Last().SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
            }
            else if (!app.MainPage.SendBackButtonPressed())
            {
                output.WriteLine("[phone] the app closes");
                app.Quit();
            }
        }

        /// <summary>The pages in view, from the root down; a popup sits on top of them.</summary>
        List<Page> PagesInView()
        {
            var pages = new List<Page>();
            if (Application.Current?.MainPage == null)
                return pages;
            AddPage(TopPage(), pages);
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
                pages.Add(popups.Last());
            return pages;
        }

        /// <summary>The top modal page, else the main page.</summary>
        static Page TopPage()
        {
            var main = Application.Current.MainPage;
            return main.Navigation.ModalStack.LastOrDefault() ?? main;
        }

        static void AddPage(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            switch (page)
            {
                case FlyoutPage md:
                    if (md.IsPresented)
                        AddPage(md.Flyout, pages);
                    AddPage(md.Detail, pages);
                    break;
                case NavigationPage nav:
                    AddPage(nav.CurrentPage, pages);
                    break;
                case CarouselPage carousel:
                    AddPage(carousel.CurrentPage, pages);
                    break;
            }
        }

        /// <summary>Sends Disappearing to the pages that left the view and Appearing to those that
        /// came into it.</summary>
        void Track()
        {
            // Every page the app holds has its views on the phone, under a modal one too; an
            // alert a page asks for shows only then.
            var app = Application.Current;
            if (app?.MainPage != null)
                foreach (var root in new[] { app.MainPage }.Concat(app.MainPage.Navigation.ModalStack))
                {
                    var held = new List<Page>();
                    AddPage(root, held);
                    foreach (var page in held)
                        page.IsPlatformEnabled = true;
                }
            var now = PagesInView();
            if (now.SequenceEqual(shown))
                return;
            var before = shown;
            shown = now;
            Loop.LastWork = Loop.Now;
            foreach (var page in Enumerable.Reverse(before).Where(p => !now.Contains(p)))
                page.SendDisappearing();
            foreach (var page in now.Where(p => !before.Contains(p)))
                page.SendAppearing();
        }

        /// <summary>The screen as text, one line a view; the interactive ones are numbered.</summary>
        public string Render()
        {
            targets = new List<object>();
            drawn = new HashSet<Element>();
            carousel = null;
            var lines = new List<string>();
            var popups = PopupNavigation.Instance.PopupStack;
            DrawPage(popups.Count > 0 ? popups.Last() : TopPage(), lines);
            LastScreen = string.Join("\n", lines);
            return LastScreen;
        }

        string Number(object target)
        {
            targets.Add(target);
            return "[" + targets.Count + "] ";
        }

        /// <summary>Toolbar items show in a navigation bar: those of the pages above it and of
        /// the page it heads, when that page keeps the bar.</summary>
        void DrawPage(Page page, List<string> lines, List<ToolbarItem> toolbar = null)
        {
            toolbar = (toolbar ?? new List<ToolbarItem>()).Concat(page.ToolbarItems).ToList();
            switch (page)
            {
                case FlyoutPage md:
                    DrawPage(md.IsPresented ? md.Flyout : md.Detail, lines, toolbar);
                    break;
                case NavigationPage nav:
                    if (NavigationPage.GetHasNavigationBar(nav.CurrentPage))
                        foreach (var item in toolbar.Concat(nav.CurrentPage.ToolbarItems))
                            lines.Add(Number(item) + "toolbar: " + item.Text);
                    DrawPage(nav.CurrentPage, lines);
                    break;
                case CarouselPage swiped:
                    carousel = swiped;
                    lines.Add("page " + (swiped.Children.IndexOf(swiped.CurrentPage) + 1) + " of " + swiped.Children.Count);
                    DrawPage(swiped.CurrentPage, lines);
                    break;
                case ContentPage content:
                    Draw(content.Content, lines);
                    break;
            }
        }

        static IEnumerable<TapGestureRecognizer> Taps(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>();

        static bool IsInteractive(View view) =>
            Taps(view).Any() || view is Button || view is InputView || view is Picker || view is Slider || view is ListView;

        void Draw(View view, List<string> lines)
        {
            if (view is Picker picker && pickers.Add(picker))
                picker.FocusChangeRequested += (s, e) =>
                {
                    ((IVisualElementController)picker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
                    // Every focus request succeeds here, and setting IsFocused is what raises
                    // Focused or Unfocused on the picker.
                    e.Result = true;
                };
            // A view with IsVisible false is still drawn while it holds focus, unlike on a phone,
            // where an invisible view shows nothing.
            if (view == null || !(view.IsVisible || view.IsFocused) || !drawn.Add(view))
                return;
            if (view is Layout && Taps(view).Any())
            {
                var texts = new List<string>();
                Texts(view, texts);
                lines.Add(Number(view) + string.Join(" | ", texts));
                DrawInteractive(view, lines);
                return;
            }
            var tap = Taps(view).Any() ? Number(view) : "";
            switch (view)
            {
                case Label label:
                    if (tap != "" || LabelText(label).Trim() != "")
                        lines.Add(tap + LabelText(label));
                    break;
                case Button button:
                    lines.Add(Number(button) + "(" + button.Text + ")");
                    break;
                case SearchBar search:
                    lines.Add(Number(search) + "search: " + (string.IsNullOrEmpty(search.Text) ? "(" + search.Placeholder + ")" : search.Text));
                    break;
                case Entry entry:
                    lines.Add(Number(entry) + "entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")"
                        : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text));
                    break;
                case Picker p:
                    lines.Add(Number(p) + "picker " + p.Title + ": " + (p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "-"));
                    break;
                case Slider slider:
                    lines.Add(Number(slider) + "slider " + slider.Value.ToString(CultureInfo.InvariantCulture) + " (" + slider.Minimum + ".." + slider.Maximum + ")");
                    break;
                case Image image:
                    lines.Add(tap + "image " + SourceText(image.Source));
                    break;
                case ActivityIndicator busy:
                    if (busy.IsRunning)
                        lines.Add("(loading)");
                    break;
                case WebView web:
                    lines.Add(tap + WebText(web));
                    break;
                case ListView list:
                    var cells = list.TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                        lines.Add(Number(Tuple.Create(list, i)) + CellText(cells[i]));
                    break;
                default:
                    foreach (var child in Children(view))
                        Draw(child, lines);
                    break;
            }
        }

        void DrawInteractive(View view, List<string> lines)
        {
            foreach (var child in Children(view))
            {
                if (IsInteractive(child))
                    Draw(child, lines);
                else if (child.IsVisible)
                    DrawInteractive(child, lines);
            }
        }

        static void Texts(View view, List<string> texts)
        {
            foreach (var child in Children(view).Where(c => c.IsVisible && !IsInteractive(c)))
            {
                if (child is Label label && !string.IsNullOrWhiteSpace(LabelText(label)))
                    texts.Add(LabelText(label).Trim());
                else if (child is WebView web)
                    texts.Add(WebText(web));
                else
                    Texts(child, texts);
            }
        }

        static IEnumerable<View> Children(View view)
        {
            switch (view)
            {
                case ScrollView scroll:
                    return new[] { scroll.Content }.Where(c => c != null);
                case ContentView contentView:
                    return new[] { contentView.Content }.Where(c => c != null);
                case Grid grid:
                    return grid.Children.Where(c => !CollapsedRow(grid, c));
                case Layout<View> layout:
                    return layout.Children;
            }
            return Enumerable.Empty<View>();
        }

        static bool CollapsedRow(Grid grid, View child)
        {
            var row = Grid.GetRow(child);
            return row < grid.RowDefinitions.Count && grid.RowDefinitions[row].Height.IsAbsolute && grid.RowDefinitions[row].Height.Value == 0;
        }

        static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text ?? "";

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
            }
            return "-";
        }

        static string WebText(WebView web) =>
            web.Source is HtmlWebViewSource html ? Regex.Replace(Regex.Replace(html.Html ?? "", "<[^>]*>", " "), @"\s+", " ").Trim() : "web";

        static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell text:
                    return text.Text;
                case ViewCell viewCell:
                    var texts = new List<string>();
                    Texts(viewCell.View, texts);
                    return string.Join(" | ", texts);
            }
            return cell.ToString();
        }
    }
}
