/*
 * Registers attribute-routed controllers first, then a conventional api/{controller}/{id} route
 * whose id segment may be omitted.
 */
using System.Web.Http;

namespace Karaoke.Web.Configuration
{
  public static class WebApiConfig
  {
    public static void Register(HttpConfiguration config)
    {
      config.MapHttpAttributeRoutes();

      config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
    }
  }
}
