/*
 * Builds an income tax payer from a Vaud tax file by adding one main domicile in canton VD that
 * spans the whole variant year. The domicile's municipality comes from the city of the file's
 * first tax entry. Real-estate forms are filtered and merged once, and that merged set is shared
 * by the income-detail mapping and by acquisition processing. Purchases and sales are processed
 * last, over the same year range. The flag is passed on to several of the income-detail
 * converters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic;

internal partial class VaudTaxImporter : BaseImporter<LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax.File>
{
    private IncomeTaxPayer CreateIncomeTaxPayer(File file, IncomeVariant variant, bool flag)
    {
        IncomeTaxPayer incomeTaxPayer = new IncomeTaxPayer();
        int year = variant.Year;
        // The period runs from the first to the last day of the variant's calendar year, and
        // processPurchasesAndSales uses the same bounds.
        DateTime startDate = new DateTime(year, 1, 1);
        DateTime endDate = new DateTime(year, 12, 31);
        CantonType? cantonType = CantonType.VD;
        fileTax fileTax = file.tax.FirstOrDefault();
        // With no tax entry, fileTax is null, so the domicile gets a null municipality.
        string text = fileTax?.city;
        IncomeDomicile domicile = CreateDomicile(cantonType, startDate, endDate, text, IncomeDomicileType.Main, false);

        // fileForm is used only to test whether any real-estate form exists; its value is never
        // read.
        fileForm fileForm = file.form.FirstOrDefault(FormFilters.Instance.IsRealEstateForm);
        // Stays null when no form is a real-estate form; MapIncomeDetails then adds no real estate
        // and processAcquisitions is not called.
        IEnumerable<fileForm> forms = null;
        if (fileForm != null)
        {
            forms = file.form.Where(FormFilters.Instance.IsRealEstateForm);
            forms = MergeMatchingForms(forms.ToList());
        }

        // Must run before processAcquisitions, which reads the municipality from this main domicile.
        MapIncomeDetails(domicile, file, forms, flag);
        incomeTaxPayer.Domiciles.Add(domicile);
        if (fileForm != null)
        {
            processAcquisitions(forms, domicile.DomicileData.Municipality, incomeTaxPayer, year);
        }

        processPurchasesAndSales(file, incomeTaxPayer, startDate, endDate);
        return incomeTaxPayer;
    }

    private IncomeDomicile CreateDomicile(CantonType? canton, DateTime startDate, DateTime endDate, string municipality, IncomeDomicileType domicileType, bool isForeignCountry = false)
    {
        DomicileData domicileData = new DomicileData
        {
            Canton = canton,
            Municipality = municipality,
            IsForeignCountry = isForeignCountry
        };
        return new IncomeDomicile
        {
            StartDate = startDate,
            EndDate = endDate,
            DomicileType = domicileType,
            IsMainTaxDomicile = domicileType == IncomeDomicileType.Main,
            DomicileData = domicileData
        };
    }

    private void MapIncomeDetails(IncomeDomicile domicile, File file, IEnumerable<fileForm> forms, bool flag)
    {
        // A null file returns early and leaves IncomeDetails unassigned.
        if (file == null)
        {
            return;
        }

        IncomeDetail incomeDetail = new IncomeDetail();
        // A non-main domicile still receives an IncomeDetail, but an empty one.
        if (domicile.IsMainTaxDomicile)
        {
            // Only the first main form is used; if there is none, FirstOrDefault passes null to
            // each converter.
            List<fileForm> source = file.form.Where(FormFilters.Instance.IsMainForm).ToList();

            incomeDetail.Purchase = CreateIncomeDetailPurchase(source.FirstOrDefault(), flag);
            incomeDetail.Various = ConvertPayroll(source.FirstOrDefault(), flag);
            // ParseInvestmentIncome receives the result of ConvertPayroll, so these two calls must
            // stay in this order.
            incomeDetail.Various = ParseInvestmentIncome(incomeDetail.Various, file);
            incomeDetail.Pensions = GetIncomeDetailPension(source.FirstOrDefault(), flag);
            incomeDetail.Assets.AddRange(GetRecords(file));

            Collection<IncomeDetailCorrection> corrections = LoadCorrections(source.FirstOrDefault());
            // LoadCorrections and ConvertIncomeDebts may return null; a null result adds nothing.
            if (corrections != null)
            {
                incomeDetail.Corrections.AddRange(corrections);
            }

            Collection<IncomeDetailDebt> debts = ConvertIncomeDebts(file);
            if (debts != null)
            {
                incomeDetail.Debts.AddRange(debts);
            }

            incomeDetail.Business.AddRange(ConvertIncomeDetailBusinesses(source.FirstOrDefault(), flag));

            if (forms != null)
            {
                incomeDetail.RealEstates.AddRange(ConvertIncomeDetailRealEstates(forms, domicile));
            }
        }

        // Assigned after all parts are filled, replacing any earlier IncomeDetails on the
        // domicile.
        domicile.IncomeDetails = incomeDetail;
    }
}
