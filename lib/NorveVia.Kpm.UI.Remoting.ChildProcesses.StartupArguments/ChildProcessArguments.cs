/*
 * Reads the parent process id from a child process's command line and fails with a usage message
 * when it is absent or not a number.
 */
namespace NorveVia.Kpm.UI.Remoting.ChildProcesses.StartupArguments;

public sealed record ChildProcessArguments(int ParentPid)
{
  public static ChildProcessArguments Parse(string[] args)
  {
    var index = Array.IndexOf(args, "--parent-pid");
    // When the flag is the last argument, ElementAtOrDefault yields null, so TryParse fails and
    // the usage error is thrown.
    if (index < 0 || !int.TryParse(args.ElementAtOrDefault(index + 1), out var parentPid))
    {
      throw new ArgumentException("Usage: --parent-pid <id>");
    }

    return new(parentPid);
  }
}
