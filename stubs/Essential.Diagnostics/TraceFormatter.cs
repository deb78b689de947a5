// Stand-in for Essential.Diagnostics.TraceFormatter (package not served): fills a template such as
// "{DateTime:u} {Source} {EventType}: {Id} : {Message}" with the values of one trace event.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Essential.Diagnostics
{
    public class TraceFormatter
    {
        private static readonly Regex Token = new Regex(@"\{(\w+)(?::([^}]*))?\}");

        public string Format(string template, TraceListener listener, TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message, Guid? relatedActivityId, object[] data)
        {
            return Token.Replace(template, match =>
            {
                object value;
                switch (match.Groups[1].Value)
                {
                    case "Source": value = source; break;
                    case "EventType": value = eventType; break;
                    case "Id": value = id; break;
                    case "Message": value = message; break;
                    case "Data": value = data == null ? null : string.Join(",", data.Select(d => Convert.ToString(d, CultureInfo.CurrentCulture))); break;
                    case "Listener": value = listener == null ? null : listener.Name; break;
                    case "DateTime": value = eventCache == null ? DateTime.UtcNow : eventCache.DateTime; break;
                    case "ProcessId": value = eventCache == null ? Process.GetCurrentProcess().Id : eventCache.ProcessId; break;
                    case "ThreadId": value = eventCache == null ? Environment.CurrentManagedThreadId.ToString(CultureInfo.InvariantCulture) : eventCache.ThreadId; break;
                    case "ActivityId": value = Trace.CorrelationManager.ActivityId; break;
                    case "RelatedActivityId": value = relatedActivityId; break;
                    // Only these names are filled in this stub; any other name, such as
                    // MachineName or ProcessName, which Essential.Diagnostics also fills, stays in
                    // the output exactly as written in the template.
                    default: return match.Value;
                }
                var formattable = value as IFormattable;
                return match.Groups[2].Success && formattable != null
                    ? formattable.ToString(match.Groups[2].Value, CultureInfo.CurrentCulture)
                    : Convert.ToString(value, CultureInfo.CurrentCulture);
            });
        }
    }
}
