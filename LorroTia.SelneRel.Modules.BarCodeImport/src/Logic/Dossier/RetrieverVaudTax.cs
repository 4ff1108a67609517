/*
 * Maps Vaud tax barcode data, a File holding id/value fields, onto the import data model as the
 * RetrieverBase specialization for File. GetFamily turns one field into a new Family by comparing
 * the field's id against id constants. SetIncomeVariant writes the tax-scale fields into the
 * domicile that matches the income variant's municipality. No fields are kept, so calls are
 * independent of each other.
 */
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using c2015 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using DataModel = LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Dossier
{
    internal partial class RetrieverVaudTax : RetrieverBase<File>
    {
        protected override DataModel.Dossier GetDossier(File barCodeData)
        {
            DataModel.Dossier dossier = new DataModel.Dossier();
            return dossier;
        }

        protected Family GetFamily(File barCodeData, field baseData)
        {
            Family family = new Family();

            // Each id check stands alone. The returned Family carries only what the matching
            // checks set, and everything else stays at its defaults.
            if (string.Equals(baseData.id, IdFamilyStatus))
            {
                family.Partnership = baseData.TranslateMaritalStatus(barCodeData.DossierSetup);
                // PartnershipSince is set only for a marriage. Other partnership types leave it at
                // its default.
                if (family.Partnership == PartnershipType.Marriage )
                {
                    family.PartnershipSince = baseData.GetMaritalStatusSince();
                }
            }
            if (string.Equals(baseData.id, IdMunicipalityName))
            {
                family.PersonLeading.Address.Municipality = baseData.Value;
            }
            if (string.Equals(baseData.id, IdMunicipalityCode))
            {
                // A value such as "5586" parses to 5586. A non-numeric value, or one outside the
                // short range such as "40000", throws a conversion exception whose message
                // includes the raw value.
                if (short.TryParse(baseData.Value, out short municipalityCode))
                {
                    family.PersonLeading.Address.MunicipalityFSO = municipalityCode;
                }
                else
                {
                    throw new SelneRelConversionException(string.Format(Properties.Resources.barcode_conversion_error, baseData.Value));
                }
            }
            return family;
        }

        protected Collection<Child> GetChildren(Collection<c2015.childDataType> children)
        {
            Collection<Child> retChildren = new Collection<DataModel.Child>();
            return retChildren;
        }

        protected void SetIncomeVariant(File barCodeData, IncomeVariant incomeVariant)
        {
            // Picks the first domicile whose Municipality equals the variant's Municipality. The
            // ?. stops a domicile with null DomicileData from throwing here. incomeVariant is
            // dereferenced before the null check below, so it must not be null.
            var domicile = incomeVariant.TaxPayerLeading.Domiciles.FirstOrDefault(x => string.Equals(x.DomicileData?.Municipality, incomeVariant.Municipality));

            // A null barCodeData or no matching domicile leaves the income variant unchanged
            // without an error.
            if (barCodeData == null || domicile == null)
            {
                return;
            }

            // Each loop overwrites its target, so when several fields share the id, the last one
            // wins.
            foreach (var field in barCodeData.field.Where(x => string.Equals(x.id, "826")))
            {
                domicile.DomicileData.TaxScaleWealthTax = field.Value;
            }
            foreach (var field in barCodeData.field.Where(x => string.Equals(x.id, "826")))
            {
                domicile.DomicileData.TaxScaleIncomeTax = field.Value;
            }
            foreach (var field in barCodeData.field.Where(x => string.Equals(x.id, "826")))
            {
                domicile.DomicileData.TaxScaleWealthTaxMunicipality = field.Value;
            }
            // Fields with id "827" set the municipal income-tax scale.
            foreach (var field in barCodeData.field.Where(x => string.Equals(x.id, "827")))
            {
                domicile.DomicileData.TaxScaleIncomeTaxMunicipality = field.Value;
            }            
        }

        protected ChildrenHabitationType GetChildrenHabitationType(bool hasCommonHabitation)
        {
            // Uses the same mapping as the SchafFiskal retriever: true gives the married-couple
            // habitation type.
            return hasCommonHabitation ? ChildrenHabitationType.WithPersonLeadingForMarriedCouple : ChildrenHabitationType.WithPersonLeading;
        }
    }
}
