// The EVVOLOR Web API replacement: a small working stand-in for the CRM's HTTP server, which
// can't be had here. Usage: EvvolorWebApi.exe [address] [port] [data file]
using System;
using System.IO;
using System.Threading;

namespace EvvolorWebApi
{
    static class Program
    {
        static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "127.0.0.1";
            var port = args.Length > 1 ? args[1] : "5080";
            var dataFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            var prefix = "http://" + address + ":" + port + "/";

            var server = new WebApiServer(dataFile);
            server.Start(prefix);
            Console.WriteLine("EVVOLOR Web API replacement listening on " + prefix + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
