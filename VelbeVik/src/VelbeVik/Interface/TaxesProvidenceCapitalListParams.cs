using System;
using System.Collections.Generic;
using VelbeVik.Models;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Parameters for provident welfare and capital tax computation - summary view.
	/// </summary>
	[Serializable]
	public class TaxesProvidenceCapitalListParams : TaxesProvidenceCapitalParams
	{
		/// <summary>
		/// Parameterless constructor; the spouse capitals stay zero and the canton list stays null
		/// until set.
		/// </summary>
		public TaxesProvidenceCapitalListParams()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaxesProvidenceCapitalListParams" /> class.
		/// </summary>
		/// <param name="shortnameCantonList">The shortname canton list.</param>
		/// <param name="year">The year.</param>
		/// <param name="shortnameCanton">The shortname canton.</param>
		/// <param name="nameMunicipality">The name municipality.</param>
		/// <param name="numPersons">The num persons.</param>
		/// <param name="tariff">The tariff.</param>
		/// <param name="tariffFederation">The tariff federation.</param>
		/// <param name="capitalFederation">The capital federation.</param>
		/// <param name="capitalFederationSpouse">The capital federation spouse.</param>
		/// <param name="capitalCanton">The capital canton.</param>
		/// <param name="capitalCantonSpouse">The capital canton spouse.</param>
		/// <param name="denomination">The denomination.</param>
		/// <param name="denominationSpouse">The denomination spouse.</param>
		/// <param name="numChildren">The num children.</param>
		/// <param name="otherCapital">The other capital.</param>
		/// <param name="otherCapitalSpouse">The other capital spouse.</param>
		/// <param name="age">The age.</param>
		/// <param name="ageSpouse">The age spouse.</param>
		/// <param name="gender">The gender.</param>
		/// <param name="genderSpouse">The gender spouse.</param>
		/// <param name="withTentatives">if set to <c>true</c> [with tentatives].</param>
		public TaxesProvidenceCapitalListParams(IEnumerable<String> shortnameCantonList, Int32 year,
		                                        String shortnameCanton,
		                                        String nameMunicipality, Int32 numPersons, EnmTariffIncomeAssets tariff,
		                                        EnmTariffIncomeAssets tariffFederation, Decimal capitalFederation,
		                                        Decimal capitalFederationSpouse,
		                                        Decimal capitalCanton, Decimal capitalCantonSpouse,
		                                        EnmDenomination denomination = EnmDenomination.None,
		                                        EnmDenomination denominationSpouse = EnmDenomination.None,
		                                        Int32 numChildren = 0, Decimal otherCapital = Decimal.Zero,
		                                        Decimal otherCapitalSpouse = Decimal.Zero,
		                                        Int32 age = 65,
		                                        Int32 ageSpouse = 64,
		                                        EnmGender gender = EnmGender.Male,
		                                        EnmGender genderSpouse = EnmGender.Female,
		                                        Boolean withTentatives = false)
			: base(year, shortnameCanton, nameMunicipality, numPersons, tariff, tariffFederation,
			       capitalFederation, capitalCanton, denomination, denominationSpouse, null, null, numChildren,
			       otherCapital, otherCapitalSpouse, age, ageSpouse, gender, genderSpouse, Decimal.Zero, withTentatives,
			       Decimal.MinusOne, Decimal.MinusOne, true, EnmTaxPayee.All)
		{
			this.ShortnameCantonList = shortnameCantonList;
			// The spouse capitals are not passed to the base constructor; they exist only on this
			// class and are lost if these lines are removed.
			this.CapitalFederationSpouse = capitalFederationSpouse;
			this.CapitalCantonSpouse = capitalCantonSpouse;
		}

		/// <summary>
		/// Gets or sets the shortname canton list.
		/// ZG Only.
		/// </summary>
		/// <value>
		/// The shortname canton list.
		/// </value>
		public IEnumerable<String> ShortnameCantonList { get; set; }

		/// <summary>
		/// Gets or sets the capital federation spouse.
		/// </summary>
		/// <value>
		/// The capital federation spouse.
		/// </value>
		public Decimal CapitalFederationSpouse { get; set; }

		/// <summary>
		/// Gets or sets the capital canton spouse.
		/// </summary>
		/// <value>
		/// The capital canton spouse.
		/// </value>
		public Decimal CapitalCantonSpouse { get; set; }
	}
}
