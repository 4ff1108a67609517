/*
 * Describes one expected benefit of a test case. It holds the criteria TestLogic uses to narrow
 * the calculated benefits (due date, event, pillar, capital and existing flags, description type,
 * provider and recipient), the expected amount or a formula that produces it, a tolerance, and
 * whether the benefit must be absent.
 */
using System;
using Newtonsoft.Json;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    [Serializable]
    public class BenefitResultTest
    {
        public BenefitResultTest()
        {
        }

        public BenefitResultStatusType BenefitResultStatusType { get; set; }

        public int? SortCriteria { get; set; }

        public bool Leading { get; set; }

        public RecipientType Recipient { get; set; }

        public DateTime DueDate { get; set; }

        public DataModel.EventType EventType { get; set; }

        public DataModel.PillarType PillarType { get; set; }

        public DataModel.BenefitType BenefitDescriptionType { get; set; }

        public DataModel.ProviderType BenefitType { get; set; }

        public decimal Amount { get; set; }

        public bool IsYearlyAmount { get; set; }

        public string AmountFormula { get; set; }

        public bool IsCapital { get; set; }

        public bool IsExisting { get; set; }

        public string Description { get; set; }

        public int? Tolerance { get; set; }

        public bool? NonExistent { get; set; }

        /// <summary>
        /// Failed and ErrorMessage are rewritten by each verification run and are left out of JSON,
        /// so saved test cases keep only expectations.
        /// </summary>
        [JsonIgnore]
        public bool? Failed { get; set; }

        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }
}
