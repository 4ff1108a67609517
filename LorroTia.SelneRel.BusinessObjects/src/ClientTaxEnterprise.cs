using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a tax case case for an enterprise.
    /// </summary>
    [System.Serializable]
    public class ClientTaxEnterprise
    {
        // **********************************************************************
        // type="Enterprise_Variant"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxEnterpriseVariant> Items { get; set; }
    }

    /// <summary>
    /// Represents a tax variant case for an enterprise.
    /// </summary>
    [System.Serializable]
    public class ClientTaxEnterpriseVariant
    {
        // **********************************************************************
        // type="Enterprise"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxEnterpriseVariantEnterprise> Items { get; set; }
    }

    /// <summary>
    /// Represents a enterprise.
    /// </summary>
    [System.Serializable]
    public class ClientTaxEnterpriseVariantEnterprise
    {
        // **********************************************************************
        // type="Enterprise_Domicile"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxEnterpriseVariantEnterpriseDomicile> Items { get; set; }
    }

    /// <summary>
    /// Represents a enterprise domicile.
    /// </summary>
    [System.Serializable]
    public class ClientTaxEnterpriseVariantEnterpriseDomicile
    {
        // **********************************************************************
        // type="Income"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the income.
        /// </summary>
        public object Item { get; set; }
    }
}
