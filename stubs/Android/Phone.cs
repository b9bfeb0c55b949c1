// Stand-in for the phone around the app (Android's activity manager, window and touch screen):
// it starts the activity marked MainLauncher and keeps the loaded application's pages live
// (IsPlatformEnabled, renderers made for the views of the pages that show, Appearing and
// Disappearing as pages come and go, alerts, action sheets and prompts shown and answered). A
// person (the launcher) or a test uses the page that shows through it: find, tap, type, enter,
// pick, select, go back, and wait until the app is idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Activity = Android.App.Activity;
using ActivityAttribute = Android.App.ActivityAttribute;
using Bitmap = Android.Graphics.Bitmap;
using Canvas = Android.Graphics.Canvas;
using CookieManager = Android.Webkit.CookieManager;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;
using Paint = Android.Graphics.Paint;
using Path = Android.Graphics.Path;
using PasswordTransformationMethod = Android.Text.Method.PasswordTransformationMethod;

namespace CyveVel.Stubs
{
    public static class Phone
    {
        static readonly object subscriber = new object();
        static List<Page> showing = new List<Page>();

        /// <summary>The activity started last.</summary>
        public static Activity Activity { get; internal set; }

        /// <summary>Answers each dialog as it is shown (a button's text, or a prompt's text); null leaves it open.</summary>
        public static Func<Dialog, string> Answerer { get; set; }

        /// <summary>Every alert, action sheet and prompt shown, in order.</summary>
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>The addresses the app opened outside itself (Device.OpenUri).</summary>
        public static List<Uri> Opened { get; } = new List<Uri>();

        /// <summary>Exceptions that reached the main thread's loop: on a phone, the app would stop.</summary>
        public static List<Exception> Crashes { get; } = new List<Exception>();

        /// <summary>How long an action waits for the app to become idle.</summary>
        public static TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
        // How long async work that has not come back is waited for while nothing else happens.
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

        /// <summary>The dialog on top that waits for an answer, if any.</summary>
        public static Dialog OpenDialog => Dialogs.LastOrDefault(d => !d.Answered);

        /// <summary>Starts the app as Android does: creates the activity marked MainLauncher and runs its OnCreate.</summary>
        public static Activity Start(Assembly app)
        {
            var type = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() =>
            {
                Activity = (Activity)Activator.CreateInstance(type);
                Activity.PerformCreate(null);
            });
            return Activity;
        }

        internal static void Load(Application application)
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a) =>
                Show(new Dialog("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel }, false, reply => a.SetResult(reply == a.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a) =>
                Show(new Dialog("action sheet", a.Title, null, new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }), false, a.SetResult)));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, a) =>
                Show(new Dialog("prompt", a.Title, a.Message, new[] { a.Accept, a.Cancel }, true, reply => a.SetResult(reply == a.Cancel ? null : reply))));

            showing = new List<Page>();
            application.DescendantAdded += (sender, e) =>
            {
                Enable(e.Element);
                // A view added to a page that shows gets its renderer in the next pass.
                if (!(e.Element is Page) && showing.Contains(Ancestors(e.Element).OfType<Page>().FirstOrDefault()))
                    Device.BeginInvokeOnMainThread(() => Platform.Render(e.Element));
            };
            foreach (var element in application.Descendants())
                Enable(element);
            application.PropertyChanged += (sender, e) => RefreshLater(e.PropertyName == nameof(Application.MainPage));
            application.ModalPushed += (sender, e) => RefreshLater(true);
            application.ModalPopped += (sender, e) => RefreshLater(true);
            // As on Android, the app starts (OnStart) once OnCreate is done, then its page appears.
            Device.BeginInvokeOnMainThread(() =>
            {
                application.SendStart();
                Refresh();
            });
        }

        static void Enable(Element element)
        {
            if (element is Page page && !page.IsPlatformEnabled)
            {
                page.IsPlatformEnabled = true;
                page.PropertyChanged += (sender, e) => RefreshLater(e.PropertyName == nameof(NavigationPage.CurrentPage) || e.PropertyName == nameof(MasterDetailPage.Detail) || e.PropertyName == nameof(MasterDetailPage.Master));
                // The back key closes an open drawer, as Android's drawer does.
                if (page is MasterDetailPage root)
                    root.BackButtonPressed += (sender, e) =>
                    {
                        e.Handled = root.IsPresented;
                        root.IsPresented = false;
                    };
            }
        }

        static void RefreshLater(bool changed)
        {
            if (changed)
                Device.BeginInvokeOnMainThread(Refresh);
        }

        /// <summary>Pages that stopped showing disappear, pages that now show get their views' renderers and appear.</summary>
        static void Refresh()
        {
            var now = new List<Page>();
            Collect(Top(), now);
            var before = showing;
            showing = now;
            foreach (var page in before.Except(now).Reverse())
                page.SendDisappearing();
            foreach (var page in now.Except(before))
            {
                page.IsPlatformEnabled = true;
                Platform.Render(page);
                page.SendAppearing();
            }
        }

        static void Collect(Page page, List<Page> pages)
        {
            if (page == null)
                return;
            pages.Add(page);
            if (page is MasterDetailPage root)
            {
                Collect(root.Master, pages);
                Collect(root.Detail, pages);
            }
            else if (page is IPageContainer<Page> container)
                Collect(container.CurrentPage, pages);
        }

        static Page Top()
        {
            var main = Application.Current?.MainPage;
            var modals = main?.Navigation.ModalStack;
            return modals?.Count > 0 ? modals[modals.Count - 1] : main;
        }

        static void Show(Dialog dialog)
        {
            Dialogs.Add(dialog);
            var reply = Answerer?.Invoke(dialog);
            if (reply != null)
                dialog.Answer(reply);
        }

        /// <summary>Runs the action on the main thread, then waits until the app is idle.</summary>
        public static void Run(Action action) => Run(() =>
        {
            action();
            return true;
        });

        public static T Run<T>(Func<T> action)
        {
            var result = OnMain(action);
            if (!WaitUntilIdle())
                throw new TimeoutException($"The app is still busy after {Timeout.TotalSeconds} s");
            return result;
        }

        static T OnMain<T>(Func<T> action)
        {
            var result = default(T);
            MainThread.Current.Send(_ => result = action(), null);
            return result;
        }

        /// <summary>
        /// Waits until no work is queued on the main thread, no HTTP request is in flight, no
        /// animation runs and the main thread has been quiet for a moment; async methods that
        /// have not come back yet are given longer, unless a dialog waits for its answer.
        /// </summary>
        public static bool WaitUntilIdle()
        {
            var main = MainThread.Current;
            var start = DateTime.UtcNow;
            var quietSince = start;
            while (true)
            {
                var now = DateTime.UtcNow;
                if (main.Queued > 0 || MainThread.HttpInFlight > 0 || PhoneTicker.Running)
                    quietSince = now;
                var quiet = now - (main.LastWork > quietSince ? main.LastWork : quietSince);
                if (quiet >= (main.Operations > 0 && OpenDialog == null ? Patience : Quiet))
                    return true;
                if (now - start > Timeout)
                    return false;
                Thread.Sleep(10);
            }
        }

        /// <summary>The page in front: the top modal page, the menu while it is open, else the current page of the detail.</summary>
        public static Page Showing => OnMain(ShowingPage);

        static Page ShowingPage()
        {
            var page = Top();
            while (true)
            {
                if (page is MasterDetailPage root)
                    page = root.IsPresented ? root.Master : root.Detail;
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    return page;
            }
        }

        /// <summary>The page in front (or the side menu) and what a person sees on it, one numbered line per element.</summary>
        public static string Describe(bool menu = false) => OnMain(() =>
        {
            var page = menu ? MenuPage() : ShowingPage();
            var text = new StringBuilder($"== {page?.GetType().Name} \"{page?.Title}\" ==\n");
            var lines = Lines(page);
            for (var i = 0; i < lines.Count; i++)
                text.Append($"#{i + 1} {lines[i].Line}\n");
            return text.ToString();
        });

        /// <summary>The rows of the side menu (the first list on the Master page).</summary>
        public static IReadOnlyList<string> Menu() => OnMain(() => Rows(MenuList()));

        public static void PickMenu(int index) => Run(() => MenuList().NotifyRowTapped(index, null));

        static Page MenuPage() => ((MasterDetailPage)Application.Current.MainPage).Master;

        static ListView MenuList() => Elements(MenuPage()).OfType<ListView>().First();

        /// <summary>The element on the page in front with this x:Name (or field name, ClassId), this text or placeholder, or #N of Describe.</summary>
        public static Element Find(string nameOrText) => OnMain(() => Find(ShowingPage(), nameOrText));

        public static T Find<T>(string nameOrText) where T : Element => OnMain(() => Find<T>(ShowingPage(), nameOrText));

        /// <summary>Taps a button, focuses an entry, or taps the nearest element with a TapGestureRecognizer at or around the element.</summary>
        public static void Tap(string nameOrText) => Run(() => Tap(Find(ShowingPage(), nameOrText)));

        /// <summary>
        /// Types into an Entry or Editor: it gets the focus, the text, then loses the focus. A
        /// DatePicker takes its date as yyyy-mm-dd.
        /// </summary>
        public static void Type(string nameOrText, string text) => Run(() =>
        {
            var element = Find(ShowingPage(), nameOrText);
            if (element is DatePicker picker)
            {
                picker.Date = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                return;
            }
            var input = element as InputView ?? throw new InvalidOperationException($"\"{nameOrText}\" is a {element.GetType().Name}, not an entry, editor or date picker");
            Focus(input, true);
            input.Text = text;
            Focus(input, false);
        });

        /// <summary>The keyboard's done key on an Entry: Completed.</summary>
        public static void Enter(string nameOrText) => Run(() => Find<Entry>(ShowingPage(), nameOrText).SendCompleted());

        /// <summary>What the platform does when a native view gains or loses the focus.</summary>
        internal static void SetFocus(VisualElement element, bool focused) => element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        /// <summary>A touch gives the input's native view the focus (or takes it away); an input without one gets it from the platform.</summary>
        static void Focus(InputView input, bool focused)
        {
            var native = (Platform.GetRenderer(input) as EntryRenderer)?.Control;
            if (native == null)
                SetFocus(input, focused);
            else if (focused)
                native.RequestFocus();
            else
                native.ClearFocus();
        }

        public static void Pick(string nameOrText, int index) => Run(() => Find<Picker>(ShowingPage(), nameOrText).SelectedIndex = index);

        /// <summary>Taps row index of a ListView: it becomes the SelectedItem and ItemTapped is raised.</summary>
        public static void Select(string nameOrText, int index) => Run(() => Find<ListView>(ShowingPage(), nameOrText).NotifyRowTapped(index, null));

        /// <summary>The back key; false when the app did not handle it (Android would leave the app).</summary>
        public static bool Back() => Run(() => Top().SendBackButtonPressed());

        /// <summary>Taps the menu's language bar (ClassId "en" or "ar").</summary>
        public static void Language(string code) => Run(() => Tap(Find(MenuPage(), code)));

        /// <summary>
        /// A web view on the page in front (the first, else the named one) moves to the address, or
        /// loads its source when none is given: Navigating, then Navigated unless cancelled.
        /// </summary>
        public static void Go(string url = null, string nameOrText = null) => Run(() =>
        {
            var page = ShowingPage();
            var web = nameOrText == null ? Elements(page).OfType<WebView>().First() : Find<WebView>(page, nameOrText);
            url = url ?? (web.Source as UrlWebViewSource)?.Url ?? "about:blank";
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
            web.SendNavigating(navigating);
            if (navigating.Cancel)
                return;
            (Platform.GetRenderer(web) as WebViewRenderer)?.Load(url);
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
        });

        /// <summary>Scrolls a ScrollView (the first on the page in front, else the named one) to its end.</summary>
        public static void Scroll(string nameOrText = null) => Run(() =>
        {
            var page = ShowingPage();
            var view = nameOrText == null ? Elements(page).OfType<ScrollView>().First() : Find<ScrollView>(page, nameOrText);
            view.SetScrolledPosition(0, Math.Max(0, view.ContentSize.Height - view.Height));
        });

        static void Tap(Element element)
        {
            if (element is Button button)
            {
                button.SendClicked();
                return;
            }
            if (element is InputView input)
            {
                Focus(input, true);
                return;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)e);
                    return;
                }
            }
            throw new InvalidOperationException($"{element.GetType().Name} {Text(element)} does not answer a tap");
        }

        static T Find<T>(Page page, string key) where T : Element
        {
            var element = Find(page, key);
            return element as T ?? throw new InvalidOperationException($"\"{key}\" is a {element.GetType().Name}, not a {typeof(T).Name}");
        }

        static Element Find(Page page, string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new InvalidOperationException("Which element? Give its name, its text or #N");
            if (key.StartsWith("#") && int.TryParse(key.Substring(1), out var number))
            {
                var lines = Lines(page);
                if (number < 1 || number > lines.Count)
                    throw new InvalidOperationException($"There is no #{number}");
                return lines[number - 1].Element;
            }
            var names = Names(page);
            var elements = Elements(page).ToList();
            return elements.FirstOrDefault(e => NameOf(e, names) == key)
                ?? elements.FirstOrDefault(e => string.Equals(Text(e), key, StringComparison.OrdinalIgnoreCase))
                ?? elements.FirstOrDefault(e => Text(e)?.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new InvalidOperationException($"Nothing on {page.GetType().Name} is named or reads \"{key}\"");
        }

        /// <summary>The visible elements under the element, in order.</summary>
        static IEnumerable<Element> Elements(Element element)
        {
            foreach (var child in element.LogicalChildren)
            {
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                yield return child;
                if (!(child is ListView))
                    foreach (var e in Elements(child))
                        yield return e;
            }
        }

        /// <summary>What a person sees and can use: buttons, inputs, lists, web views, tappable areas, texts.</summary>
        static List<(Element Element, string Line)> Lines(Page page)
        {
            var lines = new List<(Element, string)>();
            if (page == null)
                return lines;
            var names = Names(page);
            var tappables = new HashSet<Element>();
            foreach (var e in Elements(page))
            {
                var name = NameOf(e, names);
                name = name == null ? "" : name + " ";
                var underTap = Ancestors(e).Any(tappables.Contains);
                string line = null;
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    tappables.Add(e);
                    var inside = new[] { e }.Concat(Elements(e)).ToList();
                    var texts = inside.Where(i => !(i is Image)).Select(Text).Where(t => !string.IsNullOrEmpty(t)).ToList();
                    line = $"tap {name}\"{string.Join(" ", texts.Count > 0 ? texts : inside.Select(Text).Where(t => !string.IsNullOrEmpty(t)))}\"";
                }
                else if (e is Button button)
                    line = $"button {name}\"{button.Text}\"";
                else if (e is Entry entry)
                    line = $"entry {name}\"{entry.Text}\" ({entry.Placeholder}){(entry.IsPassword ? " password" : "")}";
                else if (e is Editor editor)
                    line = $"editor {name}\"{editor.Text}\" ({editor.Placeholder})";
                else if (e is Picker picker)
                    line = $"picker {name}\"{picker.Title}\" = \"{picker.SelectedItem}\" of {string.Join(" | ", picker.Items)}";
                else if (e is ListView list)
                    line = $"list {name}" + string.Concat(Rows(list).Select((row, i) => $"\n     [{i}] {row}"));
                else if (e is WebView web)
                {
                    var html = (web.Source as HtmlWebViewSource)?.Html ?? "";
                    var frames = Regex.Matches(html, "<iframe[^>]*\\ssrc\\s*=\\s*['\"]([^'\"]*)", RegexOptions.IgnoreCase).Select(m => "iframe " + m.Groups[1].Value);
                    var shown = new[] { (web.Source as UrlWebViewSource)?.Url ?? Regex.Replace(html, "(<[^>]*>|\\s)+", " ").Trim() }.Concat(frames).Where(t => t != "");
                    var hosts = string.Join(", ", CookieManager.Instance.Hosts);
                    line = $"web {name}{string.Join(" ", shown)}".TrimEnd() + $" (cookies: {(hosts == "" ? "none" : hosts)})";
                }
                else if (e is DatePicker date)
                    line = $"date {name}\"{date.Date.ToString(date.Format)}\"";
                else if (e is Frame)
                    line = $"frame {name}".TrimEnd();
                else if (e is ActivityIndicator indicator && indicator.IsRunning)
                    line = $"busy {name}".TrimEnd();
                else if (e is Label && !underTap && !string.IsNullOrEmpty(Text(e)))
                    line = $"label {name}\"{Text(e)}\"";
                if (line != null)
                    lines.Add((e, line + Rendered(e)));
            }
            return lines;
        }

        /// <summary>What the element's renderer set on its native view, or drew: nothing where it has none.</summary>
        static string Rendered(Element element)
        {
            switch (element is VisualElement visual ? Platform.GetRenderer(visual) : null)
            {
                case EntryRenderer entry:
                    var edit = entry.Control;
                    var border = edit.Background as GradientDrawable;
                    return $" [{(edit.SingleLine ? "single line" : "multi-line")}, text {edit.TextColor?.ToString() ?? "not set"}, "
                        + (border?.StrokeWidth > 0 ? $"border {border.StrokeWidth} px {border.StrokeColor}" : "no border")
                        + (edit.TransformationMethod is PasswordTransformationMethod ? ", masked]" : ", not masked]");
                case FrameRenderer frame:
                    var canvas = new Canvas(Bitmap.CreateBitmap((int)frame.Context.ToPixels(Math.Max(0, frame.Element.Width)), (int)frame.Context.ToPixels(Math.Max(0, frame.Element.Height)), Bitmap.Config.Argb8888));
                    frame.Draw(canvas);
                    return string.Concat(canvas.Drawn.OfType<(Path Path, Paint Paint)>().SelectMany(d => d.Path.RoundRects.Select(r => $" [outline {d.Paint.StrokeWidth} px {d.Paint.Color} radius {r.RadiusX} px]")));
                default:
                    return "";
            }
        }

        static IEnumerable<Element> Ancestors(Element element)
        {
            for (var e = element.Parent; e != null; e = e.Parent)
                yield return e;
        }

        static string Text(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text ?? (label.FormattedText == null ? null : string.Concat(label.FormattedText.Spans.Select(s => s.Text)));
                case Button button: return button.Text;
                case Entry entry: return string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                case Image image: return (image.Source as FileImageSource)?.File;
                default: return null;
            }
        }

        static List<string> Rows(ListView list)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            return Enumerable.Range(0, cells.Count).Select(i =>
            {
                switch (cells[i])
                {
                    case TextCell text: return string.IsNullOrEmpty(text.Detail) ? text.Text : text.Text + " - " + text.Detail;
                    case ViewCell view: return string.Join(" ", new[] { view.View }.Concat(Elements(view.View)).Select(Text).Where(t => !string.IsNullOrEmpty(t)));
                    default: return cells[i].BindingContext?.ToString();
                }
            }).ToList();
        }

        /// <summary>The page's fields that hold elements (x:Name fields and the like), by element.</summary>
        static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            for (var type = page.GetType(); type != typeof(Page); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(page) is Element element && !names.ContainsKey(element))
                        names[element] = field.Name.StartsWith("<") ? field.Name.Substring(1, field.Name.IndexOf('>') - 1) : field.Name;
            return names;
        }

        static string NameOf(Element element, Dictionary<Element, string> names)
        {
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            return names.TryGetValue(element, out var name) ? name : element.ClassId ?? element.AutomationId;
        }
    }

    /// <summary>An alert, action sheet or prompt that the app shows, and its answer.</summary>
    public sealed class Dialog
    {
        readonly bool anyText;
        readonly Action<string> result;

        internal Dialog(string kind, string title, string message, IEnumerable<string> buttons, bool anyText, Action<string> result)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => !string.IsNullOrEmpty(b)).ToList();
            this.anyText = anyText;
            this.result = result;
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public bool Answered { get; private set; }
        public string Reply { get; private set; }

        /// <summary>
        /// Presses the button with this text (or number, from 1); a prompt takes any text, and its
        /// cancel button's text cancels it. False when the answer fits no button.
        /// </summary>
        public bool Answer(string answer)
        {
            answer = answer.Trim();
            var button = Buttons.FirstOrDefault(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
            if (button == null && !anyText && int.TryParse(answer, out var number) && number >= 1 && number <= Buttons.Count)
                button = Buttons[number - 1];
            if (Answered || (button == null && !anyText))
                return false;
            Answered = true;
            Reply = button ?? answer;
            MainThread.Current.Post(_ => result(Reply), null);
            return true;
        }

        public override string ToString()
        {
            var texts = new[] { Title, Message }.Where(t => !string.IsNullOrWhiteSpace(t));
            return $"[{Kind}] {string.Join(": ", texts)}" + string.Concat(Buttons.Select((b, i) => $"  ({i + 1}) {b}"));
        }
    }
}
