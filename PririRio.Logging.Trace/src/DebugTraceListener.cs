using System.Diagnostics;
using Essential.Diagnostics;

namespace PririRio.Logging.Trace
{
    /// <summary>
    /// Writes each trace entry as one line laid out by a configurable template, with a fixed layout
    /// when none is set.
    /// </summary>
    public class DebugTraceListener : TraceListenerBase
    {
        private readonly TraceFormatter traceFormatter = new TraceFormatter();

        protected override void WriteTrace(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message, System.Guid? relatedActivityId, object[] data)
        {
            Debugger.Log(0, source, traceFormatter.Format(
                Template, this, eventCache, source, eventType, id, message, relatedActivityId, data) + System.Environment.NewLine);
        }

        /// <summary>
        /// Returns an array of custom attributes that are supported by this listener.
        /// </summary>
        /// <returns></returns>
        /// <filterpriority>2</filterpriority>
        protected override string[] GetSupportedAttributes()
        {
            // Declaring "template" lets it be set as an attribute on the listener's configuration
            // entry, which Template then reads.
            return new[] { "template" };
        }

        public string Template
        {
            get
            {
                if (Attributes.ContainsKey("template"))
                {
                    return Attributes["template"];
                }
                // Used when no template attribute is set, giving lines such as "PririRio Error: 0 :
                // text".
                return "{Source} {EventType}: {Id} : {Message}";
            }
            set
            {
                Attributes["template"] = value;
            }
        }
    }
}
