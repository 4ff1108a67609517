/*
 * Builds real-estate domiciles and purchase details on an income tax payer from parsed form
 * fields. processAcquisitions walks the forms and, keyed on each form's field "8272", either skips
 * the form, adds a real estate to a domicile whose municipality matches, or builds a new
 * real-estate domicile through createDomicile. processPurchasesAndSales reads field "8273" from a
 * single named form and stores it as the Purchase of the main domicile, adding a main domicile
 * first when none exists. Both methods change payer.Domiciles in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using File = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax.File;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal partial class VaudTaxImporter : BaseImporter<File>
    {

        private void processAcquisitions(
            IEnumerable<fileForm> forms,
            string currCanton,
            IncomeTaxPayer payer,
            int year
            )
        {
            foreach (fileForm form in forms)
            {
                var acquisitionsForm = new
                {
                    canton = form.field.FirstOrDefault(fld => fld.id == "8272")?.Value
                };
                // string.Equals is true when both values are null, so a form lacking field "8272"
                // is skipped whenever currCanton is null.
                if (string.Equals(currCanton, acquisitionsForm.canton)) continue;
                if (!string.IsNullOrWhiteSpace(acquisitionsForm.canton))
                {
                    if (payer.Domiciles.FirstOrDefault(inc => inc.DomicileData?.Municipality == acquisitionsForm.canton) != null)
                    {
                        // The check above already proved a match exists, so this returns the same
                        // first matching domicile; the null guard only skips the form.
                        var currDomicile = payer.Domiciles.FirstOrDefault(dmc => dmc.DomicileData?.Municipality == acquisitionsForm.canton);
                        if (currDomicile == null) continue;
                        currDomicile.IncomeDetails.RealEstates.Add(createRealEstate(form));
                    }
                    else
                    {
                        CantonType? canton = null;
                        // A form without this field leaves canton null, and the value is only
                        // converted when the field is present.
                        var cantonStr = form.field.FirstOrDefault(fld => fld.id == "кантон поземлен имот")?.Value;
                        if (cantonStr != null)
                        {
                            CantonTypeConverter.Instance.TryConvertValue(cantonStr, out canton);
                        }
                        createDomicile(payer, year, canton, acquisitionsForm.canton, form);
                    }
                }
                else
                {
                    // Forms with no identifier still produce a domicile, but only when field
                    // "8273" holds a value; that domicile gets no canton, an empty identifier and
                    // initialised purchase details.
                    var purchaseValue = form.field.FirstOrDefault(fld => fld.id == "8273")?.Value;
                    if (!string.IsNullOrWhiteSpace(purchaseValue))
                    {
                        createDomicile(payer, year, null, string.Empty, form, true);
                    }
                }
            }
        }

        private void createDomicile(IncomeTaxPayer payer, int year, CantonType? canton, string identifier, fileForm form, bool iniDetailsPurchase = false)
        {
            // The domicile spans the whole tax year, from its first day to its last.
            DateTime cd = new DateTime(year, 1, 1);
            DateTime td = new DateTime(year, 12, 31);
            var domicile = createIncomeDomicile(canton, cd, td, identifier, IncomeDomicileType.RealEstate, iniDetailsPurchase);
            // The real estate goes into a freshly assigned IncomeDetail.
            domicile.IncomeDetails = new IncomeDetail();
            domicile.IncomeDetails.RealEstates.Add(createRealEstate(form));
            payer.Domiciles.Add(domicile);
        }

        private void processPurchasesAndSales(File input, IncomeTaxPayer payer, DateTime cd, DateTime td)
        {
            // Only the first form with this file name is read.
            var purchasesAndSales = input.form.FirstOrDefault(f => f.fileName == "Ф1-1-ЪЮ");
            if ((purchasesAndSales != null)
                && (!string.IsNullOrWhiteSpace(purchasesAndSales.field.FirstOrDefault(fld => fld.id == "8273")?.Value)))
            {
                // The first Main domicile is reused if present.
                var currDomicile = payer.Domiciles.FirstOrDefault(u => u.DomicileType == IncomeDomicileType.Main);
                IncomeDetailPurchase purchase = new IncomeDetailPurchase();
                if (currDomicile == null)
                {
                    currDomicile = createIncomeDomicile(canton: null, startDate: cd, endDate: td, identifier: string.Empty, type: IncomeDomicileType.Main, initDetailPurchase: true);
                    currDomicile.IncomeDetails = new IncomeDetail();
                    payer.Domiciles.Add(currDomicile);
                }

                // The outer check guarantees the parsed text is not blank.
                purchase.OtherIncomeLeading = DecimalConverter.Instance.GetDecimalValue(purchasesAndSales.field.FirstOrDefault(fld => fld.id == "8273")?.Value);
                // Any earlier Purchase on this domicile is replaced.
                currDomicile.IncomeDetails.Purchase = purchase;
            }
        }

    }
}
