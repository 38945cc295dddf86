// Stands in for the phone (Android host): starts the app as MainActivity does, shows the page on top as text and takes the user's commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.VersionTracking;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AppType = Calvovo.Mobile.App.Customer.App;
using ItemsView = Calvovo.Mobile.IServices.Common.Views.Controls.ItemsView;
using Switch = Xamarin.Forms.Switch;

namespace Calvovo.Host
{
    /// <summary>An alert, action sheet, prompt or fingerprint prompt open on the phone.</summary>
    public class Dialog
    {
        public string Kind { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public List<string> Buttons { get; set; }
        internal Action<string> Answer { get; set; }

        public override string ToString() =>
            $"!! {Kind} \"{Title}\": {Message} " + string.Join(" ", Buttons.Select(b => $"[{b}]")) + (Kind == "prompt" ? " (answer TEXT types it)" : "");
    }

    /// <summary>
    /// The phone. <see cref="Start"/> sets up the platform on the calling thread and starts the app;
    /// <see cref="Do"/> runs one command (see <see cref="Commands"/>) and returns the screen.
    /// </summary>
    public class Phone
    {
        public const string Commands =
            "tap NAME|TEXT | type NAME TEXT | pick NAME N | item NAME N [PART]|#GROUP | date NAME yyyy-mm-dd | time NAME HH:mm | scroll NAME | web NAME URL | back | answer BUTTON | " +
            "sensor on|off | network on|off | sleep | resume | wait SECONDS | screen | launch | quit";

        private const string Gallery = "gallery", DocumentPicker = "document picker";
        /// <summary>
        /// The phone's screen is fixed at 375 by 667 units, and pages, menus and scroll distances
        /// below come from it rather than from a real device's size or orientation.
        /// </summary>
        private static readonly Rectangle ScreenBounds = new Rectangle(0, 0, 375, 667);
        private static readonly FieldInfo ScopeNames = typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly ConditionalWeakTable<Element, object> tracked = new ConditionalWeakTable<Element, object>();
        private List<Page> shown = new List<Page>();
        private HostPlatformServices services;
        private bool syncing, syncAgain, asleep, closed;

        private Phone(string dataFolder)
        {
            DataFolder = dataFolder;
        }

        public string DataFolder { get; }
        public AppType App { get; private set; }
        public HostInitializer Initializer { get; private set; }
        public MainLoop Loop { get; private set; }

        /// <summary>Open dialogs, the last on top.</summary>
        public List<Dialog> Dialogs { get; } = new List<Dialog>();

        /// <summary>Addresses the app asked the phone to open (calls, mail, links).</summary>
        public List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Exceptions that escaped the app's code.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>
        /// How long the main loop must stay quiet (no work, no request in flight) before a command
        /// counts as done: longer than the half-second pauses the app takes before some navigations.
        /// </summary>
        public int QuietMs { get; set; } = 600;

        public bool Asleep => asleep;

        /// <summary>The page the user sees: the top modal page or the main page, down through navigation and tab pages.</summary>
        public Page TopPage => Chain().LastOrDefault();

        /// <summary>Sets up the platform on the calling thread, which becomes the main thread, and starts the app as MainActivity does.</summary>
        public static Phone Start(string dataFolder)
        {
            var phone = new Phone(dataFolder);
            phone.Boot();
            return phone;
        }

        private void Boot()
        {
            var previous = SynchronizationContext.Current;
            Directory.CreateDirectory(DataFolder);
            Log.FilePath = Path.Combine(DataFolder, "host.log");
            HttpWatch.Install();
            HostPlatform.Init();
            Loop = HostPlatform.Loop;
            services = HostPlatform.Services;
            Loop.Unhandled += Errors.Add;
            services.UriOpened += OpenedUris.Add;
            DependencyService.RegisterSingleton<IDeserializer>(new HostPropertyStore(Path.Combine(DataFolder, "properties.json")));
            ((VersionTrackingImplementation)CrossVersionTracking.Current).Folder = DataFolder;
            ((MediaImplementation)CrossMedia.Current).Folder = Path.Combine(DataFolder, "Pictures");
            MediaPicker.IsCaptureSupported = CrossMedia.Current.IsCameraAvailable;
            // Unlike the real gallery and document picker, these list the files of the Pictures
            // and Documents folders under the data folder as dialog buttons, and the gallery keeps
            // only the first file chosen.
            MediaPicker.Gallery = async title => (await PickFiles(Gallery, title, "Pictures"))?.FirstOrDefault();
            FilePicker.Documents = title => PickFiles(DocumentPicker, title, "Documents");
            Browser.Open = services.OpenUriAction;
            Microsoft.AppCenter.AppCenterLog.Logged += line => Log.Write(line);

            // Alerts, action sheets and prompts open no native dialog here. Each becomes a Dialog
            // entry that stays open until the answer command settles it, so the app's awaiting
            // call waits until then.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) => Open("alert", a.Title, a.Message,
                new[] { a.Accept, a.Cancel }, answer => a.SetResult(answer != null && answer == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) => Open("action sheet", a.Title, null,
                new[] { a.Destruction }.Concat(a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Cancel }), a.SetResult));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, a) => Open("prompt", a.Title, a.Message,
                new[] { a.Accept, a.Cancel }, answer => a.SetResult(answer == a.Cancel ? null : answer)));

            Initializer = new HostInitializer(DataFolder);
            // The fingerprint prompt is answered with one of these three buttons through the
            // answer command rather than by a real sensor.
            Initializer.DeviceCapability.PromptOpened += (reason, answer) => Open("fingerprint", "Fingerprint", reason,
                new[] { HostDeviceCapabilityService.Touch, HostDeviceCapabilityService.Fail, HostDeviceCapabilityService.Cancel }, answer);

            Launch();
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        /// <summary>The user opens the app: MainActivity starts anew on the same phone data.</summary>
        private void Launch()
        {
            closed = asleep = false;
            shown = new List<Page>();
            // MainActivity: Forms.Init, LoadApplication(new App(new AndroidInitializer())), then the version is tracked.
            App = new AppType(Initializer);
            CrossVersionTracking.Current.Track();

            App.DescendantAdded += (s, e) => Track(e.Element);
            App.ModalPushing += (s, e) => Track(e.Modal);
            App.ModalPushed += (s, e) => Sync();
            App.ModalPopped += (s, e) => Sync();
            App.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) { Track(App.MainPage); Sync(); }
            };
            Track(App.MainPage);
            Sync();
            App.SendStart();
            Settle();
        }

        /// <summary>Runs one command and returns the screen after it.</summary>
        public string Do(string command)
        {
            using var entered = Enter();
            var parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            var verb = parts.Length > 0 ? parts[0].ToLowerInvariant() : "screen";
            var name = parts.Length > 1 ? parts[1] : null;
            var rest = parts.Length > 2 ? parts[2] : null;
            var note = string.Empty;
            if (closed != (verb == "launch")) return closed ? "* the app is closed: launch opens it" : "? the app is open";
            try
            {
                switch (verb)
                {
                    case "launch": Launch(); break;
                    case "tap": Tap(FindTappable(command.Trim().Substring(parts[0].Length).Trim())); break;
                    case "type": TypeText(Find(name), rest ?? string.Empty); break;
                    case "pick": Pick(Find(name), Number(rest)); break;
                    case "item": Item(Find(name), rest); break;
                    case "date": SetDate(Find(name), DateTime.ParseExact(rest ?? string.Empty, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                    case "time": SetTime(Find(name), TimeSpan.ParseExact(rest ?? string.Empty, @"hh\:mm", CultureInfo.InvariantCulture)); break;
                    case "scroll": ScrollToEnd(Find(name)); break;
                    case "web": Navigate(Find(name) as WebView ?? throw new CommandException($"{name} is not a web view"), rest); break;
                    case "back": note = Back(); break;
                    case "answer": AnswerDialog(command.Trim().Substring(parts[0].Length).Trim()); break;
                    case "sensor": Initializer.DeviceCapability.SensorOn = OnOff(name); break;
                    case "network": ((Plugin.Connectivity.ConnectivityImplementation)CrossConnectivity.Current).SetConnected(OnOff(name)); break;
                    case "sleep": Sleep(); break;
                    case "resume": Resume(); break;
                    case "wait": Wait(TimeSpan.FromSeconds(double.Parse(name ?? "1", CultureInfo.InvariantCulture))); break;
                    case "screen": break;
                    default: return $"? unknown command '{verb}'. Commands: {Commands}";
                }
            }
            catch (CommandException ex)
            {
                note = "? " + ex.Message;
            }
            catch (Exception ex)
            {
                Errors.Add(ex);
                Log.Write("command failed " + ex);
                note = $"! {ex.GetType().Name}: {ex.Message}";
            }

            Settle();
            return (note.Length > 0 ? note + Environment.NewLine : string.Empty) + Screen();
        }

        /// <summary>Runs <paramref name="action"/> on the main loop (as app code runs), waits for it, then lets the app settle.</summary>
        public void Run(Func<Task> action, int timeoutMs = 60000)
        {
            using var entered = Enter();
            Task task = null;
            Exception thrown = null;
            Loop.Invoke(() => { try { task = action(); } catch (Exception ex) { thrown = ex; } });
            var watch = Stopwatch.StartNew();
            while (thrown == null && (task == null || !task.IsCompleted))
            {
                if (watch.ElapsedMilliseconds > timeoutMs) throw new TimeoutException("The app did not finish in time.");
                Loop.Pump(50);
            }

            if (thrown != null) ExceptionDispatchInfo.Capture(thrown).Throw();
            Settle();
            task.GetAwaiter().GetResult();
        }

        public void Run(Action action) => Run(() => { action(); return Task.CompletedTask; });

        /// <summary>Runs the main loop until it has been quiet for <see cref="QuietMs"/> with no request in flight.</summary>
        public void Settle(int maxMs = 30000)
        {
            using var entered = Enter();
            var watch = Stopwatch.StartNew();
            var lastWork = 0L;
            while (watch.ElapsedMilliseconds < maxMs)
            {
                if (Loop.Pump(20) || HttpWatch.InFlight > 0) lastWork = watch.ElapsedMilliseconds;
                else if (watch.ElapsedMilliseconds - lastWork >= QuietMs) break;
            }

            Sync();
        }

        /// <summary>Runs one piece of the main loop's work, or waits up to timeoutMs for one.</summary>
        public bool Pump(int timeoutMs)
        {
            using var entered = Enter();
            return Loop.Pump(timeoutMs);
        }

        /// <summary>Time passes on the phone: the main loop keeps running.</summary>
        public void Wait(TimeSpan time)
        {
            using var entered = Enter();
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < time) Loop.Pump(20);
        }

        public void Sleep()
        {
            using var entered = Enter();
            foreach (var page in Enumerable.Reverse(shown).ToList()) page.SendDisappearing();
            shown = new List<Page>();
            asleep = true;
            App.SendSleep();
        }

        public void Resume()
        {
            using var entered = Enter();
            asleep = false;
            Sync();
            App.SendResume();
        }

        /// <summary>The screen as text: the page on top, its visible named elements, the tab bar and open dialogs.</summary>
        public string Screen()
        {
            using var entered = Enter();
            var chain = Chain();
            var top = chain.LastOrDefault();
            if (closed) return "== (the app is closed) ==";
            if (top == null) return "== (no page) ==";

            var text = new StringBuilder();
            text.Append("== ").Append(top.GetType().Name);
            if (!string.IsNullOrEmpty(top.Title)) text.Append($" \"{top.Title}\"");
            if (App.MainPage.Navigation.ModalStack.Count > 0) text.Append(" (modal)");
            if (chain.Any(p => p.IsBusy)) text.Append(" (busy)");
            if (asleep) text.Append(" (asleep)");
            text.AppendLine(" ==");

            foreach (var (name, element) in Names(top)) Describe(text, name, element);

            foreach (var tabs in chain.OfType<CustomTabbedPage>())
            {
                foreach (var (title, menu) in new[] { ("tab bar", tabs.CustomTabMenu), ("menu", tabs.CustomExtendedMenu) })
                {
                    if (menu == null || !MenuShown(menu)) continue;
                    text.AppendLine($"-- {title} --");
                    foreach (var (name, element) in Names(tabs).Where(n => Root(n.Item2) == menu)) Describe(text, name, element);
                }
            }

            foreach (var dialog in Dialogs) text.AppendLine(dialog.ToString());
            return text.ToString().TrimEnd();
        }

        // ---- commands ----

        private void Tap(VisualElement element)
        {
            if (!element.IsEnabled) throw new CommandException($"{NameOf(element)} is disabled");
            switch (element)
            {
                // A tap calls the element's own handlers directly (Clicked, the toggle, SendTapped
                // or its Command) with no touch events and no hit testing, so whether another view
                // covers the element is never checked.
                case Button button: button.SendClicked(); return;
                case Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
            }

            if (TapRecognizers(element).Any()) { TapRecognizers(element).ToList().ForEach(t => t.SendTapped((View)element)); return; }

            if (Get(element, "Command") is ICommand command)
            {
                var parameter = Get(element, "CommandParameter");
                if (command.CanExecute(parameter)) command.Execute(parameter);
                return;
            }

            var inner = Descendants(element).OfType<View>().FirstOrDefault(v => v.IsEnabled && Visible(v) && (v is Button || TapRecognizers(v).Any()));
            if (inner == null) throw new CommandException($"{NameOf(element)} does not react to a tap");
            Tap(inner);
        }

        private void TypeText(VisualElement element, string text)
        {
            var input = element as InputView ?? Descendants(element).OfType<InputView>().FirstOrDefault(Visible);
            if (input == null) throw new CommandException($"{NameOf(element)} takes no text");
            if (!input.IsEnabled || input.IsReadOnly) throw new CommandException($"{NameOf(element)} is read-only");
            Edit(input, () => input.Text = text);
        }

        private void Pick(VisualElement element, int index)
        {
            var picker = element as Picker ?? throw new CommandException($"{NameOf(element)} is not a picker");
            if (index < 0 || index >= picker.Items.Count) throw new CommandException($"{NameOf(element)} has {picker.Items.Count} items");
            Edit(picker, () => picker.SelectedIndex = index);
        }

        private void SetDate(VisualElement element, DateTime date)
        {
            var picker = element as DatePicker ?? throw new CommandException($"{NameOf(element)} is not a date picker");
            Edit(picker, () => picker.Date = date);
        }

        private void SetTime(VisualElement element, TimeSpan time)
        {
            var picker = element as TimePicker ?? throw new CommandException($"{NameOf(element)} is not a time picker");
            Edit(picker, () => picker.Time = time);
        }

        /// <summary>The finger scrolls a web view or scroll view to its end (what the renderers report), or pulls a list down to refresh it.</summary>
        private void ScrollToEnd(VisualElement element)
        {
            switch (element)
            {
                // No finger gesture is simulated: the web view is told it moved one view height
                // (at least the screen height) further, the scroll view jumps to its content end,
                // and a list just starts refreshing.
                case ExtendedWebView web: web.OnScroll(0, web.ScrollPositionY + (int)Math.Max(web.Height, ScreenBounds.Height), true); break;
                case ScrollView scroll: scroll.SetScrolledPosition(0, Math.Max(0, scroll.ContentSize.Height - scroll.Height)); break;
                case ListView list when list.IsPullToRefreshEnabled: list.BeginRefresh(); break; // the finger pulls the list down
                default: throw new CommandException($"{NameOf(element)} does not scroll");
            }
        }

        /// <summary>As the keyboard or a picker dialog does: the control gets focus, takes the value, loses focus.</summary>
        private static void Edit(VisualElement element, Action change)
        {
            // No keyboard or picker dialog is shown; the value is written straight to the property
            // between the two focus changes.
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            change();
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        /// <summary>"N": the Nth row (or child); "N PART": the view named PART in row N's cell; "#G": group G's header.</summary>
        private void Item(VisualElement element, string what)
        {
            var words = (what ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (element is ListView grouped && grouped.IsGroupingEnabled && words.Length > 0 && words[0].StartsWith("#"))
            {
                var groups = ((ITemplatedItemsView<Cell>)grouped).TemplatedItems;
                var g = Number(words[0].Substring(1));
                if (g < 0 || g >= groups.Count) throw new CommandException($"{NameOf(element)} has {groups.Count} groups");
                Tap((groups.GetGroup(g).HeaderContent as ViewCell)?.View ?? throw new CommandException("that group header has no view"));
                return;
            }

            var index = Number(words.FirstOrDefault());
            if (element is ListView list)
            {
                var rows = Rows(list).ToList();
                if (index < 0 || index >= rows.Count) throw new CommandException($"{NameOf(element)} has {rows.Count} items");
                // The finger lands on the row's view: its own tap gesture takes the touch, else the list reports the row.
                var (group, row, _) = rows[index];
                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                var cell = list.IsGroupingEnabled ? items.GetGroup(group)[row] : items[row];
                if (words.Length > 1)
                {
                    var part = cell.FindByName<VisualElement>(words[1]);
                    if (part == null || !Visible(part)) throw new CommandException($"row {index} shows no {words[1]}");
                    Tap(part);
                    return;
                }

                if (cell is ViewCell viewCell && viewCell.View != null && TapRecognizers(viewCell.View).Any()) Tap(viewCell.View);
                else if (list.IsGroupingEnabled) list.NotifyRowTapped(group, row, cell);
                else list.NotifyRowTapped(row, cell);
                return;
            }

            var children = (element as Layout)?.Children.OfType<View>().Where(Visible).ToList()
                ?? throw new CommandException($"{NameOf(element)} is not a list");
            if (index < 0 || index >= children.Count) throw new CommandException($"{NameOf(element)} has {children.Count} items");
            Tap(children[index]);
        }

        private string Back()
        {
            var modals = App.MainPage.Navigation.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
            if (root.SendBackButtonPressed()) return string.Empty;
            // The back key that the app does not handle finishes MainActivity: the app sleeps and is closed.
            Sleep();
            closed = true;
            Dialogs.Clear();
            return "* the app did not handle back: the activity finishes and the app is closed";
        }

        private void AnswerDialog(string answer)
        {
            var dialog = Dialogs.LastOrDefault() ?? throw new CommandException("no dialog is open");
            // The document picker takes several names, separated by commas.
            var buttons = (dialog.Kind == DocumentPicker ? answer.Split(',') : new[] { answer })
                .Select(a => dialog.Buttons.FirstOrDefault(b => string.Equals(b, a.Trim(), StringComparison.OrdinalIgnoreCase))).ToList();
            if (buttons.Contains(null) && dialog.Kind != "prompt") throw new CommandException($"the {dialog.Kind} has no button '{answer}'");
            Dialogs.Remove(dialog);
            dialog.Answer(buttons.Contains(null) ? answer : string.Join(",", buttons));
        }

        /// <summary>The phone's gallery or document picker: a dialog listing the files of a folder in the phone's data; Cancel gives null.</summary>
        private Task<IEnumerable<FileResult>> PickFiles(string kind, string title, string folderName)
        {
            var folder = Path.Combine(DataFolder, folderName);
            Directory.CreateDirectory(folder);
            var picked = new TaskCompletionSource<IEnumerable<FileResult>>();
            Open(kind, title, $"files in {folder}", Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).Append("Cancel"),
                answer => picked.SetResult(answer == "Cancel" ? null : answer.Split(',').Select(n => new FileResult(Path.Combine(folder, n))).ToList()));
            return picked.Task;
        }

        private void Open(string kind, string title, string message, IEnumerable<string> buttons, Action<string> answer)
        {
            Dialogs.Add(new Dialog { Kind = kind, Title = title, Message = message, Buttons = buttons.Where(b => b != null).ToList(), Answer = answer });
        }

        // ---- what the renderers do ----

        /// <summary>A renderer exists for every element shown: it is platform-enabled, and the custom controls get what their renderers give them.</summary>
        private void Track(Element root)
        {
            if (root == null) return;
            foreach (var element in new[] { root }.Concat(Descendants(root)).ToList())
            {
                if (element is VisualElement visual && !visual.IsPlatformEnabled) visual.IsPlatformEnabled = true;
                if (tracked.TryGetValue(element, out _)) continue;
                tracked.Add(element, null);

                switch (element)
                {
                    case NavigationPage navigation:
                        navigation.Pushed += (s, e) => Sync();
                        navigation.Popped += (s, e) => Sync();
                        navigation.PoppedToRoot += (s, e) => Sync();
                        break;
                    case CustomTabbedPage tabs:
                        tabs.CurrentPageChanged += (s, e) => Sync();
                        Track(tabs.CustomTabMenu);
                        Track(tabs.CustomExtendedMenu);
                        break;
                    case TabbedPage tabs:
                        tabs.CurrentPageChanged += (s, e) => Sync();
                        break;
                    case PlainLabel label:
                        label.MeasureTextHeight = width => TextHeight(label, width);
                        break;
                    case WebView web:
                        // Scripts are only logged: unlike a real web view, nothing runs and every
                        // evaluation yields an empty string.
                        if (web is ExtendedWebView extended) extended.EvaluateJavascript = script => { Log.Write("web view script " + script); return Task.FromResult(string.Empty); };
                        web.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(web);
                            if (e.PropertyName == PdfWebView.UriProperty.PropertyName) OpenPdf(web as PdfWebView);
                        };
                        Load(web);
                        OpenPdf(web as PdfWebView);
                        break;
                }
            }
        }

        /// <summary>PlainLabelRenderer measures the wrapped text; here a character is half the font size wide and a line 1.2 times it high.</summary>
        private static int TextHeight(Label label, double width)
        {
            var size = label.FontSize > 0 ? label.FontSize : 14;
            // A label without a font size counts as 14. For example, size 14 and width 140 give 20
            // characters a line; a 45-character line takes (45 + 19) / 20 = 3 lines, so the height
            // is ceil(3 × 14 × 1.2) = 51.
            var perLine = Math.Max(1, (int)(width / (size / 2)));
            var lines = (label.Text ?? string.Empty).Split('\n').Sum(line => Math.Max(1, (line.Length + perLine - 1) / perLine));
            return (int)Math.Ceiling(lines * size * 1.2);
        }

        /// <summary>
        /// The web view loads its source: the page starts (Navigating) and finishes (Navigated). As on
        /// Android, HTML without a base address raises neither.
        /// </summary>
        private void Load(WebView web)
        {
            var url = web.Source is UrlWebViewSource u ? u.Url : (web.Source as HtmlWebViewSource)?.BaseUrl;
            if (web.Source is HtmlWebViewSource html) Console.WriteLine($"* web view {NameOf(web)} shows HTML ({html.Html?.Length ?? 0} characters)");
            if (string.IsNullOrEmpty(url)) return;
            Console.WriteLine($"* web view {NameOf(web)} loads {url}");
            // The web view renderer sends these headers with the load (all requests', then this address's).
            var headers = (web as ExtendedWebView)?.HeadersForUrls?.Where(h => h.Key == "HeadersForAllRequests" || h.Key == url).SelectMany(h => h.Value).ToList();
            if (headers?.Count > 0) Console.WriteLine($"* web view {NameOf(web)} sends headers " + string.Join(", ", headers.Select(h => $"{h.Key}: {h.Value}")));
            // Nothing is fetched; the load is only announced on the console, and Navigate raises
            // Navigating and Navigated later on the main loop.
            Device.BeginInvokeOnMainThread(() => Navigate(web, url));
        }

        /// <summary>The user follows a link (or a page loads): Navigating, and unless the app cancels it, Navigated.</summary>
        private void Navigate(WebView web, string url)
        {
            if (string.IsNullOrWhiteSpace(url)) throw new CommandException("web NAME URL");
            var source = new UrlWebViewSource { Url = url };
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
            web.SendNavigating(navigating);
            if (navigating.Cancel) { Console.WriteLine($"* web view {NameOf(web)}: the app stopped {url}"); return; }
            // Navigated always reports Success here, whereas a real web view can also report
            // Failure, Timeout or Cancel.
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
        }

        /// <summary>PdfWebViewRenderer hands the file to the phone's PDF viewer and reports a finished navigation.</summary>
        private void OpenPdf(PdfWebView pdf)
        {
            if (pdf == null || !pdf.IsVisible || string.IsNullOrWhiteSpace(pdf.Uri)) return;
            Console.WriteLine($"* phone opens the PDF viewer with {pdf.Uri}");
            // No viewer opens: the address goes to the console, and the view gets a successful
            // navigation with neither source nor URL.
            pdf.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, null, null, WebNavigationResult.Success));
        }

        /// <summary>
        /// The platform lays out pages as they come on screen and sends Appearing and Disappearing
        /// (Xamarin.Forms leaves both to the renderers).
        /// </summary>
        private void Sync()
        {
            if (asleep || App == null) return;
            if (syncing) { syncAgain = true; return; }
            syncing = true;
            try
            {
                do
                {
                    syncAgain = false;
                    var chain = Chain();
                    foreach (var page in Enumerable.Reverse(shown).Where(p => !chain.Contains(p)).ToList()) page.SendDisappearing();
                    var added = chain.Where(p => !shown.Contains(p)).ToList();
                    shown = chain;
                    foreach (var page in added)
                    {
                        // Only a page that has no size yet is laid out, always to the full fixed
                        // screen bounds, and no later change of screen size is simulated.
                        if (page.Width <= 0) page.Layout(ScreenBounds);
                        if (page is CustomTabbedPage tabs) LayOutMenus(tabs);
                        page.SendAppearing();
                    }
                } while (syncAgain);
            }
            finally
            {
                syncing = false;
            }
        }

        /// <summary>CustomTabbedPageRenderer: the tab menu docked at the bottom, the extended menu over the page, parked one page-height down.</summary>
        private void LayOutMenus(CustomTabbedPage tabs)
        {
            var extended = tabs.CustomExtendedMenu;
            if (extended != null && extended.Width <= 0)
            {
                extended.Layout(ScreenBounds);
                extended.TranslationY = ScreenBounds.Height;
            }

            var menu = tabs.CustomTabMenu;
            if (menu != null && menu.Width <= 0)
            {
                var height = menu.Measure(ScreenBounds.Width, ScreenBounds.Height).Minimum.Height;
                height = height > 0 ? height : 49;
                menu.Layout(new Rectangle(0, ScreenBounds.Height - height, ScreenBounds.Width, height));
            }
        }

        private static bool MenuShown(View menu) => menu.IsVisible && (menu.Height > 0 ? menu.TranslationY < menu.Height : menu.TranslationY <= 0);

        // ---- reading the screen ----

        private List<Page> Chain()
        {
            var chain = new List<Page>();
            var main = App?.MainPage;
            if (main == null) return chain;
            var modals = main.Navigation.ModalStack;
            for (var page = modals.Count > 0 ? modals[modals.Count - 1] : main; page != null && !chain.Contains(page); page = (page as IPageContainer<Page>)?.CurrentPage)
                chain.Add(page);
            return chain;
        }

        /// <summary>The names the page's XAML gave, in document order.</summary>
        private static IEnumerable<(string, VisualElement)> Names(Page page)
        {
            var names = NameScope.GetNameScope(page) is NameScope scope ? ScopeNames.GetValue(scope) as Dictionary<string, object> : null;
            return names == null
                ? Enumerable.Empty<(string, VisualElement)>()
                : names.Where(n => n.Value is VisualElement).Select(n => (n.Key, (VisualElement)n.Value)).ToList();
        }

        private VisualElement Find(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new CommandException("which element? (a name on the screen)");
            foreach (var page in Enumerable.Reverse(Chain()))
            {
                var found = Names(page).Where(n => n.Item1 == name).Select(n => n.Item2).FirstOrDefault();
                if (found == null) continue;
                if (!Visible(found)) throw new CommandException($"{name} is not visible");
                return found;
            }

            throw new CommandException($"no element named {name} on this screen");
        }

        /// <summary>A name, or else a text shown on the page (its label or button, or the nearest tappable view holding it).</summary>
        private VisualElement FindTappable(string nameOrText)
        {
            var chain = Chain();
            if (chain.Any(p => Names(p).Any(n => n.Item1 == nameOrText))) return Find(nameOrText);
            var menus = chain.OfType<CustomTabbedPage>().SelectMany(t => new View[] { t.CustomTabMenu, t.CustomExtendedMenu }).Where(m => m != null && MenuShown(m));
            var shownText = chain.Skip(chain.Count - 1).Cast<Element>().Concat(menus)
                .SelectMany(root => Descendants(root))
                .SelectMany(e => e is ListView list ? new[] { e }.Concat(RowViews(list).SelectMany(v => new[] { v }.Concat(Descendants(v)))) : new[] { e })
                .OfType<VisualElement>()
                .FirstOrDefault(e => (e as Label)?.Text == nameOrText || (e as Label)?.FormattedText?.ToString() == nameOrText || (e as Button)?.Text == nameOrText);
            if (shownText == null || !Visible(shownText)) throw new CommandException($"no element named {nameOrText} and no text \"{nameOrText}\" on this screen");
            for (Element e = shownText; e != null && !(e is Page); e = e.Parent)
                if (e is Button || e is View v && (TapRecognizers(v).Any() || Get(v, "Command") is ICommand)) return (VisualElement)e;
            return shownText;
        }

        /// <summary>Visible up to its page; a custom tab menu's content only while that menu is shown.</summary>
        private static bool Visible(Element element)
        {
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (e is VisualElement visual && !visual.IsVisible) return false;
                if (e.Parent == null && e is View root && !MenuShown(root)) return false;
            }

            return true;
        }

        private static Element Root(Element element)
        {
            while (element.Parent != null) element = element.Parent;
            return element;
        }

        private void Describe(StringBuilder text, string name, VisualElement element)
        {
            if (!Visible(element)) return;
            var value = Value(element);
            if (value == null) return;
            if (!element.IsEnabled && !(element is Label)) value += " (disabled)";
            text.Append("  ").Append(name).Append(": ").AppendLine(value);
            if ((element as ListView ?? InnerList(element)) is ListView list)
                foreach (var (group, index, row) in Rows(list, withHeaders: true).Take(30)) text.AppendLine((index < 0 ? $"    #{group} " : "    - ") + row);
            else if (element is Layout layout && (element is ItemsView || BindableLayout.GetItemsSource(layout) != null))
                foreach (var child in layout.Children.OfType<View>().Where(Visible).Take(30)) text.AppendLine("    - " + Texts(child));
        }

        private string Value(VisualElement element)
        {
            switch (element)
            {
                case Label label:
                    var labelText = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrEmpty(labelText) ? null : $"label {Quote(labelText)}" + (TapRecognizers(label).Any() ? " [tap]" : string.Empty);
                case Button button: return $"button {Quote(button.Text)}";
                case Entry entry: return $"entry {Quote(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text)} (placeholder {Quote(entry.Placeholder)})";
                case Editor editor: return $"editor {Quote(editor.Text)} (placeholder {Quote(editor.Placeholder)})";
                case Picker picker: return $"picker {Quote(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null)} ({picker.Items.Count} items: {string.Join(" | ", picker.Items.Take(15))})";
                case DatePicker date: return $"date {date.Date:yyyy-MM-dd}";
                case TimePicker time: return $"time {time.Time:hh\\:mm}";
                case Switch toggle: return $"switch {(toggle.IsToggled ? "on" : "off")}";
                case CheckBox check: return $"checkbox {(check.IsChecked ? "on" : "off")}";
                case ActivityIndicator busy: return busy.IsRunning ? "busy indicator" : null;
                case ListView list: return $"list ({Rows(list).Count()} items)";
                case PdfWebView pdf: return $"pdf view {Quote(pdf.Uri)}";
                case WebView web: return $"web view {(web.Source is UrlWebViewSource u ? u.Url : web.Source is HtmlWebViewSource ? "(html)" : "(empty)")}";
            }

            if (Has(element, "InputText"))
            {
                var input = Get(element, "InputText") as string;
                var field = $"field {Quote(Get(element, "LabelText") as string)}: " +
                    Quote(Get(element, "IsPassword") is true && !string.IsNullOrEmpty(input) ? new string('*', input.Length) : input);
                var error = Get(element, "ErrorText") as string;
                return string.IsNullOrEmpty(error) ? field : $"{field} error {Quote(error)}";
            }

            if (element is Layout layout && (element is ItemsView || BindableLayout.GetItemsSource(layout) != null))
                return $"items ({layout.Children.OfType<View>().Count(Visible)})";

            if (InnerList(element) is ListView inner) return $"list ({Rows(inner).Count()} items)";

            var tappable = TapRecognizers(element).Any() || Get(element, "Command") is ICommand || Descendants(element).OfType<View>().Any(v => Visible(v) && TapRecognizers(v).Any());
            if (Get(element, "Text") is string ownText)
                return $"{element.GetType().Name} {Quote(ownText)}" + (Get(element, "IsSelected") is true ? " (selected)" : string.Empty) + (Get(element, "IsToggled") is bool on ? (on ? " on" : " off") : string.Empty) + (tappable ? " [tap]" : string.Empty);
            return tappable ? $"[tap] {Texts(element)}".TrimEnd() : null;
        }

        /// <summary>A custom control with its own ItemsSource that shows it in a list inside.</summary>
        private static ListView InnerList(VisualElement element) =>
            element is Layout && !(element is ItemsView) && Has(element, "ItemsSource") ? Descendants(element).OfType<ListView>().FirstOrDefault() : null;

        /// <summary>The rows of a list: (group, row in group, text).</summary>
        private static IEnumerable<(int, int, string)> Rows(ListView list, bool withHeaders = false)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
            {
                for (var i = 0; i < items.Count; i++) yield return (0, i, CellText(items[i]));
                yield break;
            }

            for (var g = 0; g < items.Count; g++)
            {
                var group = items.GetGroup(g);
                if (withHeaders && group.HeaderContent != null) yield return (g, -1, CellText(group.HeaderContent));
                for (var i = 0; i < group.Count; i++) yield return (g, i, CellText(group[i]));
            }
        }

        /// <summary>The views of a list's rows, which the finger can touch too.</summary>
        private static IEnumerable<Element> RowViews(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var cells = list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).SelectMany(g => items.GetGroup(g)) : items;
            return cells.OfType<ViewCell>().Where(c => c.View != null).Select(c => (Element)c.View);
        }

        private static string CellText(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell: return string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : $"{textCell.Text} / {textCell.Detail}";
                case ViewCell viewCell when viewCell.View != null:
                    var texts = Texts(viewCell.View);
                    return texts.Length > 0 ? texts : cell.BindingContext?.ToString();
                default: return cell.BindingContext?.ToString();
            }
        }

        /// <summary>The texts of the visible labels and buttons inside a view.</summary>
        private static string Texts(Element element)
        {
            var texts = new[] { element }.Concat(Descendants(element))
                .Where(e => Visible(e))
                .Select(e => e is Label l ? l.FormattedText?.ToString() ?? l.Text : (e as Button)?.Text)
                .Where(t => !string.IsNullOrWhiteSpace(t))
                .Take(8)
                .Select(t => t.Replace("\n", " ").Trim());
            return string.Join(" | ", texts);
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child)) yield return descendant;
            }
        }

        private static IEnumerable<TapGestureRecognizer> TapRecognizers(VisualElement element) =>
            (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>() ?? Enumerable.Empty<TapGestureRecognizer>();

        private string NameOf(Element element)
        {
            for (var page = element.Parent; page != null; page = page.Parent)
            {
                if (!(page is Page)) continue;
                var name = Names((Page)page).Where(n => n.Item2 == element).Select(n => n.Item1).FirstOrDefault();
                if (name != null) return name;
            }

            return element.GetType().Name;
        }

        private static string Quote(string text)
        {
            if (text == null) return "\"\"";
            text = text.Replace("\r", string.Empty).Replace("\n", " / ");
            return "\"" + (text.Length > 200 ? text.Substring(0, 200) + "..." : text) + "\"";
        }

        private static PropertyInfo Property(object target, string name) =>
            target.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);

        private static bool Has(object target, string name) => Property(target, name) != null;

        private static object Get(object target, string name) => Property(target, name)?.GetValue(target);

        private static int Number(string text) => int.TryParse(text, out var n) ? n : throw new CommandException("a number is needed");

        private static bool OnOff(string text) => text == "on" ? true : text == "off" ? false : throw new CommandException("on or off?");

        /// <summary>
        /// Makes this phone the one running (its platform, application, and the calling thread as its
        /// main thread) until disposed, when the thread gets back its own synchronization context.
        /// </summary>
        private IDisposable Enter()
        {
            var previous = SynchronizationContext.Current;
            if (Device.PlatformServices != services) Device.PlatformServices = services;
            if (App != null && Application.Current != App) Application.Current = App;
            Loop.Attach();
            return new Restore(() => SynchronizationContext.SetSynchronizationContext(previous));
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action action;
            public Restore(Action action) { this.action = action; }
            public void Dispose() => action();
        }

        private class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }
    }

    /// <summary>Counts the app's HTTP requests in flight (the runtime's diagnostic events), so a command waits for its answers.</summary>
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static int inFlight;
        private static int installed;

        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Install()
        {
            if (Interlocked.Exchange(ref installed, 1) == 0) DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }
    }
}
