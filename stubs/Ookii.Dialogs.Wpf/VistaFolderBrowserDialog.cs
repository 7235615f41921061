// Stand-in for Ookii.Dialogs.Wpf, which NuGet here does not serve: only what IsolationImpl uses,
// handed on to WPF's own OpenFolderDialog.
using Microsoft.Win32;
using System.Windows;

namespace Ookii.Dialogs.Wpf;

public class VistaFolderBrowserDialog
{
  public string Description { get; set; } = "";

  public bool UseDescriptionForTitle { get; set; }

  public string SelectedPath { get; set; } = "";

  public bool? ShowDialog(Window owner)
  {
    var dialog = new OpenFolderDialog { Title = UseDescriptionForTitle ? Description : "", InitialDirectory = SelectedPath };
    var result = dialog.ShowDialog(owner);
    if (result == true)
    {
      SelectedPath = dialog.FolderName;
    }

    return result;
  }
}
