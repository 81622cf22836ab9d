/*
 * Self-hosts the OWIN web app configured by Startup at the address in the baseAddress app setting.
 * Start keeps the host handle in _webApp, and Dispose releases it, which shuts the host down; Stop
 * only logs.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using Common.Logging;
using Microsoft.Owin.Hosting;

namespace Karaoke.WebSelfHost
{
  [ExcludeFromCodeCoverage]
  internal class WebSelfHostService : IService
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(WebSelfHostService));
    private IDisposable _webApp;

    public void Start()
    {
      var baseAddress = ConfigurationManager.AppSettings["baseAddress"];
      _webApp = WebApp.Start<Startup>(baseAddress);
      Logger.InfoFormat("Service Start at {0}...", baseAddress);
    }

    public void Stop()
    {
      Logger.Info("Service Stop...");
    }

    public void Dispose()
    {
      Logger.Info("Service Dispose...");
      // The null check covers Dispose when Start never stored a host.
      _webApp?.Dispose();
    }
  }
}
