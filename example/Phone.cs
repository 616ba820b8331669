// The example host's part: what a phone's platform code does for ValroNia. It runs the app on one UI thread (a single-threaded
// SynchronizationContext), creates App, shows App.MainPage and raises Appearing, and acts as a person on the current page.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media;
using SignaturePad.Forms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;

namespace ValroNia.Example
{
    public sealed class Phone : SynchronizationContext, IDisposable, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        readonly BlockingCollection<Action> queue = new();
        readonly List<string> events = new();
        readonly IDisposable listening;
        int work, http;   // callbacks queued or running plus async void handlers not finished; HTTP requests in flight

        public Phone(string platform = Device.Android, double width = 411, double height = 823)
        {
            listening = DiagnosticListener.AllListeners.Subscribe(this);
            new Thread(() => { SetSynchronizationContext(this); foreach (var a in queue.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            Do(() =>
            {
                Device.RuntimePlatform = platform;
                BrilelinGlobals.g_ScreenWidth = width;
                BrilelinGlobals.g_ScreenHeight = height;
                Page.AlertRequested = (title, message, accept, cancel) => { events.Add("alert: " + title + " / " + message); return Task.FromResult(true); };
                new App().MainPage.SendAppearing();
            });
        }

        public Page CurrentPage => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() ?? ((NavigationPage)Application.Current.MainPage).CurrentPage;

        // Runs one command as a person would, waits until the app is idle, and returns what changed on the screen.
        public string Run(string line)
        {
            var words = Words(line);
            var before = Show().Split('\n');
            string said = null;
            Do(() => said = Command(words[0], words.Skip(1).ToArray()));
            var after = Show().Split('\n');
            var changed = after[0] != before[0] ? after : Minus(after, before).Concat(Minus(before, after).Select(l => "(gone) " + l));
            return string.Join("\n", new[] { said }.Concat(changed).Where(l => l != null));
        }

        // The lines of one screen that the other has not (each line counted as often as it stands).
        static IEnumerable<string> Minus(string[] lines, string[] other)
        {
            var left = other.ToList();
            foreach (var line in lines) if (!left.Remove(line)) yield return line;
        }

        string Command(string verb, string[] args)
        {
            switch (verb)
            {
                case "show": return Show();
                case "tap": return Tap(string.Join(" ", args)) ? null : "not found: " + string.Join(" ", args);
                case "enter":
                    var entry = Near<InputView>(args[0]);
                    if (entry == null) return "not found: " + args[0];
                    entry.Focus();
                    entry.Text = string.Join(" ", args.Skip(1));
                    entry.Unfocus();
                    return null;
                case "pick":
                    if (!Tap(args[0])) return "not found: " + args[0];
                    if (!Tap(string.Join(" ", args.Skip(1)))) return "not found: " + string.Join(" ", args.Skip(1));
                    if (SfPopupLayout.OpenPopups.Count > 0) Tap("OK");
                    return null;
                case "sign":
                    var pad = Visible(CurrentPage).OfType<SignaturePadView>().FirstOrDefault();
                    pad?.SendStroke(10, 10, 60, 40, 120, 15, 180, 45);
                    return pad == null ? "no signature pad" : null;
                case "photo": CrossMedia.PutPhoto(args[0]); return null;
                case "back": Application.Current.MainPage.SendBackButtonPressed(); return null;
                default: return "commands: show, tap TEXT, enter LABEL TEXT, pick LABEL OPTION, sign, photo FILE, back, quit";
            }
        }

        // The current page and each open popup, one line per visible text, value or button.
        public string Show()
        {
            var lines = new List<string> { "== " + CurrentPage.GetType().Name + (string.IsNullOrEmpty(CurrentPage.Title) ? "" : ": " + CurrentPage.Title) };
            lines.AddRange(Visible(CurrentPage).Select(Text).Where(t => !string.IsNullOrWhiteSpace(t)));
            foreach (var popup in SfPopupLayout.OpenPopups)
            {
                lines.Add("-- popup" + (string.IsNullOrEmpty(popup.PopupView.HeaderTitle) ? "" : ": " + popup.PopupView.HeaderTitle));
                lines.AddRange(popup.PopupView.LogicalChildren.SelectMany(Visible).Select(Text).Where(t => !string.IsNullOrWhiteSpace(t)));
            }
            lock (events) { lines.AddRange(events); events.Clear(); }
            return string.Join("\n", lines);
        }

        static string Text(Element e) => e switch
        {
            BrilelinIconLabel i => null,
            BrilelinImageButton i => "(picture)",
            BrilelinVideo.VideoPlayer v => "(video " + v.Status + " " + (v.Source as BrilelinVideo.UriVideoSource)?.Uri + ")",
            Syncfusion.SfImageEditor.XForms.SfImageEditor i => "(image " + System.IO.Path.GetFileName((i.Source as FileImageSource)?.File) + ")",
            BrilelinButton b when string.IsNullOrEmpty(b.BrilelinLabelText) && !string.IsNullOrEmpty(b.BrilelinIconString) => "(" + b.BrilelinIconString.Replace("-primary", "") + ")",
            BrilelinCheckBox c => (c.BrilelinCheckValue == "true" ? "[x] " : "[ ] ") + c.BrilelinTitle,
            Label l => l.Text?.Replace("\r", "").Trim(),
            Button b => "[" + b.Text + "]",
            InputView i => "«" + i.Text + "»",
            _ => null
        };

        static IEnumerable<Element> Visible(Element e)
        {
            if (e is VisualElement v && !v.IsVisible || e is PopupView) yield break;
            yield return e;
            if (e is BrilelinCheckBox) yield break;
            foreach (var c in e.LogicalChildren) foreach (var d in Visible(c)) yield return d;
        }

        // Where a finger lands: the open popups first (newest first), then the page.
        IEnumerable<Element> Screen() =>
            SfPopupLayout.OpenPopups.Reverse().SelectMany(p => p.PopupView.LogicalChildren.SelectMany(Visible)).Concat(Visible(CurrentPage));

        bool Tap(string text)
        {
            var target = Screen().FirstOrDefault(e => Text(e) is string t && (t == text || t.Trim('[', ']', '«', '»', '(', ')') == text || t.EndsWith("] " + text)));
            var ancestors = new List<Element>();
            for (var e = target; e != null; e = e.Parent) ancestors.Add(e);
            // A label that is not tappable itself names what stands beside it in its grid row (a document's camera button, a check box).
            var row = target?.Parent is Grid grid ? grid.Children.Where(c => c != target && Equals(c.GetValue(Grid.RowProperty), target.GetValue(Grid.RowProperty))).SelectMany(Visible) : [];
            foreach (var e in ancestors.Concat(row))
            {
                switch (e)
                {
                    case Button b: b.SendClicked(); return true;
                    case SfButton b: b.SendClicked(); return true;
                    case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                        return true;
                }
            }
            return false;
        }

        // The input field that belongs to a label: the first one found under the label's nearest ancestor that holds one.
        T Near<T>(string label) where T : Element
        {
            for (var e = Screen().FirstOrDefault(x => Text(x) == label); e != null; e = e.Parent)
                if (Visible(e).OfType<T>().FirstOrDefault() is T found) return found;
            return null;
        }

        static string[] Words(string line)
        {
            var parts = line.Trim().Split('"');
            return parts.SelectMany((p, i) => i % 2 == 1 ? new[] { p } : p.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
        }

        // Runs an action on the UI thread and waits until the app is idle: nothing queued or running, no async handler
        // unfinished and no request in flight, for 50 ms in a row.
        public void Do(Action action)
        {
            Post(_ => action(), null);
            var quiet = 0;
            for (var watch = Stopwatch.StartNew(); quiet < 5 && watch.Elapsed.TotalSeconds < 60; Thread.Sleep(10))
                quiet = Volatile.Read(ref work) == 0 && Volatile.Read(ref http) == 0 ? quiet + 1 : 0;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref work);
            queue.Add(() =>
            {
                try { d(state); }
                catch (Exception e) { lock (events) events.Add("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim()); }
                finally { Interlocked.Decrement(ref work); }
            });
        }

        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override void OperationStarted() => Interlocked.Increment(ref work);
        public override void OperationCompleted() => Interlocked.Decrement(ref work);
        public override SynchronizationContext CreateCopy() => this;

        public void OnNext(DiagnosticListener listener) { if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this); }
        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref http);
            else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref http);
        }
        public void OnCompleted() { }
        public void OnError(Exception error) { }

        public void Dispose() { listening.Dispose(); queue.CompleteAdding(); }
    }
}
