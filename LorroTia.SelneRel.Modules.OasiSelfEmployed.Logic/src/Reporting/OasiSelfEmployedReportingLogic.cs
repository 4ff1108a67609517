using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting
{
	/// <summary>
	/// Reporting logic of the OASI self-employed calculator (012's module offers it); its one data
	/// processor writes the protocol of the selected variant.
	/// </summary>
	public class OasiSelfEmployedReportingLogic : ReportingLogic<IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed>>
	{
		/// <summary>
		/// The logic id the report archive OasiSelfEmployed names.
		/// </summary>
		private readonly Guid logicId = new Guid("{BC25D16A-7D9C-4C28-A1F4-3276380BD301}");

		public override Guid ReportingLogicId => logicId;

		public override string ReportingLogicName => GetType().Name;

		protected override IList<IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed>>> GetAvailableDataProcessors()
		{
			return new List<IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed>>> { new OasiSelfEmployedDataProcessor() };
		}

		/// <summary>
		/// The module hands its variants in; nothing is loaded by dossier.
		/// </summary>
		protected override IList<LorroTia.SelneRel.BusinessObjects.OasiSelfEmployed> LoadData(int dossierId)
		{
			return null;
		}
	}
}
