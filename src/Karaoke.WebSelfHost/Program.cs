/*
 * Runs the self-hosted web service either as a console process or under the Windows service
 * control manager, chosen by whether the only argument is "/debug". In console mode it starts the
 * service, blocks on a reset event until Control-C sets it, then stops and disposes the service.
 * Otherwise it wraps the service in WindowsService and hands it to ServiceBase.Run. Both paths
 * start through StartCoreSafe, which logs a thrown exception and returns false instead of letting
 * it escape.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceProcess;
using System.Threading;
using Common.Logging;

namespace Karaoke.WebSelfHost
{
  [ExcludeFromCodeCoverage]
  internal static class Program
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(Program));

    private static void Main(string[] args)
    {
      // Any other argument count or value, including none, takes the service path.
      if (args.Length == 1 && args[0] == "/debug")
      {
        Logger.Info("Running in console mode. Press Control-C to quit.");
        using (var service = new WebSelfHostService())
        {
          using (var stopEvent = new ManualResetEvent(false))
          {
            var coreStarted = StartCoreSafe(() => service.Start());

            var coreStopped = false;
            Console.TreatControlCAsInput = false;
            Console.CancelKeyPress += (sender, e) =>
              {
                Logger.Info("Control-C detected; stopping service...");
                // A second Control-C only logs, since the event is already set.
                if (!coreStopped)
                {
                  coreStopped = true;
                  stopEvent.Set();
                }
                else
                {
                  Logger.Info("Control-C already detected; ignoring subsequent occurrence");
                }
                e.Cancel = true; // set this flag to true because we're handling the control-c signal and we want to keep running
              };

            // Stop runs only if Start did not throw, but the using blocks dispose the service
            // either way.
            stopEvent.WaitOne();

            if (coreStarted)
            {
              service.Stop();
            }
          }
        }
      }
      else
      {
        try
        {
          var servicesToRun = new ServiceBase[]
            {
            new WindowsService(new WebSelfHostService())
            };
          // Service OnStart events don't return errors if they fail, so I can't really do anything here to notify the user that this service failed to start
          StartCoreSafe(() => { ServiceBase.Run(servicesToRun); });
        }
        catch (Exception ex)
        {
          Logger.ErrorFormat("Error occurred trying to start worker. Dying gracefully...", ex);
        }
      }
    }

    /// <summary>
    /// Returns true when the action completes and false when it throws.
    /// </summary>
    private static bool StartCoreSafe(Action startAction)
    {
      var coreStarted = true;
      try
      {
        startAction();
      }
      catch (Exception ex)
      {
        Logger.ErrorFormat("Error occurred trying to start worker. Dying gracefully...", ex);
        coreStarted = false;
      }

      return coreStarted;
    }
  }
}
