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
    public class ProvidenceCapitalReportingLogic : ReportingLogic<IList<ProvidenceCapitalVariant>> {
        /// <summary>
        /// Fixed id that identifies this reporting logic; it must stay stable and differ from the
        /// ranking logic's id.
        /// </summary>
        private readonly Guid reportingLogicId = new Guid("{5FBF5FBF-158D-4383-8F8A-AFBDFB5CD29C}");

        #region Public Methods and Operators

        /// <summary>
        /// Gets the reporting logic id.
        /// </summary>
        public override Guid ReportingLogicId => this.reportingLogicId;

        /// <summary>
        /// Gets the reporting logic name.
        /// </summary>
        public override string ReportingLogicName => Resources.PrCReportingLogicName;

        #endregion

        #region Methods

        /// <summary>
        /// Get the available report data processor. Can be overriden in subclasses for advanced settings.
        /// </summary>
        /// <returns>List of <see cref="IReportDataProcessor{TReportingData}" /></returns>
        protected override IList<IReportDataProcessor<IList<ProvidenceCapitalVariant>>> GetAvailableDataProcessors() {
            // The processors are returned in this order, domicile report first, then variant
            // comparison; a new list is made on every call.
            return new List<IReportDataProcessor<IList<ProvidenceCapitalVariant>>> { new DomicileReportProcessor(), new PrCVariantCompareDataProcessor() };
        }

        /// <summary>
        /// Loads the reporting data for given variant.
        /// </summary>
        /// <param name="dossierId">The variant identifier for which to load reporting data.</param>
        /// <returns>The <see cref="IList{ProvidenceCapitalVariant}"/>.</returns>
        protected override IList<ProvidenceCapitalVariant> LoadData(int dossierId) {
            // not implemented
            return null;
        }
        #endregion
    }
}
