/*
 * Supplies the deduction and expense parts of a Zurich declaration, with one real-estate expense
 * part per property when the declaration and its real estate share a tax authority.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022;
using System.Collections.Generic;
using Xml = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.ZH._2023
{
	class DeclarationExpenses : ContainerController
	{
		private sPC_2022 root;

		internal DeclarationExpenses(sPC_2022 root)
		{
			this.root = root;
		}

		internal override IList<Xml.sitemPartDeductionsAndExpenses> PartDeductionsAndExpenses
		{
			get
			{
				List<Xml.sitemPartDeductionsAndExpenses> part = new List<Xml.sitemPartDeductionsAndExpenses>();

				// With different authorities no expense parts are produced, and the list comes
				// back empty.
				if (this.root.TaxAuthority != this.root.DeclarationImmoTaxAuthority)
				{
					return part;
				}

				DeclarationIncomeRealEstate declarationIncomeRealEstate = new DeclarationIncomeRealEstate(this.root);

				// Each real estate found by the income controller adds one expense part built from
				// its XML.
				foreach (var item in declarationIncomeRealEstate.RealEstates)
				{
					part.Add(new PartRealEstateExpenses(item.xml).Part);
				}

				return part;
			}
		}
	}
}
