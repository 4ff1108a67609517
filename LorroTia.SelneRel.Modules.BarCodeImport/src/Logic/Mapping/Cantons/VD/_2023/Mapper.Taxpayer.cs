using System;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.VD._2023
{
    /// <summary>
    /// The leading taxpayer of a VaudTax file: one main domicile in canton Vaud, in the commune of
    /// the file's tax entry, for the whole tax year.
    /// </summary>
    internal partial class Mapper
    {
        private IncomeTaxPayer MapTaxpayerLeading(File data, IncomeVariant incomeVariant, bool isPartnershipTax)
        {
            var taxPayer = new IncomeTaxPayer();
            taxPayer.Domiciles.Add(new IncomeDomicile
            {
                DomicileData = new DomicileData { Canton = CantonType.VD, Municipality = data.tax?.FirstOrDefault()?.commune },
                StartDate = new DateTime(incomeVariant.Year, 1, 1),
                EndDate = new DateTime(incomeVariant.Year, 12, 31),
                DomicileType = IncomeDomicileType.Main,
                IsMainTaxDomicile = true,
                IncomeDetails = new IncomeDetail()
            });

            return taxPayer;
        }
    }
}
