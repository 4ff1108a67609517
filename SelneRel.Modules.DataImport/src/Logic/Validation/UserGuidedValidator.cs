/*
 * Checks an imported dossier and, when there is anything to report, asks the user through a wizard
 * window whether to import it. Checking also changes the dossier: partnership follows from the
 * family persons, each taxpayer with domiciles gets exactly one main tax domicile, and each
 * domicile gets the dossier year as a full-year range. Each domicile is then checked as foreign by
 * CountryValidator or as Swiss through a TaxYearZipTownCantonMunicipality wrapper, and each
 * failure becomes an expert error item with hints. The wizard gets an info, error and structure
 * page only as needed, and the user's answer is returned.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.Views;

public class UserGuidedValidator(string fileName) : IDossierValidator
{
    /// <summary>
    /// A null name becomes empty, and this is the name shown in the window.
    /// </summary>
    private readonly string fileName = fileName ?? string.Empty;

    public bool Validate(
        Dossier importDossier,
        Collection<FaultTolerantXmlSerializer.TechnicalWarning> technicalWarnings,
        string additionalUserInfoHtml)
    {
        // Runs before the early return, so the dossier is normalized even when nothing is
        // reported.
        var expertErrors = this.ValidateDossier(importDossier);

        // With no warnings, no errors and blank info HTML, the import goes ahead without any
        // window.
        if (!technicalWarnings.Any() && !expertErrors.Any() && string.IsNullOrWhiteSpace(additionalUserInfoHtml))
        {
            return true;
        }

        var vm = new ImportInformationWindowViewModel
        {
            FileName = this.fileName,
        };

        if (!string.IsNullOrWhiteSpace(additionalUserInfoHtml))
        {
            var wizardPage = new UserInfoWizardPageViewModel
            {
                UserInfoHtml = additionalUserInfoHtml,
            };

            vm.WizardPages.Add(wizardPage);
        }

        if (technicalWarnings.Any() || expertErrors.Any())
        {
            var errors = new ErrorWizardPageViewModel(importDossier);
            errors.TechnicalWarningsViewModel.AddTechnicalWarnings(technicalWarnings);
            errors.ExpertErrorsViewModel.Items.AddRange(expertErrors);
            vm.WizardPages.Add(errors);
        }

        // A missing variant or leading taxpayer makes the comparison false, so no structure page
        // is added.
        if (importDossier?.IncomeVariant?.TaxPayerLeading?.Domiciles.Count > 1)
        {
            var structurePage = new StructureWizardPageViewModel(importDossier);
            vm.WizardPages.Add(structurePage);
        }

        // Reaching here means at least one page was added, so the first added page (info, then
        // errors, then structure) is active.
        vm.ActivePage = vm.WizardPages.FirstOrDefault();

        return AskDoImport(vm);
    }

    /// <summary>
    /// The wizard is a WPF window: named only in here, it is reached when the user is asked, so that
    /// a dossier with nothing to report is imported where WPF can't load.
    /// </summary>
    private static bool AskDoImport(ImportInformationWindowViewModel vm)
    {
        return ImportInformationWindow.AskDoImport(vm);
    }

    private Collection<ExpertErrorsItemViewModel> ValidateDossier(Dossier importDossier)
    {
        var expertErrors = new Collection<ExpertErrorsItemViewModel>();

        if (importDossier.IncomeVariant != null)
        {
            if (importDossier.IncomeVariant.Family != null)
            {
                // Both persons present gives Marriage, otherwise Single, replacing the imported
                // value.
                if (importDossier.IncomeVariant.Family.PersonLeading != null && importDossier.IncomeVariant.Family.PersonSecond != null)
                {
                    importDossier.IncomeVariant.Family.Partnership = PartnershipType.Marriage;
                }
                else
                {
                    importDossier.IncomeVariant.Family.Partnership = PartnershipType.Single;
                }
            }

            this.ValidateTaxpayers(importDossier, expertErrors);
        }

        return expertErrors;
    }

    private void ValidateTaxpayers(Dossier importDossier, Collection<ExpertErrorsItemViewModel> expertErrors)
    {
        // Expects a leading taxpayer, while the second one is optional.
        this.ValidateDomiciles(importDossier, importDossier.IncomeVariant.TaxPayerLeading, expertErrors);

        // Single taxpayer has no second.
        if (importDossier.IncomeVariant.TaxPayerSecond != null)
        {
            this.ValidateDomiciles(importDossier, importDossier.IncomeVariant.TaxPayerSecond, expertErrors);
        }
    }

    private void ValidateDomiciles(
        Dossier importDossier, IncomeTaxPayer taxPayer, Collection<ExpertErrorsItemViewModel> expertErrors)
    {
        // Computed before the next call, which may add or clear income details on non-main
        // domiciles, so it reflects the details as imported.
        var hasRepartition = this.HasRepartition(taxPayer);

        this.HandleMaintaxDomicileAndDomicileDetails(taxPayer);

        // Validate each domicile
        foreach (var importDomicile in taxPayer.Domiciles)
        {
            this.ValidateDomicile(importDossier, importDomicile, hasRepartition, expertErrors);
        }
    }

    private void HandleMaintaxDomicileAndDomicileDetails(IncomeTaxPayer taxPayer)
    {
        // Special handling for with no domiciles - no changes needed
        if (!taxPayer.Domiciles.Any())
        {
            return;
        }

        // Handling of more Main Tax Domiciles
        if (taxPayer.Domiciles.Count(dom => dom.IsMainTaxDomicile) != 1)
        {
            // Set all to false
            taxPayer.Domiciles.ForEach(dom =>
            {
                dom.IsMainTaxDomicile = false;
            });

            taxPayer.Domiciles.First().IsMainTaxDomicile = true;
        }

        // Handling of IncomeDetails - if main has no details, all others should have no details
        var hasMainDetails = taxPayer.Domiciles.Single(dom => dom.IsMainTaxDomicile).IncomeDetails != null;

        taxPayer.Domiciles.Where(dom => !dom.IsMainTaxDomicile).ForEach(dom =>
        {
            // A main domicile with details makes the others keep theirs or get an empty
            // IncomeDetail, and one without details clears theirs.
            dom.IncomeDetails = hasMainDetails ? dom.IncomeDetails ?? new IncomeDetail() : null;
        });
    }

    private void ValidateDomicile(
        Dossier importDossier, IncomeDomicile domicile, bool hasRepartition, Collection<ExpertErrorsItemViewModel> expertErrors)
    {
        // An unknown year is replaced by the current calendar year; after the first domicile the
        // year is already valid.
        if (!FiscalYearValidator.Instance.Validate(importDossier.IncomeVariant.Year))
        {
            importDossier.IncomeVariant.Year = DateTime.Now.Year;
        }

        // Each domicile spans the whole tax year, 1 January to 31 December.
        domicile.StartDate = new DateTime(importDossier.IncomeVariant.Year, 1, 1);
        domicile.EndDate = new DateTime(importDossier.IncomeVariant.Year, 12, 31);

        if (domicile.DomicileData.IsForeignCountry)
        {
            // Foreign country
            if (!CountryValidator.Instance.Validate(domicile, importDossier.IncomeVariant.Year, hasRepartition, out var validationErrorsForeignCountry))
            {
                // On failure CountryValidator has already made the domicile Swiss, with the
                // imported or default canton and its principal municipality, so the error item
                // shows that state.
                var tips = this.GetAddtionalInfoForDomicile(domicile);

                expertErrors.Add(new ExpertErrorsItemViewModel(
                    importDossier.IncomeVariant.TaxPayerLeading.Description, importDossier.IncomeVariant, domicile, validationErrorsForeignCountry, tips));
            }
        }
        else
        {
            // Switzerland
            var domicileValidationModel = new TaxYearZipTownCantonMunicipality(importDossier.IncomeVariant, domicile);

            if (!ZipTownCantonMunicipalityValidator.Instance.Validate(domicileValidationModel, out var validationErrorsSwitzerland))
            {
                var tips = this.GetAddtionalInfoForDomicile(domicile);

                expertErrors.Add(new ExpertErrorsItemViewModel(
                    importDossier.IncomeVariant.TaxPayerLeading.Description, importDossier.IncomeVariant, domicile, validationErrorsSwitzerland, tips));
            }
        }
    }

    private System.Collections.Generic.List<string> GetAddtionalInfoForDomicile(IncomeDomicile domicile)
    {
        // Hints are a main-domicile note plus one line for each real estate and each business,
        // with a null description shown as empty.
        var result = new System.Collections.Generic.List<string>();

        // put everything here that should be presented as a give/take information to the one who gets the problem during import

        if (domicile.IsMainTaxDomicile)
        {
            result.Add(Resources.InfoIsMainTaxDomicile);
        }

        // real estates
        if (domicile.IncomeDetails?.RealEstates != null)
        {
            result.AddRange(domicile.IncomeDetails.RealEstates.Select(
                realEstate => string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.InfoHasRealestate, realEstate.Description ?? string.Empty)));
        }

        // business
        if (domicile.IncomeDetails?.Business != null)
        {
            result.AddRange(domicile.IncomeDetails.Business.Select(
                business => string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.InfoHasBusiness, business.Description ?? string.Empty)));
        }

        return result;
    }

    private bool HasRepartition(IncomeTaxPayer taxPayer)
    {
        // True only with more than one domicile, each having income details; a single domicile, or
        // two where one lacks details, gives false.
        return taxPayer.Domiciles.Count > 1 && taxPayer.Domiciles.All(dr => dr.IncomeDetails != null);
    }
}
