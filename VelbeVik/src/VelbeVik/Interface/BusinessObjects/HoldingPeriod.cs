/*
 * Mutable period of whole years plus months.
 */
namespace VelbeVik.Interface.BusinessObjects
{
    public class HoldingPeriod
    {
        /// <summary>
        /// Both start at 0 and are stored as given; months above 11 are not folded into years.
        /// </summary>
        private int _years;

        private int _months;

        public int Years
        {
            get
            {
                return this._years;
            }
            set
            {
                this._years = value;
            }
        }

        public int Months
        {
            get
            {
                return this._months;
            }
            set
            {
                this._months = value;
            }
        }
    }
}
