/*
 * Supplies a reporting logic whose data is a list of Providence3ARoiVariant objects, identified by
 * a fixed Guid and the class name. It offers two data processors, one for a single variant and one
 * that compares variants.
 */
using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi {
	public class Providence3ARoiReportingLogic : ReportingLogic<IList<Providence3ARoiVariant>> {
		/// <summary>
		/// The identifier is a constant value, so every instance reports the same ReportingLogicId.
		/// </summary>
		private readonly Guid _reportingLogicId = new Guid("{FC403308-BFCA-40F4-9A6B-179B73215787}");

		public override Guid ReportingLogicId {
			get {
				return _reportingLogicId;
			}
		}

		public override string ReportingLogicName {
			get {
				// nameof gives the class name as a compile-time string, so renaming the class
				// changes this reported name.
				return nameof(Providence3ARoiReportingLogic);
			}
		}

		protected override IList<Providence3ARoiVariant> LoadData(int dossierId) {
			throw new NotImplementedException("TODO: implement for service use");
		}

		/// <summary>
		/// Each call builds a new list with new processor instances, with the single-variant
		/// processor first and the compare processor second.
		/// </summary>
		protected override IList<IReportDataProcessor<IList<Providence3ARoiVariant>>> GetAvailableDataProcessors() {
			return new List<IReportDataProcessor<IList<Providence3ARoiVariant>>> {new Providence3ARoiSingleVariantDataProcessor(), new Providence3ARoiVariantCompareDataProcessor()};
		}

	}
}
