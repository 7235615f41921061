/*
 * Writes trace information prefixed by a bracketed component name, e.g. "[Isolation] started".
 */
namespace NorveVia.Kpm.UI.Remoting.Tracer;

public sealed class ComponentTracer(string component)
{
  public static ComponentTracer Get(string component) => new(component);

  public void TraceInformation(string message) => System.Diagnostics.Trace.TraceInformation($"[{component}] {message}");
}
