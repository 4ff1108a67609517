/*
 * Reporting logic over a list of ProvisionVariantAndPensionConversionRates that gives the
 * ReportingLogic base class exactly one data processor, ProvisionAnalysisOasiDataProcessor. It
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
    public class ProvisionOasiReportingLogic : ReportingLogic<IList<ProvisionVariantAndPensionConversionRates>>
    {
        /// <summary>
        /// Kept constant so this logic has the same id on every run, and it differs from the ids of
        /// the Lob logic and the combined provision logic.
        /// </summary>
        public override Guid ReportingLogicId { get; } =
            new Guid("{E3DDB198-7C52-4097-8CD5-C75DBF400211}");

        public override string ReportingLogicName
        {
            get
            {
                return Properties.Resources.ProvisionOasiReportingLogicName;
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
                           new ProvisionAnalysisOasiDataProcessor()
                       };
        }

        protected override IList<ProvisionVariantAndPensionConversionRates> LoadData(int dossierId)
        {
            throw new NotImplementedException("TODO: implement for service use");
        }
    }
}
