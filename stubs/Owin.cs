// Stand-in for the OWIN packages (Owin, Microsoft.Owin.Hosting, Microsoft.Owin.Host.HttpListener,
// Microsoft.AspNet.WebApi.Owin): hosts Web API's own HttpServer on System.Net.HttpListener.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Hosting;

namespace Owin
{
  /// <summary>
  /// The real interface chains middleware via Use and Build; this stub only holds one handler.
  /// </summary>
  public interface IAppBuilder
  {
    HttpMessageHandler Handler { get; set; }
  }

  public static class WebApiAppBuilderExtensions
  {
    public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
    {
      builder.Handler = new HttpServer(configuration);
      return builder;
    }
  }
}

namespace Microsoft.Owin.Hosting
{
  public static class WebApp
  {
    public static IDisposable Start<TStartup>(string url)
    {
      var app = new AppBuilder();
      typeof(TStartup).GetMethod("Configuration").Invoke(Activator.CreateInstance<TStartup>(), new object[] { app });
      var listener = new HttpListener();
      listener.Prefixes.Add(url);
      listener.Start();
      Listen(listener, new HttpClient(app.Handler));
      return listener;
    }

    private static async void Listen(HttpListener listener, HttpClient client)
    {
      try
      {
        while (true)
        {
          _ = Answer(await listener.GetContextAsync(), client);
        }
      }
      catch (ObjectDisposedException)
      {
      }
    }

    private static async Task Answer(HttpListenerContext context, HttpClient client)
    {
      var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url)
        {
          Content = new StreamContent(context.Request.InputStream)
        };
      request.Properties[HttpPropertyKeys.IsLocalKey] = new Lazy<bool>(() => context.Request.IsLocal);
      foreach (var name in context.Request.Headers.AllKeys)
      {
        var values = context.Request.Headers.GetValues(name);
        if (!request.Headers.TryAddWithoutValidation(name, values))
        {
          request.Content.Headers.TryAddWithoutValidation(name, values);
        }
      }

      var response = await client.SendAsync(request);
      context.Response.StatusCode = (int)response.StatusCode;
      if (response.Content != null)
      {
        // Only the content type reaches the client; the real HttpListener host copies every
        // response header.
        context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
        await response.Content.CopyToAsync(context.Response.OutputStream);
      }

      context.Response.Close();
    }

    private class AppBuilder : global::Owin.IAppBuilder
    {
      public HttpMessageHandler Handler { get; set; }
    }
  }
}
