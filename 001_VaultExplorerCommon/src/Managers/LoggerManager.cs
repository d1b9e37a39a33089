/*
 * A singleton TraceListener that filters trace events by ActiveTraceLevel and passes the ones that
 * get through to its Error or Info methods. Write and WriteLine go straight to Info. The formatted
 * TraceEvent overload builds the message text and then delegates to the plain one, which first
 * drops any message containing a fixed marker. Close detaches the listener from each source in
 * TraceSourceCollection, reports any failure through Trace.TraceError and then runs the base
 * Close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VaultExplorer.Common.Managers
{
    public class LoggerManager : TraceListener
    {
        /// <summary>
        /// Created lazily on the first read of Instance. The private constructor makes that getter
        /// the only way to obtain one.
        /// </summary>
        private static LoggerManager instance;
        /// <summary>
        /// Any message containing this text is dropped before level filtering.
        /// </summary>
        private const string ItemsSourceTimingIssueTrace = "ContentAlignment; DataItem=null;";

        private LoggerManager()
        {
        }

        public static LoggerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoggerManager();
                }
                return instance;
            }
        }

        private List<TraceSource> TraceSourceCollection { get; set; }

        public TraceLevel ActiveTraceLevel { get; private set; }

        public void Debug(string message)
        {
        }

        public void Info(string message)
        {
        }

        public void Error(string message)
        {
        }

        private void InitializeTraceListeners()
        {
        }

        public override void Close()
        {
            try
            {
                // Removing this listener from each source stops further callbacks. An exception
                // here is reported and base.Close still runs.
                foreach (TraceSource ts in TraceSourceCollection)
                {
                    ts.Listeners.Remove(this);
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("{0}: Close listener exception {1}", Name, e.Message);
            }
            base.Close();
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
            string format, params object[] args)
        {
            // Formatting happens first, so the marker check and level filter act on the final
            // text. A format string whose placeholders don't match args throws FormatException
            // here.
            TraceEvent(eventCache, source, eventType, id, string.Format(format, args));
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
            string message)
        {
            if (message.Contains(ItemsSourceTimingIssueTrace))
            {
                return;
            }

            // Critical and Error pass at every level but Off. Warning passes from Warning up and
            // Information from Info up. Every other type passes only at Verbose. Warnings go to
            // Info.
            switch (eventType)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    // Example: with ActiveTraceLevel set to Warning, an Error event reaches Error,
                    // a Warning reaches Info, and an Information or Verbose event is discarded.
                    if (ActiveTraceLevel == TraceLevel.Error || ActiveTraceLevel == TraceLevel.Warning ||
                        ActiveTraceLevel == TraceLevel.Info || ActiveTraceLevel == TraceLevel.Verbose)
                    {
                        Error(message);
                    }
                    break;
                case TraceEventType.Warning:
                    if (ActiveTraceLevel == TraceLevel.Warning || ActiveTraceLevel == TraceLevel.Info ||
                        ActiveTraceLevel == TraceLevel.Verbose)
                    {
                        Info(message);
                    }
                    break;
                case TraceEventType.Information:
                    if (ActiveTraceLevel == TraceLevel.Info || ActiveTraceLevel == TraceLevel.Verbose)
                    {
                        Info(message);
                    }
                    break;
                default:
                    if (ActiveTraceLevel == TraceLevel.Verbose)
                    {
                        Info(message);
                    }
                    break;
            }
        }

        /// <summary>
        /// Write and WriteLine bypass both the marker check and the level filter.
        /// </summary>
        public override void Write(string message)
        {
            Info(message);
        }

        public override void WriteLine(string message)
        {
            Info(message);
        }
    }
}
