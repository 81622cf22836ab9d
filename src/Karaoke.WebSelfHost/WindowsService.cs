/*
 * Adapts an IService to the Windows service lifecycle, forwarding the service control manager's
 * start and stop notifications to its Start and Stop.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;

namespace Karaoke.WebSelfHost
{
  [ExcludeFromCodeCoverage]
  internal class WindowsService : ServiceBase
  {
    private readonly IService _service;

    public WindowsService(IService service)
    {
      _service = service;
    }

    protected override void OnStart(string[] args)
    {
      _service.Start();
    }

    protected override void OnStop()
    {
      _service.Stop();
    }
  }
}
