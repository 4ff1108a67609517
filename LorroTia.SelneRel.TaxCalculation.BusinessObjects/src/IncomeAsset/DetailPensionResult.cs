/*
 * Pension figures on top of ResultBase as canton and federal pairs for life annuities, LOB
 * pensions, the LobPension80 values, OASI pensions and other pensions. In each pair the canton
 * value is a decimal that starts at 0 and the federal value is a nullable decimal that starts
 * null, so an unset federal figure stays distinguishable from a zero one.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class DetailPensionResult : ResultBase
	{
		[ExportableValue("lifeAnnuitiesCanton")]
		public decimal LifeAnnuitiesCanton { get; set; }

		[ExportableValue("lifeAnnuitiesFederal")]
		public decimal? LifeAnnuitiesFederal { get; set; }

		[ExportableValue("lobPensionCanton")]
		public decimal LobPensionCanton { get; set; }

		[ExportableValue("lobPensionFederal")]
		public decimal? LobPensionFederal { get; set; }

		[ExportableValue("lobPension80Canton")]
		public decimal LobPension80Canton { get; set; }

		[ExportableValue("lobPension80Federal")]
		public decimal? LobPension80Federal { get; set; }

		[ExportableValue("oasiPensionCanton")]
		public decimal OasiPensionCanton { get; set; }

		[ExportableValue("oasiPensionFederal")]
		public decimal? OasiPensionFederal { get; set; }

		[ExportableValue("otherPensionCanton")]
		public decimal OtherPensionCanton { get; set; }

		[ExportableValue("otherPensionFederal")]
		public decimal? OtherPensionFederal { get; set; }
	}
}
