/*
 * Builds a Web API configuration through WebApiConfig.Register and adds it to the OWIN pipeline
 * that WebApp.Start passes in.
 */
using System.Diagnostics.CodeAnalysis;
using System.Web.Http;
using Karaoke.Web.Configuration;
using Owin;

namespace Karaoke.WebSelfHost
{
  [ExcludeFromCodeCoverage]
  internal class Startup
  {
    public void Configuration(IAppBuilder appBuilder)
    {
      var config = new HttpConfiguration();
      WebApiConfig.Register(config);

      appBuilder.UseWebApi(config);
    }
  }
}
