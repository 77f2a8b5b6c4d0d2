/*
 * Hosts the restart worker as a Windows service run by the service control manager.
 */
using System.ServiceProcess;

namespace ServiceRestarter.Service
{
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[]
            {
                new Service1()
            });
        }
    }
}
