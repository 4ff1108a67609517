using System;
using System.Collections.Generic;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Properties;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Reporting {
	/// <summary>
	/// Stellt das Reporting-Logic für den Zins-Rechner zur Verfügung
	/// Greift auf die darunter liegenden DataContainers zu
	/// </summary>
	public class InterestRateCalculatorReportingLogic : 
		ReportingLogic<IInterestRateCalculatorModel> {
		
		#region Fields

		/// <summary>
		/// Id des Report-Logics
		/// </summary>
		private readonly Guid logicId = new Guid("{3BDA19CB-4DBF-4EC5-A5EE-CF75AF6F8DC0}");

		#endregion

		#region Methods

		/// <summary>
		/// Ermittelt alle registrierten Datencontainer 
		/// </summary>
		/// <returns>Eine Auflistung der registrierten Datencontainer</returns>
		protected override IList<IReportDataProcessor<IInterestRateCalculatorModel>> GetAvailableDataProcessors() {
			// Only the default processor is offered, so the report designer has one data source
			// for this logic.
			IList<IReportDataProcessor<IInterestRateCalculatorModel>> retVal = 
				new List<IReportDataProcessor<IInterestRateCalculatorModel>>();
			retVal.Add(new DefaultReportDataProcessor());
			return retVal;
		}

		/// <summary>
		/// Liefert die Id des Report-Logics
		/// </summary>
		public override Guid ReportingLogicId {
			// Fixed id, so stored report definitions can refer to this logic.
			get { return this.logicId; }
		}

		/// <summary>
		/// Liefert den Namen des Reporting-Logic
		/// Wird im Report-Designer angezeigt
		/// </summary>
		public override string ReportingLogicName {
			get { return Resources.InRtReportingLogicName; }
		}

		/// <summary>
		/// Lädt alle relevanten Daten
		/// </summary>
		/// <param name="dossierId">Die Dossier-Id</param>
		/// <returns>Die geladenen Daten</returns>
		protected override IInterestRateCalculatorModel LoadData(int dossierId) {
			return null;
		}

		#endregion
	}
}
