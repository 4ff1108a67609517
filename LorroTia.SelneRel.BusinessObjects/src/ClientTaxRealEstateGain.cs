using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a tax case for real estate gains tax.
    /// </summary>
    [System.Serializable]
    public class ClientTaxRealEstateGain
    {
        // **********************************************************************
        // type="RealEstateGain_Variant"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public Collection<ClientTaxRealEstateGainVariant> Items { get; set; }
    }

    /// <summary>
    /// Represents a tax variant.
    /// </summary>
    [System.Serializable]
    public class ClientTaxRealEstateGainVariant
    {
        // **********************************************************************
        // type="RealEstateGain_Domicile"
        // **********************************************************************
        /// <summary>
        /// Gets or sets the domicile.
        /// </summary>
        public ClientTaxRealEstateGainVariantDomicile Domicile { get; set; }

        /// <summary>
        /// Gets or sets the family.
        /// </summary>
        public Family Family { get; set; }
    }

    /// <summary>
    /// Represents a prove domicile.
    /// </summary>
    [System.Serializable]
    public class ClientTaxRealEstateGainVariantDomicile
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
