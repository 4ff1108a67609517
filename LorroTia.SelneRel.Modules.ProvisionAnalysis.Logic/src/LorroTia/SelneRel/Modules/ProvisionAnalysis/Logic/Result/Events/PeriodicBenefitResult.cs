/*
 * Holds one periodic payment of a benefit: its type, period bounds, due date, period number, and
 * the payment as pension and as capital. It carries no serialization or export attributes.
 */
using System;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    public class PeriodicBenefitResult
    {
        public PeriodicBenefitType PeriodicBenefitType { get; set; }

        public DateTime PeriodStart { get; set; }

        public DateTime PeriodEnd { get; set; }

        public DateTime DueDate { get; set; }

        public Int32 Period { get; set; }

        public Decimal AmountPension { get; set; }

        public Decimal AmountCapital { get; set; }
    }
}
