/*
 * Produces the municipality part of a Zurich declaration, which is needed only when the
 * municipality taxes the declaration but not its real estate.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022;
using System.Collections.Generic;
using Xml = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.ZH._2023
{
	class DeclarationMunicipality : ContainerController
	{
		private sPC_2022 root;

		internal DeclarationMunicipality(sPC_2022 root)
		{
			this.root = root;
		}

		internal override IList<Xml.sitemPartMunicipality> PartMunicipality
		{
			get
			{
				List<Xml.sitemPartMunicipality> part = new List<Xml.sitemPartMunicipality>();

				// Any other authority combination returns an empty list.
				if (this.root.TaxAuthority != TaxAuthorityType.Municipality || this.root.DeclarationImmoTaxAuthority == TaxAuthorityType.Municipality)
				{
					return part;
				}

				DeclarationIncomeRealEstate immoIncome = new DeclarationIncomeRealEstate(this.root);
				// At most one part is added, for the owner's settlement, and only when at least
				// one real estate exists.
				if (immoIncome.RealEstates.Count > 0)
				{
					string municipalityXmlNumber = this.root.OwnerSettlement.xmlNumber;

					part.Add(new PartMunicipality(municipalityXmlNumber).Part);
				}

				return part;
			}
		}
	}
}
