/*
 * Throws InvalidOperationException naming the failed condition when a value is null.
 */
namespace NorveVia.UI.Common.Guards;

public static class Guard
{
  public static void IsNotNull(object? value, string condition)
  {
    if (value is null)
    {
      throw new InvalidOperationException($"Guard failed: {condition}");
    }
  }
}
