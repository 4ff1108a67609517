/*
 * Reporting logic over a list of ProvisionVariantAndPensionConversionRates that offers all three
 * provision data processors in one logic, while the Lob and Oasi logics each offer just one of
 * them. It is identified by its own fixed GUID and by a localized resource name.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    public class ProvisionReportingLogic : ReportingLogic<IList<ProvisionVariantAndPensionConversionRates>>
    {
        #region Implementation of IReportingInterface

        /// <summary>
        /// Fixed id, distinct from the ids of the Lob and Oasi logics, so the combined logic is
        /// never confused with either one.
        /// </summary>
        public override Guid ReportingLogicId { get; } =
            new Guid("{9BDC51B0-FF46-44F1-A90F-7D7E1F0ED6A0}");

        public override string ReportingLogicName
        {
            get
            {
                return Properties.Resources.ProvisionReportingLogicName;
            }
        }

        /// <summary>
        /// Returns a new list on each call in the order general analysis, Oasi, Lob. The same Oasi
        /// and Lob processor types also back the separate single-processor logics.
        /// </summary>
        protected override IList<IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>>
            GetAvailableDataProcessors()
        {
            return new List<IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>>
                       {
                           new ProvisionAnalysisDataProcessor(),
                           new ProvisionAnalysisOasiDataProcessor(),
                           new ProvisionAnalysisLobDataProcessor()
                       };
        }

        protected override IList<ProvisionVariantAndPensionConversionRates> LoadData(int dossierId)
        {
            throw new NotImplementedException("TODO: implement for service use");
        }

        #endregion
    }
}
