/*
 * Describes a run of monthly or yearly periods counted from an absolute start date and limited by
 * an analysis window and an optional benefit window. Outside subclasses it can only be built
 * through the static Monthly and Yearly factories, because the constructor is protected. The
 * three-argument overloads reuse the analysis start and end as the benefit window. The object only
 * stores these dates; each GetEnumerator call passes them to a new PeriodicityEnumarator, which
 * does all the period arithmetic, so every foreach starts its own independent walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Providence.Calculation.Logic.Logic
{
    public class Periodicity : IEnumerable<Period>
    {
        #region Readonly & Static Fields

        /// <summary>
        /// This is the anchor for every period boundary: boundary n is this date plus n months or n
        /// years.
        /// </summary>
        private readonly DateTime absoluteDateOfAnalysisStartDate;
        private readonly DateTime dateOfAnalysisStartDate;
        private readonly DateTime dateOfAnalysisEndDate;
        private readonly DateTime benefitStartDate;
        /// <summary>
        /// Null means the benefit has no end, so only dateOfAnalysisEndDate stops the enumeration.
        /// </summary>
        private readonly DateTime? benefitEndDate;
        /// <summary>
        /// True steps the boundaries by months and false steps them by years.
        /// </summary>
        private readonly bool monthly;

        #endregion

        #region Export Method: Monthly

        public static Periodicity Monthly(DateTime absoluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate, DateTime dateOfAnalysisEndDate,
                                          DateTime benefitStartDate, DateTime? benefitEndDate)
        {
            return new Periodicity(absoluteDateOfAnalysisStartDate, dateOfAnalysisStartDate, dateOfAnalysisEndDate,
                                   benefitStartDate, benefitEndDate, true);
        }

        public static Periodicity Monthly(DateTime absoluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate,
                                          DateTime dateOfAnalysisEndDate)
        {
            // Because the benefit end equals the analysis end here, the enumerator's benefit-end
            // check stops at the same point as its analysis-end check.
            return new Periodicity(absoluteDateOfAnalysisStartDate, dateOfAnalysisStartDate, dateOfAnalysisEndDate,
                                   dateOfAnalysisStartDate, dateOfAnalysisEndDate, true);
        }
        #endregion

        #region Export Method: Yearly

        public static Periodicity Yearly(DateTime absoluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate, DateTime dateOfAnalysisEndDate,
                                         DateTime benefitStartDate, DateTime? benefitEndDate)
        {
            return new Periodicity(absoluteDateOfAnalysisStartDate, dateOfAnalysisStartDate, dateOfAnalysisEndDate,
                                   benefitStartDate, benefitEndDate, false);
        }

        public static Periodicity Yearly(DateTime absoluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate,
                                         DateTime dateOfAnalysisEndDate)
        {
            return new Periodicity(absoluteDateOfAnalysisStartDate, dateOfAnalysisStartDate, dateOfAnalysisEndDate,
                                   dateOfAnalysisStartDate, dateOfAnalysisEndDate, false);
        }
        #endregion

        #region Constructors

        protected Periodicity(DateTime absoluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate,
                              DateTime dateOfAnalysisEndDate, DateTime benefitStartDate,
                              DateTime? benefitEndDate, bool monthly)
        {
            this.absoluteDateOfAnalysisStartDate = absoluteDateOfAnalysisStartDate;
            this.dateOfAnalysisStartDate = dateOfAnalysisStartDate;
            this.dateOfAnalysisEndDate = dateOfAnalysisEndDate;
            this.benefitStartDate = benefitStartDate;
            this.benefitEndDate = benefitEndDate;
            this.monthly = monthly;
        }
        #endregion

        #region Implemented Members of IEnumerable<Period>

        public IEnumerator<Period> GetEnumerator()
        {
            return new PeriodicityEnumarator(this.absoluteDateOfAnalysisStartDate, this.dateOfAnalysisStartDate, this.dateOfAnalysisEndDate,
                                             this.benefitStartDate, this.benefitEndDate, this.monthly);
        }
        #endregion

        #region Implemented Members of IEnumerable

        /// <summary>
        /// Non-generic enumeration goes through the generic method, so it also gets a new
        /// enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
