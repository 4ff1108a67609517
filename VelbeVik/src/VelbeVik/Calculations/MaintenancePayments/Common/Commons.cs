namespace VelbeVik.Calculations.MaintenancePayments.Common
{
    /// <summary>
    /// Calendar constants of the maintenance payment calculation.
    /// </summary>
    public static class Commons
    {
        public const int MONTH_JANUAR = 1;

        public const int MONTH_DEZEMBER = 12;

        public const int DAY_31 = 31;
    }
}
