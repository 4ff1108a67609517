using System;
using System.Collections.Generic;

using OxyPlot;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift
{
	/// <summary>
	/// Logic of IG Ranking report.
	/// </summary>
	public class IGReportingRankingLogic : ReportingLogic<IList<InheritanceGiftVariant>>
	{
		/// <summary>
		/// The ID of the IGReportingRankingLogic. 
		/// </summary>
		private readonly Guid _reportingLogicId = new Guid("{801588D2-A22C-4192-BDDF-191830FA07EB}");

		#region ReportingLogic<IList<InheritanceGiftVariant>> Member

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
			// The name is read from the resources in the current UI culture.
			get { return Properties.Resources.IGReportingRankingLogicName; }
		}

		/// <summary>
		/// Loads no variants by dossier, as the inheritance and gift reporting logic does.
		/// </summary>
		protected override IList<InheritanceGiftVariant> LoadData(int dossierId)
		{
			return null;
		}

		/// <summary>
		/// Gets the available data processors.
		/// </summary>
		/// <returns>Available data processors.</returns>
		protected override IList<IReportDataProcessor<IList<InheritanceGiftVariant>>> GetAvailableDataProcessors()
		{
			// A new list with a single ranking processor is returned on each call.
			return new List<IReportDataProcessor<IList<InheritanceGiftVariant>>>
			{
				new IGRankingProcessor()
			};
		}
		#endregion
	}
}
