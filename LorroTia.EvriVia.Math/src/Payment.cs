namespace LorroTia.EvriVia.Math
{
    using System;

    /// <summary>
    /// One payment stream with an amount and a range of years that includes both ends. Leaving the
    /// range empty means every year.
    /// </summary>
    public class Payment
    {
        private uint? relativeYearFrom;

        private uint? relativeYearTo;

        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the relative start-year from where the Amount starts. The payment is only accounted for when 
        /// the current year number is equal or larger than this value.
        /// </summary>
        public uint? RelativeYearFrom
        {
            get
            {
                return this.relativeYearFrom;
            }

            set
            {
                // From must not be greater than To. The check is made in both setters, so set them
                // in an order where each step is valid on its own.
                if (this.RelativeYearTo.HasValue && value > this.RelativeYearTo)
                {
                    throw new ArgumentException($"{nameof(value)} must be <= {nameof(this.RelativeYearTo)}.");
                }

                this.relativeYearFrom = value;
            }
        }

        /// <summary>
        /// Gets or sets the relative end-year until which the Amount lasts. The payment is only accounted for when 
        /// the current year number is equal or smaller than this value. If left blank, that means the 
        /// payment continues till forever.
        /// </summary>
        public uint? RelativeYearTo
        {
            get
            {
                return this.relativeYearTo;
            }

            set
            {
                // The same rule seen from To. Setting To below an existing From throws, and the
                // old value is kept.
                if (this.RelativeYearFrom.HasValue && this.RelativeYearFrom > value)
                {
                    throw new ArgumentException($"{nameof(value)} must be >= {nameof(this.RelativeYearFrom)}.");
                }

                this.relativeYearTo = value;
            }
        }
    }
}
