// Stand-in for Essential.Diagnostics.ColoredConsoleTraceListener (package not served): writes each
// trace event as one templated line to the console, coloured by event type.
using System;
using System.Diagnostics;

namespace Essential.Diagnostics
{
    public class ColoredConsoleTraceListener : TraceListenerBase
    {
        private static readonly object ConsoleLock = new object();
        private readonly TraceFormatter traceFormatter = new TraceFormatter();

        public string Template
        {
            get { return Attributes.ContainsKey("template") ? Attributes["template"] : "{Source} {EventType}: {Id} : {Message}"; }
            set { Attributes["template"] = value; }
        }

        protected override string[] GetSupportedAttributes()
        {
            // This stub accepts only template; the library's listener also accepts attributes such
            // as useErrorStream and per-event-type colours.
            return new[] { "template" };
        }

        protected override void WriteTrace(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message, Guid? relatedActivityId, object[] data)
        {
            var line = traceFormatter.Format(Template, this, eventCache, source, eventType, id, message, relatedActivityId, data);
            lock (ConsoleLock)
            {
                var color = Console.ForegroundColor;
                Console.ForegroundColor = eventType <= TraceEventType.Error ? ConsoleColor.Red
                    : eventType == TraceEventType.Warning ? ConsoleColor.Yellow
                    : eventType == TraceEventType.Information ? ConsoleColor.Gray : ConsoleColor.DarkGray;
                Console.WriteLine(line);
                Console.ForegroundColor = color;
            }
        }
    }
}
