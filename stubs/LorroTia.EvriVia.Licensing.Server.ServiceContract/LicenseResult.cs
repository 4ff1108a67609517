// Stands in for the licence server's answer type of its WCF contract (the server is not in the
// checkout): the licence as base64 string of a signed LicenseContainer, or none and a message why.
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing
{
    [DataContract]
    public class LicenseResult
    {
        [DataMember]
        public string License { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
