/*
 * Reporting logic for repartition reports over a list of income variants. It reports a fixed
 * identifier and a name taken from resources. The only data processor it offers is
 * IncomeAssetRepartitionDataProcessor.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset
{
    using System;
    using System.Collections.Generic;

    using SelneRel.BusinessObjects;

    using LorroTia.EvriVia.Logging;

    using Reporting;

    using SelneRel.Reporting;
    using LorroTia.SelneRel.ReportingInterfaces.Logic;

    public class IAReportingRepartitionLogic : ReportingLogic<IList<IncomeVariant>>
    {
        /// <summary>
        /// Fixed value that ReportingLogicId returns, so every instance of this logic is identified
        /// the same way.
        /// </summary>
        private readonly Guid reportingLogicId = new Guid("{8DA665B6-6AB1-480D-A8BF-F10B42EEBEF4}");

        public override Guid ReportingLogicId => reportingLogicId;

        public override string ReportingLogicName => Properties.Resources.IAReportingRepartitionLogicName;

        protected override IList<IncomeVariant> LoadData(int dossierId)
        {
            throw new NotImplementedException("TODO: implement for service use");
        }

        /// <summary>
        /// Builds a new list on each call, holding a single repartition data processor.
        /// </summary>
        protected override IList<IReportDataProcessor<IList<IncomeVariant>>> GetAvailableDataProcessors()
        {
            return new List<IReportDataProcessor<IList<IncomeVariant>>>
                       {
                           new IncomeAssetRepartitionDataProcessor()
                       };
        }
    }
}
