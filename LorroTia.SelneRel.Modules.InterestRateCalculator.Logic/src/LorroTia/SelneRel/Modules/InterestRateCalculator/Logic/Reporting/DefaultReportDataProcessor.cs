using System;
using System.Collections.Generic;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.Reporting;
using System.Xml.Serialization;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.ReportingInterfaces;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Reporting {
	/// <summary>
	/// Stellt einen Standard-Datenprozessor für den Zins-Rechner zur Verfügung
	/// </summary>
	public class DefaultReportDataProcessor : 
		IReportDataProcessor<IInterestRateCalculatorModel>,
		IReportDataProcessorDescriptor {

		/// <summary>
		/// Liefert die Id des Standard-Datenprozessors für den Zins-Rechner
		/// </summary>
		public Guid DataProcessorId { get; } =
			new Guid("{94862321-7BB9-47DF-AC2D-988EEC011088}");

		/// <summary>
		/// Liefert den Namen des Datenprozessors
		/// </summary>
		public string DataProcessorName {
			get {
				return Resources.DataProcessorNameDefault;
			}
		}

		/// <summary>
		/// Baut den Datencontainer auf, der an die Berichtserstellung übergeben wird
		/// </summary>
		/// <param name="parameter">Die Report-Parameter</param>
		/// <param name="data">Die anzuzeigenden Daten</param>
		/// <returns>Der Datencontainer für die Berichtserstellung</returns>
		public ReportDataContainer BuildDataContainer(ReportParameterContainer parameter, IInterestRateCalculatorModel data) {
			if (data == null) {
				throw new ArgumentNullException(nameof(data));
			}

			InterestRateCalculatorReportData retVal = new InterestRateCalculatorReportData();

			// Present value and periodic payment are written with the opposite sign to the model's
			// values.
			SelneRelDataZinsrechner zinsrechner = new SelneRelDataZinsrechner() {
				AnzPerioden = data.Duration,
				Barwert = -data.PresentCashValue,
				PeriodEinlage = -data.PeriodicPayment,
				Zins = data.InterestRate,
				ZukuenftigerWert = data.FutureCashValue,
				RatePeriodicity = data.SelectedDurationInterestRate == Enums.Duration.Year ? 0 : data.SelectedDurationInterestRate == Enums.Duration.Quarter ? 2 : 3
			};

			// Every payment unit needs a report code; a new enum value throws here until it is
			// mapped.
			switch (data.SelectedPeriodicPayment) {
				case Enums.PeriodicPayments.Yearly:
					zinsrechner.PaymentPeriodicity = 0;
					break;
				case Enums.PeriodicPayments.Semiyearly:
					zinsrechner.PaymentPeriodicity = 1;
					break;
				case Enums.PeriodicPayments.Quarterly:
					zinsrechner.PaymentPeriodicity = 2;
					break;
				case Enums.PeriodicPayments.Monthly:
					zinsrechner.PaymentPeriodicity = 3;
					break;
				case Enums.PeriodicPayments.Daily:
					zinsrechner.PaymentPeriodicity = 4;
					break;
				default:
					throw new NotImplementedException();
			}

			// The report expects 1 for payments in advance and 0 for payments in arrears.
			zinsrechner.vorschuessig = (byte)(data.SelectedPaymentMethod == Enums.PaymentMethod.InAdvance ? 1 : 0);

			SelneRelData selneRelData = new SelneRelData() {
				Kuerzel = "test",
				OhneGrafik = 0,
				SchwarzWeiss = 0,
				OhneLogo = 0,
				alsPdf = 1,
				Protocol = new SelneRelDataProtocol() {
					id = "zins",
				},
				Personalien = new SelneRelDataPersonalien() {
					Person = new SelneRelDataPersonalienPerson[0],
					Kinder = new object(),
				},
				Zinsrechner = zinsrechner,
			};
			// The report receives the data as the XML produced from this object tree.
			retVal.ReportData = Serializer.Serialize(selneRelData);

			return retVal;
		}

		/// <summary>
		/// Bereitet eine zur Verfügung stehende Definition auf
		/// Stellt optional fehlende Inhalte dar, löscht optional 
		/// Inhalte an die nachfolgenden Steps der Übergabe verändert
		/// übergeben werden
		/// </summary>
		/// <param name="reportDefinition">Die Report-Definition</param>
		/// <param name="data">Der verwendete Datencontainer</param>
		public void PrepareReportParameter(ReportDefinition reportDefinition, IInterestRateCalculatorModel data) { }

		/// <summary>
		/// Liefert die Liste an Schlüsseln, zu denen der Logic-Teil in die 
		/// Report-Parameter schreibt
		/// </summary>
		/// <returns>Die Liste an Schlüsseln, die in die Report-Parameter geschrieben werden</returns>
		public IList<string> GetValidModulePreparedParameterKeys() {
			return new List<string>();
		}
	}

	internal class InterestRateCalculatorReportData : ReportDataContainer {

	}
}
