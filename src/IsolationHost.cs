/*
 * Starts the isolation child process: parses the arguments, puts an IsolationImpl behind a message
 * handler given to ChildProcessHost.Start, then parks the main thread.
 */
using NorveVia.Kpm.UI.Common.Helpers;
using NorveVia.Kpm.UI.Remoting.ChildProcesses.StartupArguments;
using NorveVia.Kpm.UI.Remoting.ChildProcesses;
using NorveVia.Kpm.UI.Remoting.Facade.Isolation;
using NorveVia.Kpm.UI.Remoting.Tracer;
using NorveVia.UI.Common.Extensions;
using NorveVia.UI.Common.Log;
using System.Runtime.Loader;
using NorveVia.Kpm.UI.Remoting.Protocol;

namespace NorveVia.Kpm.UI.Isolation;

public class IsolationHost
{
  private static readonly ComponentTracer Trace = ComponentTracer.Get(IsolationTraceComponents.Application);

  /// <summary>
  /// Runs once before Main, so the load-context mapping and DPI setting apply before the host
  /// starts.
  /// </summary>
  static IsolationHost()
  {
    AssemblyLoadContext.Default.MapResolvingToCurrentContext();
    AppContextFacade.SetDoNotScaleForDpiChanges(false);
  }

  public static void Main(string[] args)
  {
    var startupArguments = ChildProcessArguments.Parse(args);

    var messageHandler = new ProductMessageHandler(new IsolationImpl());
    ChildProcessHost.Start(startupArguments, messageHandler, "kpmwin_isolation");

    Trace.TraceInformation("Isolation process started");

    // Blocks the main thread indefinitely so Main never returns and the process stays alive.
    Thread.Sleep(Timeout.Infinite);
  }
}
