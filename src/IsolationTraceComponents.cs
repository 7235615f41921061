/*
 * Holds the component name used to tag this application's traces.
 */
namespace NorveVia.Kpm.UI.Isolation;

public static class IsolationTraceComponents
{
  public const string Application = "Isolation";
}
