using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Result taxes legal bodies
	/// </summary>
	[Serializable]
	public class TaxesLegalBodiesListResults
	{
		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>
		/// The results.
		/// </value>
		public TaxesLegalBodiesResults TaxesResults { get; internal set; }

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
	}
}
