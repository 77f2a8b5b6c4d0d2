/*
 * Gives each test its own server instance, loaded from data.json and bound to a free loopback
 * port. It also supplies a helper for a logged-in admin client. xUnit calls Dispose after each
 * test, which shuts the server down.
 */
using CALDAVIO.Framework;
using EvvolorWebApi;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Backend.Tests
{
    /// <summary>
    /// Starts the EVVOLOR Web API replacement in-process on a free loopback port for each test.
    /// </summary>
    public abstract class WebApiTests : IDisposable
    {
        /// <summary>
        /// The id the admin login is expected to report as CurrentUserID.
        /// </summary>
        protected static readonly Guid AdminId = Guid.Parse("6f1c2b7e-3d41-4c55-9a8e-0b1d2c3e4f51");
        protected readonly string Url;
        private readonly WebApiServer _server;

        protected WebApiTests()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped again so
            // the server can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _server = new WebApiServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            _server.Start(Url);
        }

        protected EVVOLORFramework LoggedIn()
        {
            // Uses the credentials the server accepts.
            var framework = new EVVOLORFramework(Url, "Demo", "admin", "admin123");
            framework.LogIn();
            return framework;
        }

        public void Dispose()
        {
            _server.Dispose();
        }
    }
}
