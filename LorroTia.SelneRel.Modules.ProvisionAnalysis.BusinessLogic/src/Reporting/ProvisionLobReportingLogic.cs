/*
 * Reporting logic over a list of ProvisionVariantAndPensionConversionRates that gives the
 * ReportingLogic base class exactly one data processor, ProvisionAnalysisLobDataProcessor. It
 * identifies itself by a fixed GUID and by a name read from the localized resources.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    public class ProvisionLobReportingLogic : ReportingLogic<IList<ProvisionVariantAndPensionConversionRates>>
    {
        /// <summary>
        /// Kept constant so this logic has the same id on every run, and it differs from the ids of
        /// the Oasi logic and the combined provision logic.
        /// </summary>
        public override Guid ReportingLogicId { get; } =
            new Guid("{6902ED48-DD16-4975-8505-3E948B582B5B}");

        public override string ReportingLogicName
        {
            get
            {
                return Properties.Resources.ProvisionAnalysisLobReportingLogicName;
            }
        }

        /// <summary>
        /// Builds a new one-element list on each call, so no caller shares or changes a cached
        /// list.
        /// </summary>
        protected override IList<IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>>
            GetAvailableDataProcessors()
        {
            return new List<IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>>
                       {
                           new ProvisionAnalysisLobDataProcessor()
                       };
        }

        protected override IList<ProvisionVariantAndPensionConversionRates> LoadData(int dossierId)
        {
            throw new NotImplementedException("TODO: implement for service use");
        }
    }
}
