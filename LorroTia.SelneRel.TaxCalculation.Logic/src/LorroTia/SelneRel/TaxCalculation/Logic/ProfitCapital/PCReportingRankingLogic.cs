/*
 * Registers a ranking report for profit-and-capital variant lists with the shared reporting
 * framework. It supplies a fixed identifier, a localized name separate from the plain
 * profit-and-capital report's, and one ranking data processor.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital
{
    public class PCReportingRankingLogic : ReportingLogic<IList<ProfitCapitalVariant>>
    {
        private readonly Guid _reportingLogicId = new Guid("{B106066D-21DA-4D76-9F2B-AA0F1BC56913}");


        protected override IList<ProfitCapitalVariant> LoadData(int dossierId)
        {
            throw new NotImplementedException("TODO: implement for service use");
        }

        protected override IList<IReportDataProcessor<IList<ProfitCapitalVariant>>> GetAvailableDataProcessors()
        {
            // Each call builds a new list with one new processor, so no two callers share the list
            // or the processor instance.
            return new List<IReportDataProcessor<IList<ProfitCapitalVariant>>>() { new ProfitCapitalRankingProcessor() };
        }

        public override Guid ReportingLogicId
        {
            get { return _reportingLogicId; }
        }

        public override string ReportingLogicName
        {
            get { return Properties.Resources.PCRankingReportLogicName; }
        }
    }
}
