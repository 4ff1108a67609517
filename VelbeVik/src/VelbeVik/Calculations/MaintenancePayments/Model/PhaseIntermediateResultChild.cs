namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    using global::VelbeVik.Models.MaintenancePayments.V2.Dto;

    /// <summary>
    /// Per-child, per-phase intermediate figures, all decimal and monthly unless named yearly.
    /// Leading and second hold the two adults' values side by side. Every member is a plain
    /// settable property with no checks, so nothing here keeps the totals consistent with their
    /// parts; whoever fills it must set TotalLivingCostsLeadingAndSecondMonthly, and
    /// IncomeAfterMaintenancePaymentYearly against the monthly figure, itself. PhaseId and ChildId
    /// mirror the DTO keys.
    /// </summary>
    public class PhaseIntermediateResultChild
    {
        /// <summary>
        /// Summe der Unterhaltshaftung quartalsweise der BE/BI (Berechtigter)
        /// </summary>
        public decimal ChildAllowance { get; set; }

        /// <summary>
        /// DTO-Phase
        /// </summary>
        public int PhaseId { get; set; }

        /// <summary>
        /// DTO-ChildId
        /// </summary>
        public int ChildId { get; set; }

        /// <summary>
        /// Lebensbedarf leibh. Kind monatlich
        /// </summary>
        public LivingCostsChildDto LivingCostsMonthlyLeading { get; set; }

        /// <summary>
        /// Lebensbedarf zweitrangiges Kind monatlich
        /// </summary>
        public LivingCostsChildDto LivingCostsMonthlySecond { get; set; }

        /// <summary>
        /// berücksichtigte velangte Vorteile (BE/BI) monatlich
        /// </summary>
        public decimal TaxesReceiverMonthly { get; set; }

        /// <summary>
        /// Gesamtbedarf leibhaftiges Kind monatlich
        /// </summary>
        public decimal TotalLivingCostsLeadingMonthly { get; set; }

        /// <summary>
        /// Gesamtbedarf zweitrangiges Kind monatlich
        /// </summary>
        public decimal TotalLivingCostsSecondMonthly { get; set; }

        /// <summary>
        /// Gesamtbedarf leibhaftiges Kind + zweitrangiges Kind monatlich
        /// </summary>
        public decimal TotalLivingCostsLeadingAndSecondMonthly { get; set; }

        /// <summary>
        /// Überschuss monatlich
        /// </summary>
        public decimal OverplusMonthly { get; set; }

        /// <summary>
        /// monatl. Gesamtbedarf (ungedeckt)
        /// </summary>
        public decimal NeedMonthly { get; set; }

        /// <summary>
        /// einzusetzender Bedarf (BE/BI) monatlich
        /// </summary>
        public decimal NeedReceiverMonthly { get; set; }

        /// <summary>
        /// zu bezahlender Unterhalt monatlich
        /// </summary>
        public decimal MaintenancePaymentMonthly { get; set; }

        /// <summary>
        /// Row "Auch das Kind erhält..."
        /// </summary>
        public bool DoesTheChildGetTheMaintenancePayment { get; set; }

        /// <summary>
        /// Behalten monatlich
        /// </summary>
        public decimal IncomeAfterMaintenancePaymentMonthly { get; set; }

        /// <summary>
        /// Behalten jährlich
        /// </summary>
        public decimal IncomeAfterMaintenancePaymentYearly { get; set; }
    }
}
