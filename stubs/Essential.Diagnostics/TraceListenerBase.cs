// Stand-in for Essential.Diagnostics.TraceListenerBase (package not served): a TraceListener that applies
// its Filter and hands every trace call to one WriteTrace method.
using System;
using System.Diagnostics;
using System.Globalization;

namespace Essential.Diagnostics
{
    public abstract class TraceListenerBase : TraceListener
    {
        protected abstract void WriteTrace(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message, Guid? relatedActivityId, object[] data);

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            TraceEvent(eventCache, source, eventType, id, null, null);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            TraceEvent(eventCache, source, eventType, id, message, null);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, format, args, null, null))
                return;
            var message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
            WriteTrace(eventCache, source, eventType, id, message, null, null);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, params object[] data)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, eventType, id, null, null, null, data))
                return;
            WriteTrace(eventCache, source, eventType, id, null, null, data);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            TraceData(eventCache, source, eventType, id, new[] { data });
        }

        public override void TraceTransfer(TraceEventCache eventCache, string source, int id, string message, Guid relatedActivityId)
        {
            if (Filter != null && !Filter.ShouldTrace(eventCache, source, TraceEventType.Transfer, id, message, null, null, null))
                return;
            WriteTrace(eventCache, source, TraceEventType.Transfer, id, message, relatedActivityId, null);
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            WriteTrace(new TraceEventCache(), null, TraceEventType.Verbose, 0, message, null, null);
        }
    }
}
