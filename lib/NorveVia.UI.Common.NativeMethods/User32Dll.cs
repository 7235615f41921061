/*
 * Wraps user32 GetWindowRect to return a window's rectangle, with width and height derived from
 * its edges, e.g. Left 10 and Right 110 give Width 100.
 */
using System.Runtime.InteropServices;

namespace NorveVia.UI.Common.NativeMethods;

public static class User32Dll
{
  public struct Rect
  {
    /// <summary>
    /// Field order matches the native RECT layout that the call fills.
    /// </summary>
    public int Left, Top, Right, Bottom;

    public readonly int Width => Right - Left;

    public readonly int Height => Bottom - Top;
  }

  public static Rect GetWindowRect(IntPtr handle)
  {
    GetWindowRect(handle, out var rect);
    return rect;
  }

  [DllImport("user32.dll")]
  private static extern bool GetWindowRect(IntPtr handle, out Rect rect);
}
