using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital {
    /// <summary>
    /// Reporting - Logik für die ProvidenceCapital.
    /// </summary>
    public class ProvidenceCapitalReportingRankingLogic : ReportingLogic<IList<ProvidenceCapitalVariant>> {
        /// <summary>
        /// Fixed id for the ranking reports; it must differ from the id of
        /// ProvidenceCapitalReportingLogic.
        /// </summary>
        private readonly Guid reportingLogicId = new Guid("{16FB6854-6473-48DD-9833-5C1317033292}");

        #region Methods

        /// <summary>
        /// Get the available report data processor. Can be overriden in subclasses for advanced settings.
        /// </summary>
        /// <returns>List of <see cref="IReportDataProcessor{ProvidenceCapitalReportingRankingLogic}" /></returns>
        protected override IList<IReportDataProcessor<IList<ProvidenceCapitalVariant>>> GetAvailableDataProcessors() {
            // Only the ranking processor is offered, so this logic produces ranking reports alone.
            return new List<IReportDataProcessor<IList<ProvidenceCapitalVariant>>> { new ProvidenceCapitalRankingProcessor() };
        }

        /// <summary>
        /// Loads the reporting data for given variant.
        /// </summary>
        /// <param name="dossierId">The variant identifier for which to load reporting data.</param>
        /// <returns>The <see cref="IList{ProvidenceCapitalVariant}"/>.</returns>
        protected override IList<ProvidenceCapitalVariant> LoadData(int dossierId) {
            // Loading by dossier id always throws here, so the variant list has to be passed in
            // directly when reporting.
            throw new NotImplementedException("TODO: implement for service use");
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the reporting logic id.
        /// </summary>
        public override Guid ReportingLogicId => this.reportingLogicId;

        /// <summary>
        /// Gets the reporting logic name.
        /// </summary>
        public override string ReportingLogicName => Resources.ProvidenceCapitalReportingRankingLogicName;

        #endregion
    }
}
