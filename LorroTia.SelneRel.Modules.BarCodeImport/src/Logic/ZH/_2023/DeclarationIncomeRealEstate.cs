/*
 * Fills the year-specific XML fields of a Zurich real-estate income entry from an imported
 * property record.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.XmlHelper;
using Xml = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.ZH._2023
{
	class DeclarationIncomeRealEstate : IncomeRealEstateController
	{
		private sPC_2022 root;

		internal DeclarationIncomeRealEstate(sPC_2022 root)
		{
			this.root = root;
		}

		internal override Xml.sincomeRealEstate YearInsertPart(IncomeDetailRealEstate realEstate)
		{
			Xml.sincomeRealEstate part = new Xml.sincomeRealEstate();

            part.yearBuild = realEstate.ConstructionYear;
			// The build year is marked as specified only when it is positive, so 0 is treated as
			// unknown.
			part.yearBuildSpecified = realEstate.ConstructionYear > 0;

			// Conversion and historic flags are written as false but marked unspecified.
			part.plannedConversion = false;
			part.plannedConversionSpecified = false;

			part.historicOld = false;
			part.historicOldSpecified = false;

			// The usage share is formatted with no added digits and is marked specified only when
			// it is not null.
			part.usageShareCanton = XmlTools.DecimalToString(realEstate.ShareOfPropertyOccupiedByOwner, additionalDigits: 0);
			part.usageShareCantonSpecified = realEstate.ShareOfPropertyOccupiedByOwner != null;

			return part;
		}
	}
}
