// Stands in for the licence server's WCF contract (the server is not in the checkout): the one
// operation the licensing client calls.
using System;
using System.ServiceModel;

namespace LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing
{
    [ServiceContract]
    public interface ILicensingServiceContract
    {
        /// <summary>
        /// The licence for the key, profile and application version, or a result without licence.
        /// </summary>
        [OperationContract]
        LicenseResult GetLicense(Guid licenseKey, string profileGuid, string applicationVersion, string additionalInfo);
    }
}
