using System;
using System.Collections.Generic;

using OxyPlot;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift
{
	/// <summary>
	/// Logic of IG report.
	/// </summary>
	public class IGReportingLogic : ReportingLogic<IList<InheritanceGiftVariant>>
	{
		/// <summary>
		/// The ID of the IGReportingLogic. 
		/// </summary>
		private readonly Guid _reportingLogicId = new Guid("{D94FD41F-4D52-4B4E-AF14-C903C0CBF9D8}");

		/// <summary>
		/// Gets the report logic id.
		/// </summary>
		/// <value>
		/// The report logic id.
		/// </value>
		public override Guid ReportingLogicId
		{
			get { return _reportingLogicId; }
		}

		/// <summary>
		/// Gets the name of the report logic.
		/// </summary>
		/// <value>
		/// The name of the report logic.
		/// </value>
		public override string ReportingLogicName
		{
			get { return Properties.Resources.IGReportingLogicName; }
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="dossierId">The dossier ID.</param>
		/// <returns>Inheritance gift variant list.</returns>
		protected override IList<InheritanceGiftVariant> LoadData(int dossierId)
		{
			// Always returns null, so no variants are loaded for any dossier ID.
			return null;
		}

		/// <summary>
		/// Gets the available data processors.
		/// </summary>
		/// <returns>Available data processors.</returns>
		protected override IList<IReportDataProcessor<IList<InheritanceGiftVariant>>> GetAvailableDataProcessors()
		{
			// A new list is returned on each call; the list order is the order in which the two
			// processors are offered.
			return new List<IReportDataProcessor<IList<InheritanceGiftVariant>>>
			{
				new InheritanceGiftSingleDomicileProcessor(),
				new InheritanceGiftVariantCompareProcessor()
			};
		}
	}
}
