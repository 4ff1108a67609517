// Stand-in for the licence server's host (not in the checkout and not to be had): it serves the refusing
// licence service (stubs/LorroTia.EvriVia.Licensing.Server.ServiceContract) over basicHttpBinding on this
// machine, so the program's licence request gets its refusal. No licence is ever issued.
// Start: mono LicensingService.Server.exe [address]; the default is the address of SelneRel.exe.config.
namespace LicensingService.Server
{
    using System;
    using System.ServiceModel;
    using System.Threading;
    using LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing;

    public static class Program
    {
        public const string DefaultAddress = "http://127.0.0.1:8731/LicensingService";

        public static void Main(string[] args)
        {
            var host = new ServiceHost(typeof(RefusingLicensingService), new Uri(args.Length > 0 ? args[0] : DefaultAddress));
            host.AddServiceEndpoint(typeof(ILicensingServiceContract), new BasicHttpBinding(), string.Empty);
            host.Open();
            Console.WriteLine("Refusing licence server listening on " + host.BaseAddresses[0] + " until stopped (Ctrl+C or kill).");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
