/*
 * Walks the period boundaries counted from the absolute start date and yields one Period per
 * interval until the analysis or benefit end is reached. The constructor uses
 * InitializePeriodNumber to position the walk on the last boundary at or before DateTimeHelper.Max
 * of the analysis start and the benefit start. Each MoveNext checks the current start against the
 * end dates, advances periodNumber and builds the next Period. periodNumber, currentPeriodStart
 * and isFirstPeriod carry the state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

namespace Providence.Calculation.Logic.Logic
{
    public class PeriodicityEnumarator : IEnumerator<Period>
    {
        #region Readonly & Static Fields

        private readonly DateTime absoluteDateOfAnalysisStartDate;
        private readonly DateTime dateOfAnalysisStartDate;
        private readonly DateTime dateOfAnalysisEndDate;
        private readonly DateTime benefitStartDate;
        private readonly DateTime? benefitEndDate;
        private readonly bool monthly;

        #endregion

        #region Fields

        /// <summary>
        /// This is the number of the boundary that closes the last returned period: the Period
        /// running from boundary n-1 up to the day before boundary n carries number n.
        /// </summary>
        private int periodNumber;
        private DateTime currentPeriodStart;
        /// <summary>
        /// Makes only the first MoveNext clip the period start with benefitStartDate.
        /// </summary>
        private bool isFirstPeriod;

        #endregion

        #region Constructors

        public PeriodicityEnumarator(DateTime abosluteDateOfAnalysisStartDate, DateTime dateOfAnalysisStartDate,
                                     DateTime dateOfAnalysisEndDate, DateTime benefitStartDate,
                                     DateTime? benefitEndDate, bool monthly)
        {
            this.isFirstPeriod = true;
            this.absoluteDateOfAnalysisStartDate = abosluteDateOfAnalysisStartDate;
            this.dateOfAnalysisStartDate = dateOfAnalysisStartDate;
            this.dateOfAnalysisEndDate = dateOfAnalysisEndDate;
            this.benefitStartDate = benefitStartDate;
            this.benefitEndDate = benefitEndDate;
            this.monthly = monthly;
            this.InitializePeriodNumber();
        }
        #endregion

        #region Implement Methods of IEnumerator

        public bool MoveNext()
        {
            DateTime actualPeriodDateOfAnalysisEnd;
            DateTime dateOfAnalysisStart = this.currentPeriodStart;
            DateTime periodStart = dateOfAnalysisStart;
            if (this.isFirstPeriod)
            {
                periodStart = DateTimeHelper.Max(periodStart, this.benefitStartDate);
                this.isFirstPeriod = false;
            }

            // This check runs before periodNumber is incremented, so a false result leaves the
            // state unchanged and later calls also return false.
            if ((this.benefitEndDate != null && periodStart >= this.benefitEndDate.Value) || periodStart >= this.dateOfAnalysisEndDate)
            {
                return false;
            }

            this.periodNumber++;
            this.currentPeriodStart = this.GetStartOfPeriod(this.periodNumber);
            // For monthly periods from 2020-01-01, when periodNumber moves from 2 to 3,
            // currentPeriodStart becomes 2020-04-01 and the analysis period ends on 2020-03-31.
            actualPeriodDateOfAnalysisEnd = this.currentPeriodStart.AddDays(-1);

            // pro poslední období se použije datum konce benefitu nebo konec analýzy
            DateTime periodEnd = DateTimeHelper.Min(DateTimeHelper.Min(this.benefitEndDate ?? this.dateOfAnalysisEndDate, this.dateOfAnalysisEndDate), actualPeriodDateOfAnalysisEnd);

            this.Current = new Period
            {
                PeriodStart = periodStart,
                PeriodEnd = periodEnd,
                PeriodDateOfAnalysisStart = dateOfAnalysisStart,
                PeriodDateOfAnalysisEnd = actualPeriodDateOfAnalysisEnd,
                PeriodNumberAccordingToDateOfAnalysis = this.periodNumber,
            };

            return true;
        }

        public void Reset()
        {
            this.InitializePeriodNumber();
        }

        public Period Current { get; private set; }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        public void Dispose()
        {
            // žádné Unmanagned zdroje tato třída nevyužívá
        }
        #endregion

        #region Methods

        private void InitializePeriodNumber()
        {
            DateTime adjustedStartOfDateSearch = DateTimeHelper.Max(this.dateOfAnalysisStartDate, this.benefitStartDate);
            this.periodNumber = 0;
            DateTime startOfPeriod = this.GetStartOfPeriod(this.periodNumber + 1);

            // Finds the largest n whose boundary is on or before the search date, or keeps 0 if
            // boundary 1 is already later. Example: monthly from 2020-01-01 with search date
            // 2020-03-10, Feb 1 and Mar 1 qualify and Apr 1 ends the loop, giving periodNumber 2.
            while (startOfPeriod <= adjustedStartOfDateSearch)
            {
                this.periodNumber++;
                startOfPeriod = this.GetStartOfPeriod(this.periodNumber + 1);
            }

            this.currentPeriodStart = this.GetStartOfPeriod(this.periodNumber);
        }

        private DateTime GetStartOfPeriod(int n)
        {
            // Each boundary is computed from the anchor, not from the previous boundary, so
            // month-end anchors do not drift: from Jan 31, n=1 gives Feb 28 or 29, while n=2 still
            // gives Mar 31.
            return this.monthly == false
                       ? this.absoluteDateOfAnalysisStartDate.AddYears(n)
                       : this.absoluteDateOfAnalysisStartDate.AddMonths(n);
        }
        #endregion
    }
}
