using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Results taxesProvidenceCapital
	/// </summary>
	[Serializable]
	public class TaxesProvidenceCapitalListResults
	{
		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>
		/// The results.
		/// </value>
		public TaxesProvidenceCapitalResults TaxesResults { get; internal set; }

		/// <summary>
		/// Gets the shortname canton.
		/// </summary>
		/// <value>
		/// The shortname canton.
		/// </value>
		public String ShortnameCanton { get; internal set; }

		/// <summary>
		/// Gets the name municipality.
		/// </summary>
		/// <value>
		/// The name municipality.
		/// </value>
		public String NameMunicipality { get; internal set; }

		/// <summary>
		/// Gets the FSO number.
		/// </summary>
		/// <value>
		/// The FSO number.
		/// </value>
		public Int32 FsoNumber { get; internal set; }

		/// <summary>
		/// Gets the is capital.
		/// </summary>
		/// <value>
		/// The is capital.
		/// </value>
		public Boolean IsCapital { get; internal set; }

		/// <summary>
		/// Gets or sets the difference taxes.
		/// </summary>
		/// <value>
		/// The difference taxes.
		/// </value>
		public Decimal DiffTaxes { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether this instance is applicable for denominations and ages.
		/// If false, taxes imposed regardless of denomination and age
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is gender and age relevant; otherwise, <c>false</c>.
		/// </value>
		public Boolean IsGenderAndAgeRelevant { get; set; }
	}
}
