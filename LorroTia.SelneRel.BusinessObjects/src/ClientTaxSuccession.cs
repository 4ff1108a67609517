using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a tax case for inheritances and gifts.
    /// </summary>
    [System.Serializable]
    public class ClientTaxSuccession
    {
        // **********************************************************************
        // type="Succession_Variant"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxSuccessionVariant> Items { get; set; }
    }

    /// <summary>
    /// Represents a tax variant.
    /// </summary>
    [System.Serializable]
    public class ClientTaxSuccessionVariant
    {
        // **********************************************************************
        // type="Succession_Beneficiary"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<object> Items { get; set; }
    }

    /// <summary>
    /// Represents a succession beneficiary.
    /// </summary>
    [System.Serializable]
    public class ClientTaxSuccessionVariantBeneficiary
    {
        // **********************************************************************
        // type="Succession_Beneficiary_Domicile"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxSuccessionVariantBeneficiaryDomicile> Items { get; set; }
    }

    /// <summary>
    /// Represents a succession beneficiary domicile.
    /// </summary>
    [System.Serializable]
    public class ClientTaxSuccessionVariantBeneficiaryDomicile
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
