/*
 * Runs the restarter service in-process and checks its log for one restart of the configured
 * services. The config file starts out unreadable and is then replaced with a restart time in the
 * current minute. The test waits, reads only the log text added during the run, and restores the
 * previous config afterwards.
 */
using ServiceRestarter.Config;
using ServiceRestarter.Service;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Backend.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Wraps OnStart and OnStop so the test can start and stop the service directly.
        /// </summary>
        private sealed class StartableService : Service1
        {
            public void Start() => OnStart(new string[0]);
            public void End() => OnStop();
        }

        [Fact]
        public void RestartsTheConfiguredServicesAtTheConfiguredMinute()
        {
            var manager = new ConfigManager();
            var savedConfig = File.Exists(manager.sConfigPath) ? File.ReadAllText(manager.sConfigPath) : null;
            // Late in a minute the test waits until about one second past the next minute. At
            // second 50 it sleeps 11 s. This keeps the saved restart minute and most of the
            // polling within one minute.
            if (DateTime.Now.Second > 42) Thread.Sleep((61 - DateTime.Now.Second) * 1000);
            // Truncated JSON makes the service's first load fail, which produces the expected
            // "[Error] Couldn't load the configuration file." line.
            File.WriteAllText(manager.sConfigPath, "{\"RestartTimeTicks\": ");

            var service = new StartableService();
            var logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"ServiceRestarter\Logs", "LogFile_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // Records the log's current length so that only text appended by this run is checked.
            var logStart = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
            string log = "";
            try
            {
                service.Start();
                Thread.Sleep(1500);
                manager.SaveConfig(new ConfigItem { RestartTimeTicks = DateTime.Now.Ticks, RestartSql = false, RestartApi = true });
                // Polls up to 100 times every 200 ms, about 20 s, until the ActConnectLink entry
                // appears.
                for (var i = 0; i < 100 && !log.Contains("ActConnectLink -"); i++)
                {
                    Thread.Sleep(200);
                    log = File.Exists(logFile) ? File.ReadAllText(logFile).Substring((int)logStart) : "";
                }
            }
            finally
            {
                // The finally block stops the service and restores the earlier config, or deletes
                // the file if there was none.
                service.End();
                if (savedConfig != null) File.WriteAllText(manager.sConfigPath, savedConfig);
                else File.Delete(manager.sConfigPath);
            }

            var lines = log.Split('\n');
            Assert.Contains(lines, l => l.Contains("[Error] Couldn't load the configuration file."));
            // Exactly one restart is expected, even though the service may check the time more
            // than once within the minute.
            Assert.Single(lines, l => l.Contains("[Info] Restarting services..."));
            Assert.Contains(lines, l => l.Contains("[Info] Restarting serivce: ActWebApiService"));
            Assert.Contains(lines, l => l.Contains("[Error] Unable to restart service. ActWebApiService"));
            Assert.Contains(lines, l => l.Contains("[Error] Unable to restart service. ActConnectLink"));
            // RestartSql is false, so the SQL service must never be named.
            Assert.DoesNotContain(lines, l => l.Contains("MSSQL$ACT7"));
        }
    }
}
