/*
 * Hands out the parent process recorded by ChildProcessHost, or null before Start or once the
 * parent has exited.
 */
using System.Diagnostics;

namespace NorveVia.Kpm.UI.Remoting.ChildProcesses;

public static class ParentProcessHelper
{
  internal static Process? Parent;

  public static Process? GetParentProcess() => Parent is { HasExited: false } ? Parent : null;
}
