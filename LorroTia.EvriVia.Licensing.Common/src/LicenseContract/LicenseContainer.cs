using System;
using System.Runtime.Serialization;

namespace LorroTia.EvriVia.Licensing.Common.LicenseContract
{
    /// <summary>
    /// A licence as the server issues it: the licence information and the server's signature over
    /// its serialized form. Stored as a base64 string of its serialized form.
    /// </summary>
    [DataContract(Namespace = LicenseContractNamespace.Value)]
    public class LicenseContainer
    {
        [DataMember]
        public LicenseInformation LicenseInformation { get; set; }

        [DataMember]
        public byte[] Signature { get; set; }
    }

    /// <summary>
    /// The licensee's key, when the licence was issued, whether it is a vendor-internal (Five)
    /// licence, and the modules it unlocks.
    /// </summary>
    [DataContract(Namespace = LicenseContractNamespace.Value)]
    public class LicenseInformation
    {
        [DataMember]
        public Guid LicenseKey { get; set; }

        [DataMember]
        public DateTime IssueDate { get; set; }

        [DataMember]
        public bool IsFive { get; set; }

        [DataMember]
        public System.Collections.ObjectModel.Collection<LicensedModule> LicensedModules { get; set; } = new System.Collections.ObjectModel.Collection<LicensedModule>();
    }

    /// <summary>
    /// One module of a licence; no expiration date means it does not expire.
    /// </summary>
    [DataContract(Namespace = LicenseContractNamespace.Value)]
    public class LicensedModule
    {
        [DataMember]
        public Guid ModuleId { get; set; }

        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public bool IsDemo { get; set; }
    }

    internal static class LicenseContractNamespace
    {
        public const string Value = "LorroTia.EvriVia.Licensing.Common.LicenseContract";
    }
}
