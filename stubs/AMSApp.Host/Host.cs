// Stands in for the Android activity around the app (Xamarin.Forms' FormsApplicationActivity: LoadApplication,
// the lifecycle calls, the back key and the screen's touches) for a person at a terminal: it runs the main
// thread, shows the screen as text after each command and whenever the page or dialog changes, and turns typed
// commands into taps, typing, picks and toggles.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace AMSApp.Host
{
    public sealed class Host
    {
        private const string Help =
            "commands (N is a number shown on the screen):\n" +
            "  N | tap N        tap button, toolbar item, tab, row, tappable text; in a dialog, its button\n" +
            "  type N text      type text into entry, editor, search bar, editable web page (type text: answer a prompt)\n" +
            "  enter N          press the keyboard's return key in that field (Completed / search)\n" +
            "  pick N value     choose in a picker (text or number), date (yyyy-mm-dd), time (hh:mm), slider; pick N lists the choices\n" +
            "  toggle N         switch, check box, switch cell\n" +
            "  scroll N         next rows of a long list\n" +
            "  hold N           long-press a row of a list that takes it (the calendar's items and days)\n" +
            "  back             the back key\n" +
            "  menu             open or close the side menu\n" +
            "  show             show the screen again\n" +
            "  quit             leave the app";

        private readonly HostSettings _settings;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        private MainThread _main;
        private Dialogs _dialogs;
        private Screen _screen;
        private bool _quit;
        private bool _printDue;
        private string _printed = string.Empty;
        private string _printedSignature = string.Empty;
        private DateTime _commandAt = DateTime.UtcNow;
        private DateTime _watchUntil;
        private DateTime _lastLook;

        public Host(HostSettings settings)
        {
            _settings = settings;
        }

        public HostSettings Settings => _settings;

        public Application App { get; private set; }

        /// <summary>The main thread: what the app's platform services post to.</summary>
        public MainThread Main => _main;

        /// <summary>What the activity's LoadApplication does: this application becomes the current one and its main page is shown.</summary>
        public void LoadApplication(Application app)
        {
            // Unlike the activity's LoadApplication, which also sets up the platform's renderers
            // and shows the application's main page, this only makes the application current and
            // keeps it in App; the loop in Run draws the screen later, as text.
            Application.SetCurrentApplication(app);
            App = app;
        }

        /// <summary>
        /// Starts the main thread, runs onCreate there (the activity's OnCreate, which calls LoadApplication),
        /// then the application's start, and pumps the main thread until the app quits or input ends.
        /// </summary>
        public int Run(Action<Host> onCreate)
        {
            _main = new MainThread();
            HostPlatformServices services = FormsPlatform.Init(_main, _settings.DataFolder);
            services.QuitRequested += (s, e) => _quit = true;
            _dialogs = new Dialogs();
            _screen = new Screen(_settings, _dialogs);
            _main.Post(() =>
            {
                onCreate(this);
                if (App == null)
                    throw new InvalidOperationException("onCreate loaded no application");
                App.SendStart();
            });
            Console.WriteLine("AMS host: data in " + _settings.DataFolder + ", server " + _settings.ServerAddress + ". Type help for the commands.");
            var reader = new Thread(ReadInput) { IsBackground = true, Name = "input" };
            reader.Start();

            while (!_quit)
            {
                _main.RunOne(TimeSpan.FromMilliseconds(20));
                if (App == null)
                    continue;
                _screen.UpdateShownPages(App);
                DateTime now = DateTime.UtcNow;
                DateTime lastWork = _main.LastWork > _commandAt ? _main.LastWork : _commandAt;
                bool quiet = now - lastWork > TimeSpan.FromMilliseconds(300);
                if (_printDue)
                {
                    if (quiet || now - _commandAt > TimeSpan.FromSeconds(3))
                        Print();
                    continue;
                }
                if (_lines.TryTake(out string line))
                {
                    Execute(line.Trim());
                    continue;
                }
                if (quiet && now - _lastLook > TimeSpan.FromMilliseconds(500))
                {
                    _lastLook = now;
                    if (_screen.Signature(App) != _printedSignature)
                        Print();
                    else if (now < _watchUntil && _screen.Render(App) != _printed)
                        Print();
                }
            }
            // Leaving sends only the application's sleep: the activity's lifecycle would also send
            // resume when it comes back from a pause, but this host never pauses or resumes.
            App?.SendSleep();
            return 0;
        }

        private void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                _lines.Add(line);
            _lines.Add("quit");
        }

        private void Print()
        {
            _screen.UpdateShownPages(App);
            _printed = _screen.Render(App);
            _printedSignature = _screen.Signature(App);
            _printDue = false;
            Console.WriteLine();
            Console.Write(_printed);
            Console.Write("> ");
        }

        private void Execute(string line)
        {
            _commandAt = DateTime.UtcNow;
            _watchUntil = _commandAt.AddSeconds(10);
            _printDue = true;
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length == 0 ? "show" : words[0].ToLowerInvariant();
            try
            {
                if (int.TryParse(verb, out _))
                {
                    words = new[] { "tap", words[0] }.Concat(words.Skip(1)).ToArray();
                    verb = "tap";
                }
                switch (verb)
                {
                    case "help":
                    case "?":
                        Console.WriteLine(Help);
                        break;
                    case "show":
                        break;
                    case "quit":
                    case "exit":
                        _quit = true;
                        break;
                    case "back":
                        Back();
                        break;
                    case "menu":
                        Menu();
                        break;
                    case "type" when _dialogs.Current?.Prompt != null:
                        OpenDialog prompt = _dialogs.Current;
                        _dialogs.Close(prompt);
                        prompt.Answer(line.Substring(verb.Length).TrimStart());
                        break;
                    case "tap":
                        Get(words, "tap", t => t.Tap)();
                        break;
                    case "type":
                        Get(words, "type into", t => t.Type)(words.Length > 2 ? words[2] : string.Empty);
                        break;
                    case "enter":
                        Get(words, "press return in", t => t.Enter)();
                        break;
                    case "toggle":
                        Get(words, "toggle", t => t.Toggle)();
                        break;
                    case "scroll":
                        Get(words, "scroll", t => t.Scroll)();
                        break;
                    case "hold":
                        Get(words, "hold", t => t.Hold)();
                        break;
                    case "pick":
                        if (words.Length > 2)
                        {
                            Get(words, "pick in", t => t.Pick)(words[2]);
                        }
                        else
                        {
                            Target target = Find(words);
                            var choices = target.Choices?.Invoke();
                            if (choices == null)
                                throw new ArgumentException("give a value: pick N value");
                            for (int i = 0; i < choices.Count; i++)
                                Console.WriteLine("  " + (i + 1) + ". " + choices[i]);
                            _printDue = false;
                            Console.Write("> ");
                        }
                        break;
                    default:
                        throw new ArgumentException("no such command: " + verb + " (help lists them)");
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
            {
                Console.WriteLine("?? " + ex.Message);
                _printDue = false;
                Console.Write("> ");
            }
        }

        private Target Find(string[] words)
        {
            if (words.Length < 2 || !int.TryParse(words[1], out int number) || number < 1 || number > _screen.Targets.Count)
                throw new ArgumentException("give a number shown on the screen (1-" + _screen.Targets.Count + ")");
            return _screen.Targets[number - 1];
        }

        private T Get<T>(string[] words, string what, Func<Target, T> action) where T : Delegate
        {
            Target target = Find(words);
            return action(target) ?? throw new ArgumentException("cannot " + what + " [" + words[1] + "] " + target.Name);
        }

        /// <summary>The back key: the page in front may handle it; a modal page closes, a navigation page goes back.</summary>
        private void Back()
        {
            if (_dialogs.Current != null)
            {
                OpenDialog dialog = _dialogs.Current;
                _dialogs.Close(dialog);
                if (dialog.Alert != null)
                    dialog.Alert.SetResult(false);
                else if (dialog.Sheet != null)
                    dialog.Sheet.SetResult(dialog.Sheet.Cancel);
                else
                    dialog.Prompt.SetResult(null);
                return;
            }
            foreach (Page page in Screen.Chain(App))
            {
                // An open side menu (the drawer) closes first.
                if (page is FlyoutPage flyout && flyout.IsPresented)
                {
                    flyout.IsPresented = false;
                    return;
                }
            }
            // A page in front of others in its navigation stack goes back through its own GoBack (FPContentPage: its view
            // model may ask first, or keep the page; else the page removes itself), as the Android head's back does.
            Page front = Screen.Chain(App).LastOrDefault();
            IReadOnlyList<Page> stack = front?.Navigation.NavigationStack;
            if (front?.GetType().GetMethod("GoBack", Type.EmptyTypes) is MethodInfo goBack && stack.Count > 1 && stack[stack.Count - 1] == front)
            {
                goBack.Invoke(front, null);
                return;
            }
            Page root = Screen.Root(App);
            // When no page takes the back key, the activity on Android goes on to its own back
            // handling and leaves the app; here only a note is printed and the app keeps running.
            if (root != null && !root.SendBackButtonPressed())
                Console.WriteLine("(the first page: back would leave the app on a phone; quit leaves it here)");
        }

        private void Menu()
        {
            foreach (Page page in Screen.Chain(App))
            {
                switch (page)
                {
                    case FlyoutPage flyout:
                        flyout.IsPresented = !flyout.IsPresented;
                        return;
                    case Shell shell:
                        shell.FlyoutIsPresented = !shell.FlyoutIsPresented;
                        return;
                }
            }
            throw new ArgumentException("this page has no menu");
        }
    }
}
