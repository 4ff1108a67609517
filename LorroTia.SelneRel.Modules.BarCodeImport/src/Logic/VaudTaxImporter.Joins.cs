using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// The members the Vaud importer's parts call and that no part holds under the name called. VaudTaxImporter's parts
    /// were written under several class names (VaudTaxLogic, DataConversion, FileExtension, VaudTaxImporter,
    /// LorroTiaBarCodeImporter, DataMapping, Payroll, Parser, VaudtaxImporter); the calls of those parts name
    /// members the parts hold under others, with the same parameters and results, so each forwards to its part.
    /// </summary>
    internal partial class VaudTaxImporter
    {
        // CreateIncomeTaxPayer's form filters: the main form (mainform "1", as ConvertIncomeDebts reads it)
        // and the real-estate forms, the ones carrying the municipality that ConvertIncomeDetailRealEstates matches (A3).
        private sealed class FormFilters
        {
            internal static readonly FormFilters Instance = new FormFilters();

            internal bool IsRealEstateForm(fileForm form) => form.field?.Any(f => f?.ExportName == "A3") == true;

            internal bool IsMainForm(fileForm form) => form.mainform == "1";
        }

        // One real estate of a form: GetIncome (VaudTaxImporter.RealEstateIncome.cs).
        private IncomeDetailRealEstate NewRealEstateData(fileForm form) => GetIncome(form);

        private IncomeDetailRealEstate createRealEstate(fileForm form) => GetIncome(form);

        // A domicile over the given dates: CreateDomicile (VaudTaxImporter.TaxPayer.cs).
        private IncomeDomicile createIncomeDomicile(CantonType? canton, DateTime startDate, DateTime endDate, string identifier, IncomeDomicileType type, bool initDetailPurchase = false)
            => CreateDomicile(canton, startDate, endDate, identifier, type, initDetailPurchase);

        // An asset record: CreateAsset (VaudTaxImporter.AssetsAndCorrections.cs), whose optional amounts stand in the same places.
        private IncomeDetailAsset CreateInsuranceAsset(decimal value, string description, AssetType type, decimal? incomeAmount = null, bool? isSpousal = null,
            decimal? distributionPercentage = null, decimal? fairMarketValue = null, decimal? rrspLif = null)
            => CreateAsset(value, description, type, incomeAmount, isSpousal, distributionPercentage, fairMarketValue ?? rrspLif);

        // The asset lines of a table: LoadAssetsCollection (VaudTaxImporter.AssetsAndCorrections.cs).
        private void ParseTableRecords(Collection<IncomeDetailAsset> assets, fileFormTable table) => LoadAssetsCollection(assets, table);

        // The purchase fields that CreateIncomeDetailPurchase reads, by the field's name in the convention of the
        // payroll fields (VaudTaxImporter.Payroll.cs: the partner's field ends in "2"). The names are made up from the callers.
        private static bool IsEmploymentNetLeadingField(field f) => f?.name == "net_income";
        private static bool IsEmploymentNetSecondField(field f) => f?.name == "net_income2";
        private static bool IsOtherIncomeLeadingField(field f) => f?.name == "other_income";
        private static bool IsOtherIncomeSecondField(field f) => f?.name == "other_income2";
        private static bool IsAdditionalOtherIncomeLeadingField(field f) => f?.name == "additional_income";
        private static bool IsAdditionalOtherIncomeSecondField(field f) => f?.name == "additional_income2";
        private static bool IsTravelCostsLeadingField(field f) => f?.name == "travel_cost";
        private static bool IsTravelCostsSecondField(field f) => f?.name == "travel_cost2";
        private static bool IsLunchOutCostsLeadingField(field f) => f?.name == "meal_cost";
        private static bool IsLunchOutCostsSecondField(field f) => f?.name == "meal_cost2";
        private static bool IsOccupationalExpensesLeadingPartAField(field f) => f?.name == "professional_cost";
        private static bool IsOccupationalExpensesSecondPartAField(field f) => f?.name == "professional_cost2";
        private static bool IsOccupationalExpensesLeadingPartBField(field f) => f?.name == "other_professional_cost";
        private static bool IsOccupationalExpensesSecondPartBField(field f) => f?.name == "other_professional_cost2";
        private static bool IsOasiContributionsNonGainfulLeadingField(field f) => f?.name == "avs_contribution";
    }
}
