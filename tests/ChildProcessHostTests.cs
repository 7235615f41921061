/*
 * Checks that a child host, started with the test's own process as its parent, answers each
 * request line on the pipe named after that process. It also checks that argument parsing rejects
 * a missing or non-numeric parent id.
 */
using NorveVia.Kpm.UI.Remoting.ChildProcesses;
using NorveVia.Kpm.UI.Remoting.ChildProcesses.StartupArguments;
using NorveVia.Kpm.UI.Remoting.Facade.Isolation;
using NorveVia.Kpm.UI.Remoting.Protocol;
using System.IO.Pipes;
using System.Text.Json.Nodes;
using Xunit;

namespace NorveVia.Kpm.UI.Remoting.Tests;

public class ChildProcessHostTests
{
  /// <summary>
  /// Each reply is built from the parameter fields, so it shows which JSON fields reached the
  /// facade.
  /// </summary>
  private sealed class EchoFacade : IIsolationFacade
  {
    public string? ShowSaveFileDialog(SaveFileDialogParameters parameters) =>
      $"{parameters.DefaultFolderPath}/{parameters.DefaultFileName}";

    public string[] ShowOpenFileDialog(OpenFileDialogParameters parameters) =>
      [parameters.Title, parameters.ExtensionFilter];

    public string? ShowOpenFolderDialog(OpenFolderDialogParameters parameters) =>
      $"{parameters.DefaultFolderPath}/{parameters.Title}";
  }

  [Fact]
  public void HostAnswersEachRequestLineOnTheParentsPipe()
  {
    var parentPid = Environment.ProcessId.ToString();
    var arguments = ChildProcessArguments.Parse(["--parent-pid", parentPid]);
    // Using the test's own process id keeps the parent alive, so the Exited handler never ends the
    // run.
    ChildProcessHost.Start(arguments, new ProductMessageHandler(new EchoFacade()), "kpmwin_isolation");

    // The name must match the host's "<name>_<parentPid>" pattern.
    using var pipe = new NamedPipeClientStream($"kpmwin_isolation_{parentPid}");
    // Waits up to 5000 ms for the host's background thread to open the pipe.
    pipe.Connect(5000);
    using var reader = new StreamReader(pipe);
    using var writer = new StreamWriter(pipe) { AutoFlush = true };
    string Ask(string request)
    {
      writer.WriteLine(request);
      return reader.ReadLine()!;
    }

    // Fields left out of Parameters are still bound; "/h" and "a.txt" join into "/h/a.txt".
    Assert.Equal("""{"Result":"/h/a.txt"}""",
      Ask("""{"Method":"ShowSaveFileDialog","Parameters":{"DefaultFolderPath":"/h","DefaultFileName":"a.txt"}}"""));
    // Close is not a facade method, so the reply carries an Error naming it, and the same
    // connection still serves the requests that follow.
    Assert.Contains("Close", (string)JsonNode.Parse(Ask("""{"Method":"Close","Parameters":{}}"""))!["Error"]!);
    Assert.Equal("""{"Result":["Open","*.kpm"]}""",
      Ask("""{"Method":"ShowOpenFileDialog","Parameters":{"Title":"Open","ExtensionFilter":"*.kpm"}}"""));
    Assert.Equal("""{"Result":"/h/Pick"}""",
      Ask("""{"Method":"ShowOpenFolderDialog","Parameters":{"Title":"Pick","DefaultFolderPath":"/h"}}"""));
  }

  /// <summary>
  /// No arguments leaves the flag missing, and "x" fails number parsing; both give the usage
  /// message.
  /// </summary>
  [Theory]
  [InlineData]
  [InlineData("--parent-pid", "x")]
  public void ParseRefusesAMissingOrNonNumericParentPid(params string[] args) =>
    Assert.Contains("--parent-pid <id>", Assert.Throws<ArgumentException>(() => ChildProcessArguments.Parse(args)).Message);
}
