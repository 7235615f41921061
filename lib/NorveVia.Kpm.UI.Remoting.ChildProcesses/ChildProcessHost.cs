/*
 * Runs a child process as a server for its parent: it opens a log, ties its own lifetime to the
 * parent process, and answers line-delimited requests on a named pipe from a background thread.
 * The pipe name is the given name plus the parent's id, so "kpmwin_isolation" with parent 1234
 * gives "kpmwin_isolation_1234". Each request line goes to the message handler, and its reply is
 * written back as one line. Clients are served one at a time, with a fresh pipe after each
 * disconnect.
 */
using NorveVia.Kpm.UI.Remoting.ChildProcesses.StartupArguments;
using NorveVia.Kpm.UI.Remoting.Protocol;
using NorveVia.UI.Common.Log;
using System.Diagnostics;
using System.IO.Pipes;

namespace NorveVia.Kpm.UI.Remoting.ChildProcesses;

public static class ChildProcessHost
{
  public static void Start(ChildProcessArguments arguments, ProductMessageHandler messageHandler, string name)
  {
    LogFile.Open(name);
    var parent = Process.GetProcessById(arguments.ParentPid);
    // Exited is raised only with this set, so without it the child would outlive its parent.
    parent.EnableRaisingEvents = true;
    parent.Exited += (_, _) => Environment.Exit(0);
    // Recorded so that ParentProcessHelper can hand out the parent later.
    ParentProcessHelper.Parent = parent;
    new Thread(() => Serve($"{name}_{arguments.ParentPid}", messageHandler)) { IsBackground = true }.Start();
  }

  private static void Serve(string pipeName, ProductMessageHandler messageHandler)
  {
    while (true)
    {
      using var pipe = new NamedPipeServerStream(pipeName);
      pipe.WaitForConnection();
      using var reader = new StreamReader(pipe);
      using var writer = new StreamWriter(pipe) { AutoFlush = true };
      try
      {
        // ReadLine returns null when the client closes its end, which ends this connection and
        // loops back to wait for the next one.
        while (reader.ReadLine() is { } requestLine)
        {
          writer.WriteLine(messageHandler.Handle(requestLine));
        }
      }
      // A client that left mid-answer ends only its connection.
      catch (IOException)
      {
      }
    }
  }
}
