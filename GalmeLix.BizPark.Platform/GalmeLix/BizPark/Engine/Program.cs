namespace GalmeLix.BizPark.Engine
{
    using System.ServiceProcess;

    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] servicesToRun;
            ServiceBase[] ServicesToRun = new ServiceBase[] { new RemotingHostService() };
            servicesToRun = ServicesToRun;
            ServiceBase.Run(servicesToRun);
        }
    }
}
