/*
 * Builds indented debug text as a tree of entries: Log makes an entry from any value, RecursiveLog
 * makes one from a view and all the views below it, and AddSubLog or AddSubLogs hang further
 * entries under an entry. Only the top entry carries the caller's file, line, member and name.
 * ToString walks the tree depth first, so WriteToDebug prints an entry with everything beneath it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    /// <summary>
    /// One debug log entry (where it was written and what), with entries nested under it; the
    /// text shows each nested entry indented one level below its parent.
    /// </summary>
    public class DebugLog
    {
        private readonly string _text;
        private readonly List<DebugLog> _subLogs = new List<DebugLog>();

        private DebugLog(string text)
        {
            _text = text;
        }

        /// <summary>
        /// A sequence is logged as its items joined by commas. With writeToDebug the entry goes to
        /// the debug output at once.
        /// </summary>
        public static DebugLog Log(
            object obj,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "",
            bool writeToDebug = false)
        {
            string value;
            // A string is an IEnumerable of chars, so it is excluded here; otherwise its
            // characters would be joined as "a, b, c" instead of kept whole.
            if (obj is IEnumerable sequence && !(obj is string))
            {
                // Null items show as "null", e.g. a list of 1, null and 3 gives "1, null, 3".
                value = string.Join(", ", sequence.Cast<object>().Select(x => x?.ToString() ?? "null"));
            }
            else
            {
                value = obj?.ToString() ?? "null";
            }

            var log = new DebugLog(GetPrefix(file, member, line, name) + value);
            if (writeToDebug)
            {
                log.WriteToDebug();
            }

            return log;
        }

        /// <summary>
        /// The view (type, StyleId, bounds, visibility) with an entry per child view below it,
        /// down the whole tree.
        /// </summary>
        public static DebugLog RecursiveLog(
            View view,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            var log = new DebugLog(GetPrefix(file, member, line, name) + Describe(view));
            log.AddChildren(view);
            return log;
        }

        /// <summary>
        /// Entries for child views carry no caller prefix; only the top entry from RecursiveLog has
        /// one.
        /// </summary>
        private static DebugLog ViewLog(View view)
        {
            var log = new DebugLog(Describe(view));
            log.AddChildren(view);
            return log;
        }

        private void AddChildren(View view)
        {
            if (view == null)
            {
                return;
            }

            // Only children that are views are followed, and other logical children are left out.
            // Each child recurses through ViewLog, so the tree is walked down to its leaves.
            foreach (var child in ((IElementController)view).LogicalChildren.OfType<View>())
            {
                _subLogs.Add(ViewLog(child));
            }
        }

        private static string Describe(View view)
        {
            if (view == null)
            {
                return "null";
            }

            return $"{view.GetType().Name} {view.StyleId} {view.Bounds} IsVisible={view.IsVisible}";
        }

        private static string GetPrefix(string file, string member, int line, string name)
        {
            var prefix = new StringBuilder();
            if (!string.IsNullOrEmpty(file))
            {
                prefix.Append(System.IO.Path.GetFileName(file)).Append('(').Append(line).Append(") ");
            }

            if (!string.IsNullOrEmpty(member))
            {
                prefix.Append(member).Append(' ');
            }

            if (!string.IsNullOrEmpty(name))
            {
                prefix.Append(name).Append(' ');
            }

            return prefix.ToString();
        }

        public DebugLog AddSubLog(DebugLog log)
        {
            // Returning this lets calls chain, e.g. Log(a).AddSubLog(Log(b)).WriteToDebug().
            _subLogs.Add(log);
            return this;
        }

        public DebugLog AddSubLogs(IEnumerable<DebugLog> logs)
        {
            _subLogs.AddRange(logs);
            return this;
        }

        public void WriteToDebug()
        {
            System.Diagnostics.Debug.WriteLine(ToString());
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            Append(text, 0);
            return text.ToString();
        }

        private void Append(StringBuilder text, int depth)
        {
            // The indent is two spaces per level: the top entry at depth 0 has none, its children
            // two, and their children four.
            text.Append(' ', depth * 2).AppendLine(_text);
            foreach (var subLog in _subLogs)
            {
                subLog.Append(text, depth + 1);
            }
        }
    }
}
