/*
 * Sends trace output to "<name>.log" in the temp folder, flushing after each write.
 */
using System.Diagnostics;

namespace NorveVia.UI.Common.Log;

public static class LogFile
{
  public static void Open(string name)
  {
    Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(Path.GetTempPath(), $"{name}.log")));
    Trace.AutoFlush = true;
  }
}
