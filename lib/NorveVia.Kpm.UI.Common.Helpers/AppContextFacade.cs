/*
 * Sets the WPF AppContext switch that turns off scaling when the DPI changes.
 */
namespace NorveVia.Kpm.UI.Common.Helpers;

public static class AppContextFacade
{
  public static void SetDoNotScaleForDpiChanges(bool value) =>
    AppContext.SetSwitch("Switch.System.Windows.DoNotScaleForDpiChanges", value);
}
