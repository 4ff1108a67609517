/*
 * Plugs profit-and-capital variant lists into the shared reporting framework. The ReportingLogic
 * base class is given a fixed identifier, a localized display name and two data processors,
 * single-domicile and export, which turn those variants into report data.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital
{
    public class PCReportingLogic : ReportingLogic<IList<ProfitCapitalVariant>>
    {
        /// <summary>
        /// Set once per instance from a constant, so ReportingLogicId returns the same value on
        /// every call.
        /// </summary>
        private readonly Guid _reportingLogicId = new Guid("{34A7AD34-9269-416A-AA03-12DC1C680172}");

        public override Guid ReportingLogicId
        {
            get { return _reportingLogicId; }
        }

        public override string ReportingLogicName
        {
            get { return Properties.Resources.PCReportingLogicName; }
        }

        protected override IList<IReportDataProcessor<IList<ProfitCapitalVariant>>> GetAvailableDataProcessors()
        {
            return new List<IReportDataProcessor<IList<ProfitCapitalVariant>>>() { new PcSingleDomicileDataProcessor(), new ProfitCapitalExportDataProcessor() };
        }

        protected override IList<ProfitCapitalVariant> LoadData(int dossierId)
        {
            return null;
        }
    }
}
