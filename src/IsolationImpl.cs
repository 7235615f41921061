/*
 * Serves the facade's save-file, open-file and folder-picker requests. Each public method logs its
 * start and end, then builds its dialog inside a DedicatedStaThreadExecutor delegate. That
 * delegate passes the show call to RunWithTopmostOwner, which finds the parent process's main
 * window and shows the dialog over a hidden, topmost, borderless window laid over it. A cancel
 * gives null, or an empty array for file opening.
 */
using NorveVia.Kpm.UI.Remoting.ChildProcesses;
using NorveVia.Kpm.UI.Remoting.Facade.Isolation;
using NorveVia.Kpm.UI.Remoting.Tracer;
using NorveVia.Kpm.UI.Services;
using NorveVia.UI.Common.Guards;
using NorveVia.UI.Common.Log;
using NorveVia.UI.Common.NativeMethods;
using NorveVia.UI.Common.Threading;
using Microsoft.Win32;
using Ookii.Dialogs.Wpf;
using System.Windows;
using System.Windows.Interop;

namespace NorveVia.Kpm.UI.Isolation;

public sealed class IsolationImpl : IIsolationFacade
{
  private static readonly ComponentTracer Trace = ComponentTracer.Get(IsolationTraceComponents.Application);

  public string? ShowSaveFileDialog(SaveFileDialogParameters parameters)
  {
    Trace.TraceInformation("IIsolationFacade.ShowSaveFileDialog started");

    // Disposed at method exit, after Execute has returned the dialog's result.
    using var executor = new DedicatedStaThreadExecutor();

    var result = executor.Execute(() =>
    {
      var dialog = new SaveFileDialog
      {
        Title = parameters.Title,
        Filter = parameters.ExtensionFilter,
        InitialDirectory = parameters.DefaultFolderPath,
        FileName = parameters.DefaultFileName
      };

      // ShowDialog returns bool?, so both false and null count as a cancel and give null.
      return RunWithTopmostOwner(owner => dialog.ShowDialog(owner) == true ? dialog.FileName : null);
    });

    Trace.TraceInformation("IIsolationFacade.ShowSaveFileDialog completed");

    return result;
  }

  public string[] ShowOpenFileDialog(OpenFileDialogParameters parameters)
  {
    Trace.TraceInformation("IIsolationFacade.ShowOpenFileDialog started");

    using var executor = new DedicatedStaThreadExecutor();

    var result = executor.Execute(() =>
    {
      var dialog = new OpenFileDialog
      {
        Title = parameters.Title,
        Multiselect = parameters.AllowMultiselect,
        Filter = parameters.ExtensionFilter,
        InitialDirectory = parameters.DefaultFolderPath,
      };

      // A cancel gives an empty array rather than null, so callers can iterate the result
      // directly.
      return RunWithTopmostOwner(owner => dialog.ShowDialog(owner) == true ? dialog.FileNames : Array.Empty<string>());
    });

    Trace.TraceInformation("IIsolationFacade.ShowOpenFileDialog completed");

    return result;
  }

  public string? ShowOpenFolderDialog(OpenFolderDialogParameters parameters)
  {
    Trace.TraceInformation("IIsolationFacade.ShowOpenFolderDialog started");

    using var executor = new DedicatedStaThreadExecutor();

    var result = executor.Execute(() =>
    {
      var dialog = new VistaFolderBrowserDialog
      {
        Description = parameters.Title,
        UseDescriptionForTitle = true,
        SelectedPath = parameters.DefaultFolderPath,
      };

      return RunWithTopmostOwner(owner => dialog.ShowDialog(owner) == true ? dialog.SelectedPath : null);
    });

    // A cancelled dialog logs an empty path, since interpolating a null result writes nothing.
    Trace.TraceInformation($"IIsolationFacade.ShowOpenFolderDialog completed. Chosen path: {result}");

    return result;
  }

  private static TResult? RunWithTopmostOwner<TResult>(Func<Window, TResult?> showDialogFunc)
  {
    // Stays default unless the Initialized handler below runs and assigns it.
    TResult? result = default;

    var parentProcess = ParentProcessHelper.GetParentProcess();
    Guard.IsNotNull(parentProcess, $"{nameof(parentProcess)} != null");

    // The null-forgiving operator relies on the guard above having checked the parent process.
    var windowRect = User32Dll.GetWindowRect(parentProcess!.MainWindowHandle);

    // Each bound from GetWindowRect is divided by this factor before the fixed offsets are added.
    // For example, Top 400 with factor 1.25 gives 320, plus 32 makes 352, and Width 1000 gives 800
    // minus 16, making 784.
    var scaling = ScreenUtils.GetDpiFactor();
    var windowOwner = new Window
    {
      WindowStyle = WindowStyle.None,
      ResizeMode = ResizeMode.NoResize,
      Visibility = Visibility.Hidden,
      Top = windowRect.Top / scaling + 32,
      Left = windowRect.Left / scaling + 16,
      Height = windowRect.Height / scaling - 32,
      Width = windowRect.Width / scaling - 16,
      ShowInTaskbar = false,
      Topmost = true
    };

    // When the owner raises Initialized, the real dialog is shown against it and the owner is then
    // closed. Closing it ends the modal ShowDialog call below and leaves result set.
    windowOwner.Initialized += (_, _) =>
    {
      result = showDialogFunc(windowOwner);
      windowOwner.Close();
    };

    // Blocks until the handler above closes the owner.
    windowOwner.ShowDialog();

    return result;
  }
}
