/*
 * Service entry point that runs one RemotingHostService under the service control manager until it
 * stops.
 */
namespace GalmeLix.BizPark.Engine
{
    using System.ServiceProcess;

    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] servicesToRun = new ServiceBase[] { new RemotingHostService() };
            ServiceBase.Run(servicesToRun);
        }
    }
}
