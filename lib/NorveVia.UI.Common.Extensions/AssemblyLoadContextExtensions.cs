/*
 * Makes a load context resolve failed loads from assemblies it already holds, matching by simple
 * name only and ignoring version.
 */
using System.Runtime.Loader;

namespace NorveVia.UI.Common.Extensions;

public static class AssemblyLoadContextExtensions
{
  public static void MapResolvingToCurrentContext(this AssemblyLoadContext context) =>
    context.Resolving += (_, name) => context.Assemblies.FirstOrDefault(assembly => assembly.GetName().Name == name.Name);
}
