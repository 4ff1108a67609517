using System.Collections.Generic;
using Xml = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using IncomeDetailRealEstate = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailRealEstate;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    // The controllers of a ZH declaration writer, written from the parts that build on them (Logic/ZH/_2023/Declaration*.cs):
    // members those parts call or override only.

    /// <summary>
    /// The parts of a ZH declaration one controller writes: a derived controller gives the parts it writes, every other
    /// list is empty.
    /// </summary>
    internal abstract class ContainerController
    {
        internal virtual IList<Xml.sitemPartDeductionsAndExpenses> PartDeductionsAndExpenses => new List<Xml.sitemPartDeductionsAndExpenses>();

        internal virtual IList<Xml.sitemPartMunicipality> PartMunicipality => new List<Xml.sitemPartMunicipality>();
    }

    /// <summary>
    /// The real estates of a declaration's income, each with the year insert written for it; nothing in the part adds one.
    /// </summary>
    internal abstract class IncomeRealEstateController
    {
        internal IList<IncomeRealEstate> RealEstates { get; } = new List<IncomeRealEstate>();

        internal abstract Xml.sincomeRealEstate YearInsertPart(IncomeDetailRealEstate realEstate);
    }

    /// <summary>
    /// One real estate of IncomeRealEstateController: its part of the declaration XML.
    /// </summary>
    internal class IncomeRealEstate
    {
        internal Xml.sincomeRealEstate xml { get; set; }
    }

    /// <summary>
    /// The deductions-and-expenses part of one real estate.
    /// </summary>
    internal class PartRealEstateExpenses
    {
        internal PartRealEstateExpenses(Xml.sincomeRealEstate realEstate)
        {
            this.Part = new Xml.sitemPartDeductionsAndExpenses { realEstate = realEstate };
        }

        internal Xml.sitemPartDeductionsAndExpenses Part { get; }
    }

    /// <summary>
    /// The municipality part of a declaration for the municipality with the given XML number.
    /// </summary>
    internal class PartMunicipality
    {
        internal PartMunicipality(string municipalityXmlNumber)
        {
            this.Part = new Xml.sitemPartMunicipality { xmlNumber = municipalityXmlNumber };
        }

        internal Xml.sitemPartMunicipality Part { get; }
    }
}
