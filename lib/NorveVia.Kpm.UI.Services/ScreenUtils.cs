/*
 * Gives the system DPI as a factor of 96, so 144 DPI gives 1.5.
 */
using System.Runtime.InteropServices;

namespace NorveVia.Kpm.UI.Services;

public static class ScreenUtils
{
  public static double GetDpiFactor() => GetDpiForSystem() / 96.0;

  [DllImport("user32.dll")]
  private static extern uint GetDpiForSystem();
}
