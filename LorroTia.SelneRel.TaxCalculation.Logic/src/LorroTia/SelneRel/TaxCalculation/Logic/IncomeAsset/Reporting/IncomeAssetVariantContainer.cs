using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    /// <summary>
    /// Contains all data to create a business report for an tax calculation income and asset variant.
    /// </summary>
    [Serializable]
    public class IncomeAssetVariantContainer : ReportDataContainer
    {

    }
}
