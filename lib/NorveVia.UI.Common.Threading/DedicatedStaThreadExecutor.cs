/*
 * Runs functions one at a time on a single background STA thread and blocks each caller until its
 * result is ready. Dispose stops new work from being queued, and the thread ends once the queued
 * work has drained.
 */
using System.Collections.Concurrent;

namespace NorveVia.UI.Common.Threading;

public sealed class DedicatedStaThreadExecutor : IDisposable
{
  private readonly BlockingCollection<Action> _work = new();

  public DedicatedStaThreadExecutor()
  {
    var thread = new Thread(() =>
    {
      foreach (var action in _work.GetConsumingEnumerable())
      {
        action();
      }
    }) { IsBackground = true };
    // Apartment state can only be set before the thread starts.
    thread.SetApartmentState(ApartmentState.STA);
    thread.Start();
  }

  public T Execute<T>(Func<T> func)
  {
    // Run on the STA thread; GetResult rethrows what the function threw.
    var task = new Task<T>(func);
    _work.Add(task.RunSynchronously);
    return task.GetAwaiter().GetResult();
  }

  public void Dispose() => _work.CompleteAdding();
}
