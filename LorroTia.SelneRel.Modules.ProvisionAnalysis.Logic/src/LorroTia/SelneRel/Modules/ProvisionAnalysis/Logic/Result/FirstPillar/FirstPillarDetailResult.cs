/*
 * Gathers the first-pillar detail for one person. It holds the two account-calculation children,
 * retirement age and month, the risk pensions, and lists of retirement pensions and children's
 * pensions over time. It implements IBusinessResultObject and exports Id as primary key. Each
 * child object and list starts as null because nothing here creates them.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    [Serializable]
    public class FirstPillarDetailResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        /// <summary>
        /// Both the simplified and the individual-account results can be set at the same time;
        /// nothing in this class makes them exclusive.
        /// </summary>
        [ExportableChildObject("oasiSimplified")]
        public OasiSimplifiedResult OasiSimplifiedResult { get; set; }

        [ExportableChildObject("oasiIndividualAccount")]
        public OasiIndividualAccountResult OasiIndividualAccountResult { get; set; }

        [ExportableValue("retirementAge")]
        public Int32 RetirementAge { get; set; }

        /// <summary>
        /// A plain integer with no range check, so it is not limited to 1–12 here.
        /// </summary>
        [ExportableValue("retirementMonth")]
        public Int32 RetirementMonth { get; set; }

        [ExportableValue("basePensionRisk")]
        public Decimal BasePensionRisk { get; set; }

        [ExportableValue("disabilityPension")]
        public Decimal DisabilityPension { get; set; }

        [ExportableValue("disabilityChildrenPension")]
        public Decimal DisabilityChildrenPension { get; set; }

        [ExportableValue("survivorsPension")]
        public Decimal SurvivorsPension { get; set; }

        [ExportableValue("orphansPension")]
        public Decimal OrphansPension { get; set; }

        [ExportableChildList("retirementPensions", "retirementPensionEntry")]
        public List<RetirementPension> RetirementPensions { get; set; }

        [ExportableChildList("retirementChildrenPensions", "retirementChildrenPensionEntry")]
        public List<RetirementChildPension> RetirementChildrenPensions { get; set; }
    }
}
