/*
 * Presents a ProvidenceCapitalTaxesResult to the view as individual amounts and rates. Each getter
 * returns null while Result is unset, except ProvidenceUnitaryTax, which returns zero. A change
 * callback on ResultProperty announces all of them again whenever a new result is assigned, so
 * callers only need to set Result.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System.Windows;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
	public class TaxesViewModel : ViewModelBase
	{
		/// <summary>
		/// ResultChanged runs on every value change of Result, including a change to null, and
		/// triggers RefreshViewProperties.
		/// </summary>
		public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<TaxesViewModel>.GetPropertyName(p => p.Result), typeof(ProvidenceCapitalTaxesResult), typeof(TaxesViewModel), new PropertyMetadata(null, ResultChanged));

		public ProvidenceCapitalTaxesResult Result
		{
			get { return (ProvidenceCapitalTaxesResult)GetValue(ResultProperty); }
			set { SetValue(ResultProperty, value); }
		}

		public decimal? TotalTaxRate
		{
			get
			{
				if (Result != null)
				{
					return Result.TotalTaxRate;
				}
				return null;
			}
		}

		/// <summary>
		/// Maps to the result's CantonMunicipalityParishTaxRate, not to a sum computed here.
		/// </summary>
		public decimal? SubTotalTaxRate
		{
			get
			{
				if (Result != null)
				{
					return Result.CantonMunicipalityParishTaxRate;
				}
				return null;
			}
		}

		public decimal? FederalTaxRate
		{
			get
			{
				if (Result != null)
				{
					return Result.FederalTaxRate;
				}
				return null;
			}
		}

		public decimal? FederalTax
		{
			get
			{
				if (Result != null)
				{
					return Result.FederalTax;
				}
				return null;
			}
		}

		public decimal? CantonTax
		{
			get
			{
				if (Result != null)
				{
					return Result.CantonTax;
				}
				return null;
			}
		}

		public decimal? CantonMunicipalityParishTax
		{
			get
			{
				if (Result != null)
				{
					return Result.CantonMunicipalityParishTax;
				}
				return null;
			}
		}

		public decimal? MunicipalityTax
		{
			get
			{
				if (Result != null)
				{
					return Result.MunicipalityTax;
				}
				return null;
			}
		}

		public decimal? ParishTaxTotal
		{
			get
			{
				if (Result != null)
				{
					return Result.ParishTaxTotal;
				}
				return null;
			}
		}

		public decimal? ParishLeadingTax
		{
			get
			{
				if (Result != null)
				{
					return Result.ParishLeadingTax;
				}
				return null;
			}
		}

		public decimal? ParishSecondTax
		{
			get
			{
				if (Result != null)
				{
					return Result.ParishSecondTax;
				}
				return null;
			}
		}

		/// <summary>
		/// Same null fallback as the other getters, written with the null-conditional operator.
		/// </summary>
		public decimal? MarginalTaxRate => Result?.MarginalTaxRate;

		public decimal? TotalNetAmount
		{
			get
			{
				if (Result != null)
				{
					return Result.TotalNetAmount;
				}
				return null;
			}
		}

		/// <summary>
		/// Reads the result's TotalTax.
		/// </summary>
		public decimal? TaxesTotal
		{
			get
			{
				if (Result != null)
				{
					return Result.TotalTax;
				}
				return null;
			}
		}

		/// <summary>
		/// Non-nullable, so an absent result shows as 0 rather than as an empty value.
		/// </summary>
		public decimal ProvidenceUnitaryTax
		{
			get
			{
				if (Result != null)
				{
					return Result.ProvidenceUnitaryTax;
				}
				return decimal.Zero;
			}
		}

		/// <summary>
		/// Lists the result-backed properties so that bindings re-read them after Result changes. A
		/// property added above also has to be added here, or it will not refresh.
		/// </summary>
		private void RefreshViewProperties()
		{
			RaisePropertyChanged(() => FederalTax);
			RaisePropertyChanged(() => CantonTax);
			RaisePropertyChanged(() => CantonMunicipalityParishTax);
			RaisePropertyChanged(() => MunicipalityTax);
			RaisePropertyChanged(() => ParishTaxTotal);
			RaisePropertyChanged(() => ParishLeadingTax);
			RaisePropertyChanged(() => ParishSecondTax);
			RaisePropertyChanged(() => MarginalTaxRate);
			RaisePropertyChanged(() => TotalTaxRate);
			RaisePropertyChanged(() => TaxesTotal);
			RaisePropertyChanged(() => MarginalTaxRate);
			RaisePropertyChanged(() => SubTotalTaxRate);
			RaisePropertyChanged(() => FederalTaxRate);
			RaisePropertyChanged(() => ProvidenceUnitaryTax);
			RaisePropertyChanged(() => TotalNetAmount);
		}

		/// <summary>
		/// Static callback required by PropertyMetadata; it casts the changed object back to this
		/// view model so that instance can refresh.
		/// </summary>
		private static void ResultChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			((TaxesViewModel)dependencyObject).RefreshViewProperties();
		}
	}
}
