/*
 * Checks three logging and start-up parts. The log4net logger renders each entry with the calling
 * type and method as a prefix, at a mapped log4net level. The trace logger writes through a trace
 * source that is configured in a separate application domain. The initialization manager, resolved
 * from Unity, runs named initializations in the order they were registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net.Appender;
using log4net.Config;
using PririRio.Initialization;
using PririRio.Initialization.Interfaces;
using PririRio.Logging.Interfaces;
using PririRio.Logging.Log4Net;
using PririRio.Logging.Trace;
using Unity;
using Xunit;

namespace PririRio.Tests
{
    public class LoggingAndCompositionTests
    {
        [Fact]
        public void Log4NetLoggerWritesAnEntryAtItsLevel()
        {
            var logger = new Log4NetLogger();
            var appender = new MemoryAppender();
            // Attaches the memory appender to the root logger so that entries from any logger
            // reach it; the filter below keeps only those from the logger named PririRioLogger.
            BasicConfigurator.Configure(appender);

            logger.LogWarning(MethodBase.GetCurrentMethod(), "disk {0} full", "C");
            logger.LogVerbose(MethodBase.GetCurrentMethod(), "{0} bytes", 42);

            var events = appender.GetEvents().Where(e => e.LoggerName == "PririRioLogger").ToList();
            // The arguments are formatted into the text, and the type and method from the
            // MethodBase are prefixed, so "disk {0} full" with "C" becomes
            // "…Log4NetLoggerWritesAnEntryAtItsLevel: disk C full"; Warning is expected to map to
            // log4net's Warn.
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Warn && e.RenderedMessage == "LoggingAndCompositionTests.Log4NetLoggerWritesAnEntryAtItsLevel: disk C full");
            Assert.Contains(events, e => e.Level == log4net.Core.Level.Debug && e.RenderedMessage.EndsWith(": 42 bytes"));
        }

        /// <summary>
        /// Derives from MarshalByRefObject so that calls on the unwrapped proxy run inside the
        /// other domain, where the trace source reads that domain's configuration file.
        /// </summary>
        public class TraceRunner : MarshalByRefObject
        {
            public void Log(LogLevelEnum level, string text)
            {
                new TraceLogger().Log(MethodBase.GetCurrentMethod(), level, text);
            }
        }

        [Fact]
        public void TraceLoggerWritesThroughItsTraceSource()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var log = Path.Combine(dir, "trace.log");
            // The source's Warning switch is meant to drop the Info entry logged below, and
            // autoflush makes the text reach the file before the test reads it.
            File.WriteAllText(Path.Combine(dir, "app.config"), @"<configuration><system.diagnostics><trace autoflush=""true""/><sources>
  <source name=""PririRio"" switchValue=""Warning""><listeners>
    <add name=""file"" type=""System.Diagnostics.TextWriterTraceListener"" initializeData=""" + log + @"""/>
  </listeners></source></sources></system.diagnostics></configuration>");
            var domain = AppDomain.CreateDomain("trace", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = Path.Combine(dir, "app.config") });
            // The domain is not unloaded: unloading crashes Mono's test host now and then.
            var runner = (TraceRunner)domain.CreateInstanceAndUnwrap(typeof(TraceRunner).Assembly.FullName, typeof(TraceRunner).FullName);
            runner.Log(LogLevelEnum.Info, "started");
            // No format arguments are passed, and the expected output keeps the braces exactly as
            // written.
            runner.Log(LogLevelEnum.Warning, "disk {C} full");

            // TextWriterTraceListener starts each line with the source name, the event type and id
            // 0; a single line in the file shows that the Info entry was filtered out.
            Assert.Equal(new[] { "PririRio Warning: 0 : TraceRunner.Log: disk {C} full" }, File.ReadAllLines(log));
        }

        private class Step : IInitialization
        {
            private readonly List<string> _done;
            private readonly string _name;
            public Step(List<string> done, string name) { _done = done; _name = name; }
            public void Initialize() { _done.Add(_name); }
        }

        [Fact]
        public void InitializationManagerRunsTheRegisteredInitializationsInOrder()
        {
            var done = new List<string>();
            var container = new UnityContainer();
            // Both steps append to the same done list, so the list's order is the order in which
            // the manager called them.
            container.RegisterInstance<ILogger>(new NullLogger())
                     .RegisterInstance<IInitialization>("ThreadPool", new Step(done, "ThreadPool"))
                     .RegisterInstance<IInitialization>("ServiceHostManager", new Step(done, "ServiceHostManager"))
                     .RegisterType<IInitializationManager, InitializationManager>();

            container.Resolve<IInitializationManager>().Initialize();

            Assert.Equal(new[] { "ThreadPool", "ServiceHostManager" }, done);
        }
    }
}
