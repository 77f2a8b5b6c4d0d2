/*
 * Saves the restarter's settings from three arguments, then loads them back and prints them. The
 * time must match HH:mm exactly under the invariant culture, so 03:00 parses but 3:00 throws.
 * Because the pattern has no date, ParseExact fills in the current date, and the saved Ticks
 * include it. bool.Parse accepts only true or false, in any case, and throws on anything else.
 */
using ServiceRestarter.Config;
using System;
using System.Globalization;

namespace ServiceRestarter.Examples
{
    /// <summary>
    /// Saves the restarter's settings: SetRestartTime.exe HH:mm RestartSql RestartApi
    /// (for example 03:00 true true), then prints what is read back.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: SetRestartTime.exe HH:mm RestartSql(true|false) RestartApi(true|false)");
                return 1;
            }

            var manager = new ConfigManager();
            manager.SaveConfig(new ConfigItem
            {
                RestartTimeTicks = DateTime.ParseExact(args[0], "HH:mm", CultureInfo.InvariantCulture).Ticks,
                RestartSql = bool.Parse(args[1]),
                RestartApi = bool.Parse(args[2])
            });

            // Reading back after the save makes the printout show what the file at sConfigPath now
            // holds.
            var config = manager.LoadConfig();
            Console.WriteLine("Saved to " + manager.sConfigPath);
            Console.WriteLine("Restart time: " + new DateTime(config.RestartTimeTicks).ToString("HH:mm"));
            Console.WriteLine("RestartSql: " + config.RestartSql);
            Console.WriteLine("RestartApi: " + config.RestartApi);
            return 0;
        }
    }
}
