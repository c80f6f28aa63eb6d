/*
 * Sends trace output to a shared static list of TraceListener objects, which callers fill directly
 * through Listeners. CreateListener wraps two string callbacks in a private TraceListener
 * subclass, so plain delegates can be registered. Write, WriteLine and Print build the message
 * once and hand it to each listener in that list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tekla.BIM.Toolkit;

namespace Tekla.BIM.Diagnostics
{
    // http://msdn.microsoft.com/en-us/library/system.diagnostics.trace.aspx

    public static class Debug
    {
        static Debug()
        {
            Listeners = new List<TraceListener>(1);
        }

        /// <summary>
        /// Only the static constructor assigns this list; listeners are added or removed through
        /// the IList itself.
        /// </summary>
        public static IList<TraceListener> Listeners { get; private set; }

        [DebuggerStepThrough]
        public static TraceListener CreateListener(Action<string> write, Action<string> writeLine)
        {
            return new TraceListenerProxy(write, writeLine);
        }

        private sealed class TraceListenerProxy : TraceListener
        {
            private readonly Action<string> write;
            private readonly Action<string> writeLine;

            public TraceListenerProxy(Action<string> write, Action<string> writeLine)
            {
                // Checking both callbacks here lets Write and WriteLine call them without a null
                // test.
                if (write == null)
                {
                    throw new ArgumentNullException("write");
                }

                if (writeLine == null)
                {
                    throw new ArgumentNullException("writeLine");
                }

                this.write = write;
                this.writeLine = writeLine;
            }

            public override void Write(string message)
            {
                this.write(message);
            }

            public override void WriteLine(string message)
            {
                this.writeLine(message);
            }
        }

        [DebuggerStepThrough]
        public static void Print(string format, params object[] args)
        {
            // Unlike Write and WriteLine, this always calls string.Format, so literal braces in
            // format must be doubled even with no args.
            WriteLine(string.Format(format, args));
        }

        [DebuggerStepThrough]
        public static void Write(object value)
        {
            Listeners.ForEach(listener => listener.Write(value));
        }

        [DebuggerStepThrough]
        public static void Write(string format, params object[] args)
        {
            // With no args the text is used as-is, so Write("a {b}") never reaches string.Format
            // and cannot fail on its braces.
            var message = args.Length == 0 ? format : string.Format(format, args);
            Listeners.ForEach(listener => listener.Write(message));
        }

        [DebuggerStepThrough]
        public static void WriteLine(object value)
        {
            // The object is passed on unformatted, so each listener's WriteLine(object) turns it
            // into text.
            Listeners.ForEach(listener => listener.WriteLine(value));
        }

        [DebuggerStepThrough]
        public static void WriteLine(string format, params object[] args)
        {
            var message = args.Length == 0 ? format : string.Format(format, args);
            Listeners.ForEach(listener => listener.WriteLine(message));
        }
    }
}
