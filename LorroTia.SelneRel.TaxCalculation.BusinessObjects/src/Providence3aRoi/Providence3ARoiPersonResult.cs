/*
 * Collects one person's 3a return result: birth date, gender, existing and new payments, tax gain
 * and the per-contract results below it. The constructor starts the contract list empty, but its
 * setter is public, so callers can swap in their own list.
 */
using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi
{
    public class Providence3ARoiPersonResult
    {
        public Providence3ARoiPersonResult()
        {
            ContractResults = new Collection<Providence3ARoiContractResult>();
        }

        public int PersonId { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public GenderType? Gender { get; set; }

        public decimal? Payment3AExisting { get; set; }

        public decimal? Payment3ANew { get; set; }

        public decimal? TaxGain { get; set; }

        public decimal? Prime3ANewNet { get; set; }

        /// <summary>
        /// Marks whether this person is the leading one of the variant.
        /// </summary>
        public bool IsLeading { get; set; }

        public Collection<Providence3ARoiContractResult> ContractResults { get; set; }

        public decimal TaxPayerTotal { get; set; }

        public decimal TotalOtherCapitalPaymentsInYear { get; set; }

        public decimal? TotalNetInvestment { get; set; }
    }
}
