// Stands in for the licence server (not in the checkout): it issues no licence, whatever it is
// asked, so every check against it refuses.
using System;

namespace LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing
{
    public class RefusingLicensingService : ILicensingServiceContract
    {
        public LicenseResult GetLicense(Guid licenseKey, string profileGuid, string applicationVersion, string additionalInfo)
        {
            return new LicenseResult { Message = "No licence server is available; no licence is issued." };
        }
    }
}
