/*
 * Immutable withholding record of a tariff, a tax amount, a year and an annual-adjustment flag,
 * all set once through the constructor.
 */
namespace VelbeVik.Interface.BusinessObjects
{
	public class Withholding
	{
		private string _tariff;

		private decimal _taxes;

		private int _year;

		private bool _annualAdjustment;

		/// <summary>
		/// Setters are private, and the constructor is their only caller, so an instance never
		/// changes after creation.
		/// </summary>
		public string Tariff
		{
			get
			{
				return _tariff;
			}
			private set
			{
				_tariff = value;
			}
		}

		public decimal Taxes
		{
			get
			{
				return _taxes;
			}
			private set
			{
				_taxes = value;
			}
		}

		public int Year
		{
			get
			{
				return _year;
			}
			private set
			{
				_year = value;
			}
		}

		public bool AnnualAdjustment
		{
			get
			{
				return _annualAdjustment;
			}
			private set
			{
				_annualAdjustment = value;
			}
		}

		public Withholding(string tariff, decimal taxes, int year, bool annualAdjustment)
		{
			Tariff = tariff;
			Taxes = taxes;
			Year = year;
			AnnualAdjustment = annualAdjustment;
		}
	}
}
