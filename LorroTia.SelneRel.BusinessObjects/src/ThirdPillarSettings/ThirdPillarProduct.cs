/*
 * Describes one third pillar product: a Guid id, product and pillar types, a risk protection flag,
 * yields for men and women, and a localizable description. The constructor creates an empty
 * LocalizableString, so LocalizedDescriptions is not null on a new object.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
    [Serializable]
    [DataModelClass]
    public class ThirdPillarProduct
    {
        public ThirdPillarProduct()
        {
            LocalizedDescriptions = new LocalizableString();
        }

        /// <summary>
        /// A Guid exported as 'productId' rather than a primary-key int; a new product holds
        /// Guid.Empty until set.
        /// </summary>
        [ExportableValue("productId")]
        public Guid Id { get; set; }

        /// <summary>
        /// Both enum fields carry a second key for their code through ExportableEnumKey.
        /// </summary>
        [ExportableValue("productType",ExportableEnumKey = "productTypeCode")]
        public ThirdPillarProductType ProductType { get; set; }

        [ExportableValue("pillarType", ExportableEnumKey = "pillarTypeCode")]
        public ThirdPillarType PillarType { get; set; }
        
        [ExportableValue("hasRiskProtection")]
        public bool HasRiskProtection { get; set; }

        [ExportableValue("yieldMen")]
        public decimal YieldMan { get; set; }

        [ExportableValue("yieldWomen")]
        public decimal YieldWomen { get; set; }

        /// <summary>
        /// ExportAllLanguages is set, so the description is marked for export in every language it
        /// holds.
        /// </summary>
        [ExportableLocalizableString("description", ExportAllLanguages = true)]
        public LocalizableString LocalizedDescriptions { get; set; }
    }
}
