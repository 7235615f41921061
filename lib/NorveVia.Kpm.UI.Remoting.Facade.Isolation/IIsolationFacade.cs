/*
 * Declares the dialog operations a child process performs for its parent. Each operation takes one
 * parameter record, and ProductMessageHandler looks the methods up by name and builds the record
 * from JSON.
 */
namespace NorveVia.Kpm.UI.Remoting.Facade.Isolation;

public interface IIsolationFacade
{
  string? ShowSaveFileDialog(SaveFileDialogParameters parameters);

  string[] ShowOpenFileDialog(OpenFileDialogParameters parameters);

  string? ShowOpenFolderDialog(OpenFolderDialogParameters parameters);
}

public sealed record SaveFileDialogParameters(string Title, string ExtensionFilter, string DefaultFolderPath, string DefaultFileName);

public sealed record OpenFileDialogParameters(string Title, bool AllowMultiselect, string ExtensionFilter, string DefaultFolderPath);

public sealed record OpenFolderDialogParameters(string Title, string DefaultFolderPath);
