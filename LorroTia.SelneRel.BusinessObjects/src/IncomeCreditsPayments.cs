using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents income credits payments.
    /// </summary>
    [System.Serializable]
    public class IncomeCreditsPayments : IBusinessObject
    {
        /// <summary>
        /// Credit type.
        /// </summary>
        [ExportableValue("creditType", ExportableEnumKey = "creditTypeCode")]
        public CreditType CreditType { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Credit federal.
        /// </summary>
        [ExportableValue("creditFederation")]
        public decimal CreditFederation { get; set; }

        /// <summary>
        /// Credit canton.
        /// </summary>
        [ExportableValue("creditCanton")]
        public decimal CreditCanton { get; set; }

        /// <summary>
        /// Credit municipality.
        /// </summary>
        [ExportableValue("creditMunicipality")]
        public decimal CreditMunicipality { get; set; }

        /// <summary>
        /// Credit parish.
        /// </summary>
        [ExportableValue("creditParish")]
        public decimal CreditParish { get; set; }

        /// <summary>
        /// Credit not assigned.
        /// </summary>
        [ExportableValue("creditNotAssigned")]
        public decimal CreditNotAssigned { get; set; }

        /// <summary>
        /// Unique identification number.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Domicile id.
        /// </summary>
        public int DomicileId { get; set; }
    }
}
