using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Reporting
{
	/// <summary>
	/// Reporting logic of the OASI calculator for non-gainful persons (033's module offers it); its
	/// one data processor writes the protocol of the selected variant.
	/// </summary>
	public class OasiNonGainfulReportingLogic : ReportingLogic<IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful>>
	{
		/// <summary>
		/// The logic id the report archive OasiNonGainful names.
		/// </summary>
		private readonly Guid logicId = new Guid("{DB385090-46EF-4EB5-BF5C-737C34BDEE98}");

		public override Guid ReportingLogicId => logicId;

		public override string ReportingLogicName => GetType().Name;

		protected override IList<IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful>>> GetAvailableDataProcessors()
		{
			return new List<IReportDataProcessor<IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful>>> { new OasiNonGainfulDataProcessor() };
		}

		/// <summary>
		/// The module hands its variants in; nothing is loaded by dossier.
		/// </summary>
		protected override IList<LorroTia.SelneRel.BusinessObjects.OasiNonGainful> LoadData(int dossierId)
		{
			return null;
		}
	}
}
