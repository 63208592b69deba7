/*
 * Debug helpers that tag logged values or view trees with the caller's file, member and line. The
 * LINQ-style extensions log a sequence and pass it on, so they can sit inside a query. A shared
 * DebugLogger offers short logging methods and a bindable command that logs the view passed as its
 * parameter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AMSApp.Helpers
{
    public static class DebugLoggerLinqExtension
    {
        /// <summary>
        /// Projects the source, logs the projection under a header built from caller details, and
        /// returns that projection. The caller attributes fill file, member and line at the call
        /// site, and name is an optional label.
        /// </summary>
        public static IEnumerable<TResult> SelectLog<TSource, TResult>(
            this IEnumerable<TSource> source,
            System.Func<TSource, TResult> selector,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            // A null source yields an empty sequence and logs nothing.
            if (source == null)
                return Enumerable.Empty<TResult>();

            var r = source.Select(selector);
            DebugLog.Log("DBG, SelectLog: ", file, member, line, name)
                .AddSubLog(DebugLog.Log(r))
                .WriteToDebug();
            return r;
        }

        public static IEnumerable<View> SelectRecursiveLog(
            this IEnumerable<View> source,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            if (source == null)
                return Enumerable.Empty<View>();

            // Logs each view's tree as a sub-log under one header, then returns the source itself.
            DebugLog.Log("DBG, SelectRecursiveLog: ", file, member, line, name)
                .AddSubLogs(source.Select(x => DebugLog.RecursiveLog(x)))
                .WriteToDebug();
            return source;
        }

        public static IEnumerable<View> SelectLog(
            this IEnumerable<View> source,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            if (source == null)
                return Enumerable.Empty<View>();

            // Logs each view the same way SelectRecursiveLog does and returns the source
            // unchanged.
            DebugLog.Log("DBG, SelectLog: ", file, member, line, name)
                .AddSubLogs(source.Select(x => DebugLog.RecursiveLog(x)))
                .WriteToDebug();
            return source;
        }
    }


    public class DebugLogger : BindableObject
    {
        private DebugLogger _instance;

        /// <summary>
        /// This is resolved when the object is constructed, so the resolver must be ready when
        /// Instance is first created on first use of the type.
        /// </summary>
        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();

        public static DebugLogger Instance { get; private set; } = new DebugLogger();
        /// <summary>
        /// L passes this flag to DebugLog.Log; LR does not pass it.
        /// </summary>
        public bool WriteToDebug { get; set; } = false;


        public DebugLog L(
            object obj,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            return DebugLog.Log(obj, file, member, line, name, WriteToDebug);
        }

        public DebugLog LR(
            View view,
            [CallerFilePath] string file = "",
            [CallerMemberName] string member = "",
            [CallerLineNumber] int line = 0,
            string name = "")
        {
            return DebugLog.RecursiveLog(view, file, member, line, name);
        }

        private System.Windows.Input.ICommand _writeToDebugCommand;
        public System.Windows.Input.ICommand WriteToDebugCommand
        {
            get
            {
                // The command is created on first read and then cached. It acts only when its
                // parameter is a View, logging that view's tree and writing it to debug output.
                _writeToDebugCommand = _writeToDebugCommand ?? _commandFactory.Create(s =>
                {
                    if (s is View v)
                    {
                        LR(v, name: "WriteToDebugCommand").WriteToDebug();
                    }
                });
                return _writeToDebugCommand;
            }
        }

    }
}
