/*
 * Supplies the real estate gain reporting logic to the ReportingLogic base class, which works on a
 * list of sale variants: a fixed identifier, a name read from the resources, and the two data
 * processors that produce its report data.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using System;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.EvriVia.Utilities;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain
{
    public class RGReportingLogic : ReportingLogic<IList<RealestateSaleVariant>>
    {
        /// <summary>
        /// Fixed GUID returned by ReportingLogicId, so every instance of this class reports the
        /// same identifier.
        /// </summary>
        private readonly Guid reportingLogicId = new Guid("{990AE62C-75F2-4495-87D1-CE0C5CE33861}");

        public override Guid ReportingLogicId
        {
            get { return reportingLogicId; }
        }
        public override string ReportingLogicName
        {
            get { return Resources.RGReportingLogicName; }
        }

        /// <summary>
        /// Each call builds a new list with new processor instances, so callers never share
        /// processor objects between calls.
        /// </summary>
        protected override IList<IReportDataProcessor<IList<RealestateSaleVariant>>> GetAvailableDataProcessors()
        {
            return new List<IReportDataProcessor<IList<RealestateSaleVariant>>>
            {
                new RGSingleDomicileDataProcessor(),
                new RGVariantCompareDataProcessor(),
            };
        }

        protected override IList<RealestateSaleVariant> LoadData(int dossierId)
        {
            return null;
        }
    }
}
