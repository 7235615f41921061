/*
 * Turns one JSON request line into one JSON reply line by calling the IIsolationFacade method
 * named in "Method". The "Parameters" object is deserialized into that method's parameter record.
 * The reply is {"Result": value} on success or {"Error": message} on any failure.
 */
using NorveVia.Kpm.UI.Remoting.Facade.Isolation;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NorveVia.Kpm.UI.Remoting.Protocol;

public sealed class ProductMessageHandler(IIsolationFacade facade)
{
  public string Handle(string requestLine)
  {
    try
    {
      var request = JsonNode.Parse(requestLine)!;
      var name = (string)request["Method"]!;
      // An unknown name throws, and the exception's message names the method, which the caller
      // then sees in Error.
      var method = typeof(IIsolationFacade).GetMethod(name) ?? throw new MissingMethodException(nameof(IIsolationFacade), name);
      // Only the first parameter is bound, which matches the facade's methods since each takes a
      // single record.
      var parameters = request["Parameters"].Deserialize(method.GetParameters()[0].ParameterType);
      // DoNotWrapExceptions keeps the facade's own exception, so Error carries its message instead
      // of a TargetInvocationException's.
      var result = method.Invoke(facade, BindingFlags.DoNotWrapExceptions, null, [parameters], null);
      return JsonSerializer.Serialize(new { Result = result });
    }
    catch (Exception exception)
    {
      return JsonSerializer.Serialize(new { Error = exception.Message });
    }
  }
}
