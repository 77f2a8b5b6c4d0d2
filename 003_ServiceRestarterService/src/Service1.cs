/*
 * Runs a background loop inside a Windows service that restarts chosen Windows services once a day
 * at a configured hour and minute. OnStart starts the loop on a pool thread, and OnStop cancels
 * the shared token source that the loop checks after each pass. Each pass reloads settings,
 * compares the local clock with the configured time, and calls RestartService for each flagged
 * service, which logs failures instead of throwing them.
 */
using KQC.Logging;
using ServiceRestarter.Config;
using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceRestarter.Service
{
    public class Service1 : ServiceBase
    {

        /// <summary>
        /// OnStop cancels this and ProgramLoop polls it; the token given to Task.Run only keeps a
        /// loop that has not yet begun from starting.
        /// </summary>
        CancellationTokenSource _cts;
        private IContainer components;

        public Service1()
        {
            InitializeComponent();
            _cts = new CancellationTokenSource();
            Logger.Instance.Initialize(@"ServiceRestarter\Logs", 30, false);
        }

        protected override void OnStart(string[] args)
        {
            Task.Run(new Action(ProgramLoop), _cts.Token);
        }

        protected override void OnStop()
        {
            _cts.Cancel();
        }

        private void ProgramLoop()
        {
            // MinValue lets the first matching minute count, since any current time minus it is
            // far more than one minute.
            var lastRestart = DateTime.MinValue;
            do
            {
                var timeNow = DateTime.Now;
                // Settings are reread on every pass, so edits take effect without restarting this
                // service; missing settings fall back to defaults, and a file that can't be read
                // is logged and tried again on the next pass.
                ConfigItem item;
                try
                {
                    item = new ConfigManager().LoadConfig();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Log(ex.Message, KQC.Logging.LogLevel.Error);
                    Thread.Sleep(1 * 1000);
                    // In a do-while, continue still evaluates the loop condition, so a stop
                    // request ends the loop even while loading keeps failing.
                    continue;
                }
                if (item == null) item = new ConfigItem();
                // Only the hour and minute of these ticks are used, so ticks for 03:15 on any date
                // trigger whenever the local clock reads 03:15.
                var timeConfig = new DateTime(item.RestartTimeTicks);

                // With one-second sleeps the clock shows the same minute about sixty times, and
                // the one-minute guard lets only the first of those passes through.
                if (timeNow.Hour != timeConfig.Hour || timeNow.Minute != timeConfig.Minute || (timeNow - lastRestart).TotalMinutes < 1)
                {
                    Thread.Sleep(1 * 1000);
                    continue;
                }
                lastRestart = timeNow;
                Logger.Instance.Log("Restarting services...");

                if (item.RestartSql)
                {
                    RestartService("MSSQL$ACT7");
                }
                if (item.RestartApi)
                {
                    RestartService("ActWebApiService");
                    RestartService("ActConnectLink");
                }
                
                Thread.Sleep(1 * 1000);

            } while (!_cts.IsCancellationRequested);
        }

        private void RestartService(String serviceName)
        {            
            Logger.Instance.Log("Restarting serivce: "+serviceName);
            try
            {
                //http://stackoverflow.com/questions/3237071/restarting-a-windows-service-through-a-windows-service/3237172#3237172
                using (ServiceController controller = new ServiceController(serviceName))
                {
                    int millisec1 = Environment.TickCount;
                    TimeSpan timeout = TimeSpan.FromMilliseconds(15000);
                    // A service that is already stopped or stopping is not sent Stop, and the code
                    // goes straight to Start.
                    if (controller.Status != ServiceControllerStatus.Stopped && controller.Status != ServiceControllerStatus.StopPending)
                    {
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }

                    // count the rest of the timeout
                    int millisec2 = Environment.TickCount;
                    // Stop and start share one 15-second budget, so if stopping took 4000 ms,
                    // start gets 11000 ms.
                    timeout = TimeSpan.FromMilliseconds(15000 - (millisec2 - millisec1));

                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
            }
            catch(Exception ex)
            {
                // WaitForStatus throws when it times out, so a slow service ends up here like a
                // missing one does, and the loop goes on to the next service.
                Logger.Instance.Log("Unable to restart service. "+serviceName + " - "+ ex.Message, KQC.Logging.LogLevel.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
