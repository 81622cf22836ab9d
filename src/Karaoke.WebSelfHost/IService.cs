/*
 * Contract for a disposable service that can be started and stopped.
 */
using System;

namespace Karaoke.WebSelfHost
{
  public interface IService : IDisposable
  {
    void Start();

    void Stop();
  }
}
