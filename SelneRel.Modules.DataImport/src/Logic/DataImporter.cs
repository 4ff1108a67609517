/*
 * Moves tax dossier data between the serializable import model and the repository business
 * objects, in both directions. Import takes a model dossier, either given or deserialized from a
 * file. It migrates and validates the dossier, optionally clears the repository, then rebuilds one
 * income variant and one provision variant through the singleton mappers, renumbers domicile
 * sequences and finally applies caller data and a start module. Export walks the first income
 * variant and the first provision variant of the repository dossier and maps them into a new model
 * dossier that is written to a file. A child-to-id map filled during family import is read later
 * when child care entries are linked, so a family must be imported before its domiciles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.DataImport.Logic.Migration;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using AdditionalDossierData = LorroTia.SelneRel.Modules.DataImport.DataModel.AdditionalDossierData;
using Child = LorroTia.SelneRel.Modules.DataImport.DataModel.Child;
using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
using DomicileData = LorroTia.SelneRel.Modules.DataImport.DataModel.DomicileData;
using Family = LorroTia.SelneRel.Modules.DataImport.DataModel.Family;
using IncomeDetail = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetail;
using IncomeDetailAsset = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailAsset;
using IncomeDetailBusiness = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailBusiness;
using IncomeDetailCorrection = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailCorrection;
using IncomeDetailDebt = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailDebt;
using IncomeDetailPension = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailPension;
using IncomeDetailPurchase = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailPurchase;
using IncomeDetailRealEstate = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailRealEstate;
using IncomeDetailVarious = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDetailVarious;
using IncomeDomicile = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeDomicile;
using IncomeTaxPayer = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeTaxPayer;
using IncomeVariant = LorroTia.SelneRel.Modules.DataImport.DataModel.IncomeVariant;
using ModuleType = LorroTia.SelneRel.Modules.DataImport.DataModel.ModuleType;
using Person = LorroTia.SelneRel.Modules.DataImport.DataModel.Person;
using ProvisionVariant = LorroTia.SelneRel.Modules.DataImport.DataModel.ProvisionVariant;

namespace LorroTia.SelneRel.Modules.DataImport.Logic
{
    /// <summary>
    /// The only mutable state is the child map, which each family import with a child list
    /// rebuilds; everything else lives in the repository singleton.
    /// </summary>
    public class DataImporter
    {
        /// <summary>
        /// Identifies the income and asset module in TaxModuleManager when the imported dossier
        /// names it as start module; ActivateModule picks between this and
        /// PROVISION_ANALYSIS_MODULE_GUID.
        /// </summary>
        private readonly Guid INCOME_ASSET_MODULE_GUID = Guid.Parse("DEA9954A-12CC-4BA3-8BD1-DC82547A39C0");
        private readonly Guid PROVISION_ANALYSIS_MODULE_GUID = Guid.Parse("21A291F5-9850-45A0-8900-25F7924A8709");
        /// <summary>
        /// Keys under which HandleAdditionalDossierData stores the caller fields through
        /// AdditionalDossierDataHandler; each entry is written only when its value is non-empty.
        /// </summary>
        private const string SETTING_KEY_CALLER_ID = "CallerId";
        private const string SETTING_KEY_CALLER_PRODUCT_VERSION = "CallerProductVersion";
        private const string SETTING_KEY_CUSTOMER_ID = "CustomerId";
        /// <summary>
        /// Shared by all instances; it logs unreadable files at debug level and unknown start
        /// modules as warnings.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps each imported model child to the repository Id of the child created from it.
        /// ImportFamily fills it and ImportIncomeDomicileDetails reads it to set ChildId on child
        /// care entries. Keys use the model child's equality, so two children that compare equal
        /// would make Add throw.
        /// </summary>
        private readonly Dictionary<DataModel.Child, int> importChildToChildId = new Dictionary<DataModel.Child, int>();

        /// <summary>
        /// Imports an already built model dossier. A new ErrorLogger is passed because no
        /// deserialization ran, and the caller decides whether the repository is cleared first.
        /// </summary>
        public bool Import(Dossier dossier, IDossierValidator validator, string additionalUserInfoHtml, bool addToExisistingDossier)
        {
            var errorLogger = new ErrorLogger();

            return this.Import(validator, dossier, errorLogger, additionalUserInfoHtml, addToExisistingDossier);
        }

        /// <summary>
        /// Reads the whole file as text and deserializes it with the fault tolerant serializer,
        /// which records problems in the error logger. File read errors are not caught here.
        /// Because the add flag is false, a dossier that passes validation replaces the repository
        /// content.
        /// </summary>
        public bool Import(string fileName, IDossierValidator validator)
        {
            var serializer = DataModelSerializer<Dossier>.Instance;
            var errorLogger = new ErrorLogger();

            var fileContent = File.ReadAllText(fileName);
            var importDossier = serializer.Deserialize(fileContent, errorLogger);

            return this.Import(validator, importDossier, errorLogger, null, false);
        }

        /// <summary>
        /// Answers whether the file looks importable without importing it. Any read failure is
        /// logged at debug level and returns false; otherwise the serializer's CanRead decides from
        /// the text.
        /// </summary>
        public bool CanImportFile(string fileName)
        {
            var serializer = DataModelSerializer<Dossier>.Instance;

            string fileContent;
            try
            {
                fileContent = File.ReadAllText(fileName);
            }
            catch (Exception exception)
            {
                Logger.Debug("Cannot read file content", exception);
                return false;
            }

            return serializer.CanRead(fileContent);
        }

        /// <summary>
        /// This is the shared import pipeline, and its order matters. Migration runs first, so the
        /// validator sees the migrated dossier together with the serializer's technical warnings.
        /// Validation can stop the import before the repository is touched, and clearing happens
        /// only after it passes. Income is imported before provision data and before
        /// AfterImportProcess, which renumbers the domiciles the income import created.
        /// </summary>
        private bool Import(IDossierValidator validator, Dossier importDossier, ErrorLogger errorLogger, string additionalUserInfoHtml, bool addToExisistingDossier)
        {
            var migrationLogic = new MigrationLogic();
            migrationLogic.Migrate(importDossier);

            var warnings = errorLogger.TechnicalWarnings;
            if (!validator.Validate(importDossier, warnings, additionalUserInfoHtml))
            {
                // Returns before any repository change, so a rejected dossier leaves the current
                // data as it was.
                return false;
            }

            if (!addToExisistingDossier)
            {
                // A fresh import starts from an empty repository. When adding, existing data
                // stays, and so do existing income variants, because of the negated flag passed
                // below.
                Repository.Instance.Clear();
            }

            // The negated flag makes ImportIncomeVariant remove existing income variants only for
            // a fresh import.
            this.ImportIncomeVariant(importDossier, !addToExisistingDossier);
            this.ImportProvisionVariant(importDossier);
            this.AfterImportProcess();

            // Runs after all data is in place, so an activated module finds the imported dossier
            // already in the repository.
            this.HandleAdditionalDossierData(importDossier.AdditionalDossierData);

            return true;
        }

        /// <summary>
        /// Writes only the first income variant and the first provision variant of the current
        /// repository dossier; other variants are not written to the file. The result is serialized
        /// with the same model serializer that Import reads.
        /// </summary>
        public void Export(string fileName)
        {
            var dossier = Repository.Instance.Dossier;
            var exportDossier = new Dossier();

            this.ExportIncomeVariant(dossier, exportDossier);
            this.ExportProvisionVariant(dossier, exportDossier);

            var serializer = DataModelSerializer<Dossier>.Instance;
            serializer.SerializeToFile(exportDossier, fileName);
        }

        /// <summary>
        /// Renumbers domicile sequences per taxpayer in each income variant. The main tax domicile
        /// gets 1 and the others follow from 2 in list order. Example: domiciles [A, B main, C] end
        /// as B=1, A=2, C=3. With no main domicile the others still start at 2, and no domicile
        /// holds 1.
        /// </summary>
        private void AfterImportProcess()
        {
            foreach (var incomeVariant in Repository.Instance.IncomeVariants.GetIncomeVariants())
            {
                var sequence = 1;
                //Domicile sequence for MainTaxPayer
                var domicile = incomeVariant.TaxPayerLeading.Domiciles.FirstOrDefault(dom => dom.IsMainTaxDomicile);
                if (domicile != null)
                {
                    domicile.Sequence = 1;
                }
                sequence = 1;
                // The pre-increment makes the first non-main domicile 2, which leaves 1 for the
                // main domicile.
                incomeVariant.TaxPayerLeading.Domiciles.Where(dom => !dom.IsMainTaxDomicile)
                    .ForEach(dom => dom.Sequence = ++sequence);

                //Domicile sequence for SecondTaxPayer
                if (incomeVariant.TaxPayerSecond != null)
                {
                    // The second taxpayer is numbered with its own counter, so both taxpayers'
                    // main domiciles are 1.
                    var domicileSecond = incomeVariant.TaxPayerSecond.Domiciles.FirstOrDefault(dom => dom.IsMainTaxDomicile);
                    if (domicileSecond != null)
                    {
                        domicileSecond.Sequence = 1;
                    }

                    var sequenceSecond = 1;
                    incomeVariant.TaxPayerSecond.Domiciles.Where(dom => !dom.IsMainTaxDomicile)
                        .ForEach(dom => dom.Sequence = ++sequenceSecond);
                }
            }
        }

        /// <summary>
        /// Builds one repository income variant from the model and does nothing without a model
        /// income variant. The family is imported first, so the child map is ready for domicile
        /// details and the leading taxpayer's assigned persons can be derived from family and
        /// partnership.
        /// </summary>
        private void ImportIncomeVariant(Dossier importDossier, bool removeExistingVariants)
        {
            var importVariant = importDossier.IncomeVariant;

            if (importVariant != null)
            {
                if (removeExistingVariants)
                {
                    // ToList takes a snapshot, so variants can be removed while the loop runs.
                    Repository.Instance.IncomeVariants.GetIncomeVariants().ToList()
                    .ForEach(v => Repository.Instance.IncomeVariants.RemoveVariant(v));
                }
                var incomeVariant = Repository.Instance.IncomeVariants.CreateIncomeVariant();
                IncomeVariantMapper.Instance.Map(importVariant, incomeVariant);
                // The variant is registered before its family and taxpayers are filled in; the
                // later steps change this same object.
                Repository.Instance.IncomeVariants.AddIncomeVariant(incomeVariant);
                
                var importFamily = importVariant.Family;
                if (importFamily != null)
                {
                    var family = this.ImportFamily(importFamily);
                    incomeVariant.Family = family;
                }

                var importTaxPayer = importVariant.TaxPayerLeading;
                if (importTaxPayer != null)
                {
                    IncomeTaxPayerMapper.Instance.Map(importTaxPayer, incomeVariant.TaxPayerLeading);
                    this.ImportIncomeDomiciles(importTaxPayer, incomeVariant.TaxPayerLeading);

                    // Set after the taxpayer mapping, so this derived value is the one that
                    // remains.
                    incomeVariant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(incomeVariant.Family, incomeVariant.Partnership);
                }

                //Apply Perspective Canton
                this.SetPerspectiveCantonForTaxPayer(incomeVariant.TaxPayerLeading);

                //Second Taxpayer
                var importTaxPayerSecond = importVariant.TaxPayerSecond;
                // A second taxpayer is kept only for concubinage or separated partnerships. With
                // no model family, the null-conditional makes both checks false. Example: a
                // married family whose file holds a second taxpayer imports only the leading one.
                var migrationHasSecondPayer = (importVariant.Family?.Partnership == DataModel.PartnershipType.Concubinage
                                              || importVariant.Family?.Partnership == DataModel.PartnershipType.Separated);
                if (importTaxPayerSecond != null && migrationHasSecondPayer)
                {
                    // Creates the second taxpayer on the variant; TaxPayerSecond is mapped into
                    // only after this call.
                    Repository.Instance.IncomeVariants.SetSecondTaxPayerToVariant(incomeVariant);
                
                    IncomeTaxPayerMapper.Instance.Map(importTaxPayerSecond, incomeVariant.TaxPayerSecond);
                    this.ImportIncomeDomiciles(importTaxPayerSecond, incomeVariant.TaxPayerSecond);

                    //Apply Perspective Canton
                    this.SetPerspectiveCantonForTaxPayer(incomeVariant.TaxPayerSecond);

                    // With two separate taxpayers, the leading one is marked as covering both
                    // persons, which overrides the value derived above.
                    incomeVariant.TaxPayerLeading.AssignedPersons = AssignedPersonsType.Both;
                }
                else if (importTaxPayerSecond == null && migrationHasSecondPayer)
                {
                    // The partnership calls for two taxpayers but the file has none, so the family
                    // becomes single. incomeVariant.Family is set here because the partnership
                    // check needs an imported family.
                    incomeVariant.Family.Partnership = BusinessObjects.PartnershipType.Single;
                }
            }
        }

        /// <summary>
        /// When the model has a provision variant, it replaces all provision variants, even when
        /// adding to an existing dossier. Only variant fields and the family come from the file.
        /// General settings, the leading provision and, unless the family is single, a second
        /// provision are created new with fresh personal settings.
        /// </summary>
        private void ImportProvisionVariant(Dossier importDossier)
        {
            var importVariant = importDossier.ProvisionVariant;

            if (importVariant != null)
            {
                Repository.Instance.ProvisionVariants.GetProvisionVariants().ToList()
                    .ForEach(v => Repository.Instance.ProvisionVariants.RemoveProvisionVariant(v));

                var provisionVariant = Repository.Instance.ProvisionVariants.CreateProvisionVariant();

                ProvisionVariantMapper.Instance.Map(importVariant, provisionVariant);

                provisionVariant.GeneralSettings = Repository.Instance.ProvisionVariants.CreateProvisionGeneralSettings();

                var importFamily = importVariant.Family;
                if (importFamily != null)
                {
                    // ImportFamily runs again here and rebuilds the child map for this family's
                    // children; the income domiciles have already been imported by then.
                    var family = this.ImportFamily(importFamily);
                    provisionVariant.Family = family;
                }

                provisionVariant.ProvisionLeading = Repository.Instance.ProvisionVariants.CreateProvision();
                provisionVariant.ProvisionLeading.IsLeading = true;
                provisionVariant.ProvisionLeading.PersonalSettings =
                    Repository.Instance.ProvisionVariants.CreateAProvisionPersonalSettings();
                // Whether a second provision exists depends only on the partnership: any value
                // other than Single gets one.
                if (provisionVariant.Family.Partnership != BusinessObjects.PartnershipType.Single)
                {
                    provisionVariant.ProvisionSecond = Repository.Instance.ProvisionVariants.CreateProvision();
                    provisionVariant.ProvisionSecond.IsLeading = false;
                    provisionVariant.ProvisionSecond.PersonalSettings =
                        Repository.Instance.ProvisionVariants.CreateAProvisionPersonalSettings();
                }

                // Added only after the provisions exist, so the variant enters the repository
                // complete.
                Repository.Instance.ProvisionVariants.AddProvisionVaraiant(provisionVariant);
            }
        }

        /// <summary>
        /// Copies into the asset repartition perspective the canton of the main tax domicile, or of
        /// the first domicile if none is marked main. With no domiciles or no domicile data, the
        /// perspective is left unchanged.
        /// </summary>
        private void SetPerspectiveCantonForTaxPayer(BusinessObjects.IncomeTaxPayer taxPayer)
        {
            var domicile = taxPayer.Domiciles.FirstOrDefault(d => d.IsMainTaxDomicile);
            if (domicile == null)
            {
                domicile = taxPayer.Domiciles.FirstOrDefault();
            }
            if (domicile != null && domicile.DomicileData != null)
            {
                taxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton = domicile.DomicileData.Canton;
            }
        }

        /// <summary>
        /// Creates a repository family and maps the model family, both persons and every child into
        /// it. Persons are mapped into the PersonLeading and PersonSecond objects the created
        /// family already holds. Each created child is added to the family and recorded in the
        /// child map with its Id.
        /// </summary>
        private BusinessObjects.Family ImportFamily(Family importFamily)
        {
            var family = Repository.Instance.FamilyHelper.CreateFamily();
            FamilyMapper.Instance.Map(importFamily, family);


            if (importFamily.PersonLeading != null)
            {
                PersonMapper.Instance.Map(importFamily.PersonLeading, family.PersonLeading);
            }

            if (importFamily.PersonSecond != null)
            {
                PersonMapper.Instance.Map(importFamily.PersonSecond, family.PersonSecond);
            }

            if (importFamily.Children != null)
            {
                // The map is cleared only when the model family has a child list; with a null list
                // it keeps the entries of the previous family.
                this.importChildToChildId.Clear();
                foreach (var importChild in importFamily.Children)
                {
                    var child = Repository.Instance.FamilyHelper.CreateChild();
                    ChildMapper.Instance.Map(importChild, child);
                    Repository.Instance.FamilyHelper.AddChildToFamily(family, child);

                    // The Id is read after AddChildToFamily, so it is the value the child has once
                    // it is added.
                    this.importChildToChildId.Add(importChild, child.Id);
                }
            }

            return family;
        }

        /// <summary>
        /// Maps the model domiciles onto a taxpayer and flags the first model domicile as main,
        /// changing the import object itself. The taxpayer must hold at most one domicile here,
        /// since SingleOrDefault throws for more. That domicile is reused for the first main model
        /// domicile, and every other one gets a new repository domicile. Example: model [X, Y] with
        /// existing D maps X into D and adds a new domicile for Y.
        /// </summary>
        private void ImportIncomeDomiciles(IncomeTaxPayer importTaxPayer, BusinessObjects.IncomeTaxPayer taxPayer)
        {
            var domiles = importTaxPayer.Domiciles;
            if (domiles != null && domiles.Any())
            {
                domiles.First().IsMainTaxDomicile = true;
                var domicile = taxPayer.Domiciles.SingleOrDefault();

                foreach (var importDomicile in domiles)
                {
                    BusinessObjects.IncomeDomicile taxPayerDomicile;
                    if (importDomicile.IsMainTaxDomicile && domicile != null)
                    {
                        domicile.IsMainTaxDomicile = true;
                        taxPayerDomicile = domicile;
                        IncomeDomicileMapper.Instance.Map(importDomicile, taxPayerDomicile);
                        // Cleared so that a later model domicile also flagged main gets a new
                        // domicile instead of overwriting the reused one.
                        domicile = null;
                    }
                    else
                    {
                        taxPayerDomicile = Repository.Instance.IncomeVariants.CreateIncomeDomicile();
                        IncomeDomicileMapper.Instance.Map(importDomicile, taxPayerDomicile);
                        Repository.Instance.IncomeVariants.AddDomicileToTaxPayer(taxPayer, taxPayerDomicile);
                    }

                    var importDomicileData = importDomicile.DomicileData;
                    if (importDomicileData != null)
                    {
                        // Mapped into the DomicileData object the domicile already holds, rather
                        // than into a new one.
                        IncomeDomicileDataMapper.Instance.Map(importDomicileData, taxPayerDomicile.DomicileData);
                    }

                    var importIncomeDetails = importDomicile.IncomeDetails;
                    if (importIncomeDetails != null)
                    {
                        this.ImportIncomeDomicileDetails(importIncomeDetails, taxPayerDomicile);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the detail set of one domicile and maps its sections. It copies each list entry
        /// into a new repository object, links child care entries to imported children, and turns
        /// some pension and various amounts into extra corrections.
        /// </summary>
        private void ImportIncomeDomicileDetails(IncomeDetail importDetails, BusinessObjects.IncomeDomicile domicile)
        {
            var incomeDetails = Repository.Instance.IncomeVariants.CreateDomicileDetails();
            IncomeDetailMapper.Instance.Map(importDetails, incomeDetails);
            domicile.IncomeDetails = incomeDetails;

            if (importDetails.Purchase != null)
            {
                IncomeDetailPurchaseMapper.Instance.Map(importDetails.Purchase, incomeDetails.Purchase);
            }

            if (importDetails.Pensions != null)
            {
                IncomeDetailPensionMapper.Instance.Map(importDetails.Pensions, incomeDetails.Pensions);
            }

            if (importDetails.Various != null)
            {
                // Runs after the purchase and pension mapping and receives those model sections
                // plus the target purchase, which already holds the mapped purchase values.
                IncomeDetailVariousMapper.Instance.Map(importDetails.Various, importDetails.Purchase,
                    importDetails.Pensions, incomeDetails.Various, incomeDetails.Purchase);
            }

            // The list loops assume the model's Assets, Business, Debts, RealEstates, Corrections
            // and ThirdPartyChildCares lists are non-null; iterating a null list throws.
            foreach (var importAsset in importDetails.Assets)
            {
                var incomeAsset = Repository.Instance.IncomeVariants.CreateAsset();
                IncomeDetailAssetMapper.Instance.Map(importAsset, incomeAsset);
                incomeDetails.Assets.Add(incomeAsset);
            }

            foreach (var importBusiness in importDetails.Business)
            {
                var incomeBusiness = Repository.Instance.IncomeVariants.CreateBusiness();
                IncomeDetailBusinessMapper.Instance.Map(importBusiness, incomeBusiness);
                incomeDetails.Business.Add(incomeBusiness);
            }

            foreach (var importDebt in importDetails.Debts)
            {
                var incomeDebt = Repository.Instance.IncomeVariants.CreateDebt();
                IncomeDetailDebtMapper.Instance.Map(importDebt, incomeDebt);
                incomeDetails.Debts.Add(incomeDebt);
            }

            foreach (var importRealEstate in importDetails.RealEstates)
            {
                var incomeRealEstate = Repository.Instance.IncomeVariants.CreateRealEstate();
                IncomeDetailRealEstateMapper.Instance.Map(importRealEstate, incomeRealEstate);
                incomeDetails.RealEstates.Add(incomeRealEstate);
            }

            foreach (var importCorrection in importDetails.Corrections)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                IncomeDetailCorrectionMapper.Instance.Map(importCorrection, correction);
                incomeDetails.Corrections.Add(correction);
            }

            foreach (var importThirdPartyChildCare in importDetails.ThirdPartyChildCares)
            {
                var contribution = Repository.Instance.IncomeVariants.CreateIncomeDetailThirdPartyChildCare();
                ThirdPartyChildCareMapper.Instance.Map(importThirdPartyChildCare, contribution);

                // Finds the repository child Id by comparing the referenced child with the map
                // keys using Equals. A child care entry whose child is not in the map is never
                // added to the details.
                foreach (var pair in this.importChildToChildId)
                {
                    if (pair.Key.Equals(importThirdPartyChildCare.Child))
                    {
                        contribution.ChildId = pair.Value;
                        incomeDetails.ThirdPartyChildCares.Add(contribution);
                        break;
                    }
                }
            }

            //Pensions + Unemployment + DirectlyPaidOutChildrenAndFamilyAllowance
            if (importDetails.Pensions?.LossOfAcquisitionCompensationLeading > 0)
            {
                // Each positive amount becomes a correction with the same value for federal and
                // cantonal income and a localized description. A null section, or a null, zero or
                // negative amount, adds nothing. Example: a leading loss of acquisition
                // compensation of 5000 adds one correction of 5000 to both income values.
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                correction.Description = Properties.Resources.CorrectionLossOfAcquisitionCompensationLeading;
                correction.ValueIncomeFederal = importDetails.Pensions.LossOfAcquisitionCompensationLeading;
                correction.ValueIncomeCanton = importDetails.Pensions.LossOfAcquisitionCompensationLeading;
                incomeDetails.Corrections.Add(correction);
            }

            if (importDetails.Pensions?.LossOfAcquisitionCompensationSecond > 0)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                correction.Description = Properties.Resources.CorrectionLossOfAcquisitionCompensationSecond;
                correction.ValueIncomeFederal = importDetails.Pensions.LossOfAcquisitionCompensationSecond;
                correction.ValueIncomeCanton = importDetails.Pensions.LossOfAcquisitionCompensationSecond;
                incomeDetails.Corrections.Add(correction);
            }

            if (importDetails.Pensions?.UnemploymentDailyAllowanceLeading > 0)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                correction.Description = Properties.Resources.CorrectionUnemploymentDailyAllowanceLeading;
                correction.ValueIncomeFederal = importDetails.Pensions.UnemploymentDailyAllowanceLeading;
                correction.ValueIncomeCanton = importDetails.Pensions.UnemploymentDailyAllowanceLeading;
                incomeDetails.Corrections.Add(correction);
            }

            if (importDetails.Pensions?.UnemploymentDailyAllowanceSecond > 0)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                correction.Description = Properties.Resources.CorrectionUnemploymentDailyAllowanceSecond;
                correction.ValueIncomeFederal = importDetails.Pensions.UnemploymentDailyAllowanceSecond;
                correction.ValueIncomeCanton = importDetails.Pensions.UnemploymentDailyAllowanceSecond;
                incomeDetails.Corrections.Add(correction);
            }

            if (importDetails.Pensions?.DirectlyPaidOutChildrenAndFamilyAllowance > 0)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                correction.Description = Properties.Resources.CorrectionDirectlyPaidOutChildrenAndFamilyAllowance;
                correction.ValueIncomeFederal = importDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance;
                correction.ValueIncomeCanton = importDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance;
                incomeDetails.Corrections.Add(correction);
            }

            if (importDetails.Various?.LumpSumPaymentForRecurringPayments > 0)
            {
                var correction = Repository.Instance.IncomeVariants.CreateCorrection();
                // The years value is formatted into the resource text, while the amount goes into
                // both income values.
                correction.Description = string.Format(Properties.Resources.CorrectionLumpSumPaymentForRecurringPayments, importDetails.Various.LumpSumPaymentForRecurringPaymentsYears);
                correction.ValueIncomeFederal = importDetails.Various.LumpSumPaymentForRecurringPayments;
                correction.ValueIncomeCanton = importDetails.Various.LumpSumPaymentForRecurringPayments;
                incomeDetails.Corrections.Add(correction);
            }
        }

        /// <summary>
        /// Applies caller metadata only when a start module is requested: with no data or
        /// ModuleType.None, the caller fields are skipped too. The module is activated first, then
        /// each non-empty caller value is stored under its setting key.
        /// </summary>
        private void HandleAdditionalDossierData(AdditionalDossierData additionalDossierData)
        {
            if (additionalDossierData == null || additionalDossierData.ModuleToLoadOnStart == ModuleType.None)
            {
                return;
            }

            this.ActivateModule(additionalDossierData.ModuleToLoadOnStart);

            if (!string.IsNullOrEmpty(additionalDossierData.CallerId))
            {
                AdditionalDossierDataHandler.Instance.AddAdditionalDataEntry(SETTING_KEY_CALLER_ID,
                    additionalDossierData.CallerId);
            }

            if (!string.IsNullOrEmpty(additionalDossierData.CallerProductVersion))
            {
                AdditionalDossierDataHandler.Instance.AddAdditionalDataEntry(SETTING_KEY_CALLER_PRODUCT_VERSION,
                    additionalDossierData.CallerProductVersion);
            }

            if (!string.IsNullOrEmpty(additionalDossierData.CustomerId))
            {
                AdditionalDossierDataHandler.Instance.AddAdditionalDataEntry(SETTING_KEY_CUSTOMER_ID,
                    additionalDossierData.CustomerId);
            }
        }

        /// <summary>
        /// Translates the model enum into a registered module and activates it. An unknown value
        /// logs a warning and leaves moduleGuid unchanged. Activation happens only when the manager
        /// returns a module for the GUID.
        /// </summary>
        private void ActivateModule(ModuleType moduleToLoadOnStart)
        {
            var moduleGuid = Guid.Empty;

            switch (moduleToLoadOnStart)
            {
                case ModuleType.IncomeAssetModule:
                    moduleGuid = this.INCOME_ASSET_MODULE_GUID;
                    break;
                case ModuleType.ProvisionAnalysisModule:
                    moduleGuid = this.PROVISION_ANALYSIS_MODULE_GUID;
                    break;
                default:
                    Logger.WarnFormat("Data Import - Unable to define start module because 'ModuleToLoadOnStart' has an unkown value '{0}'", moduleToLoadOnStart);
                    break;
            }

            var module = TaxModuleManager.Instance.GetRegisteredModule(moduleGuid);
            if (module != null)
            {
                TaxModuleManager.Instance.ActivateModule(module, false);
            }
        }

        /// <summary>
        /// Exports only the first income variant. The same mapper singletons as on import are used
        /// in the opposite direction, through overloads that take the business object first.
        /// </summary>
        private void ExportIncomeVariant(BusinessObjects.Dossier dossier, Dossier exportDossier)
        {
            var incomeVariant = dossier.IncomeVariants.FirstOrDefault();
            if (incomeVariant != null)
            {
                var importVariant = new IncomeVariant();
                IncomeVariantMapper.Instance.Map(incomeVariant, importVariant);
                exportDossier.IncomeVariant = importVariant;

                var family = incomeVariant.Family;
                if (family != null)
                {
                    var importFamily = this.ExportFamily(family);
                    importVariant.Family = importFamily;
                }

                // Taxpayers are exported even when the variant has no family.
                this.ExportIncomeTaxPayer(incomeVariant, importVariant);
            }
        }

        /// <summary>
        /// Exports only the provision variant's own fields and its family. On import, the
        /// provisions and their settings are created fresh rather than read from the file.
        /// </summary>
        private void ExportProvisionVariant(BusinessObjects.Dossier dossier, Dossier exportDossier)
        {
            var provisionVariant = dossier.ProvisionVariants.FirstOrDefault();
            if (provisionVariant != null)
            {
                var importVariant = new ProvisionVariant();
                ProvisionVariantMapper.Instance.Map(provisionVariant, importVariant);
                exportDossier.ProvisionVariant = importVariant;

                var family = provisionVariant.Family;
                if (family != null)
                {
                    var importFamily = this.ExportFamily(family);
                    importVariant.Family = importFamily;
                }
            }
        }

        /// <summary>
        /// Builds a model family that mirrors ImportFamily: each non-null person and every child of
        /// a non-null child list is mapped into a new model object.
        /// </summary>
        private Family ExportFamily(BusinessObjects.Family family)
        {
            var importFamily = new Family();
            FamilyMapper.Instance.Map(family, importFamily);

            if (family.PersonLeading != null)
            {
                var importPerson = new Person();
                PersonMapper.Instance.Map(family.PersonLeading, importPerson);
                importFamily.PersonLeading = importPerson;
            }

            if (family.PersonSecond != null)
            {
                var importPerson = new Person();
                PersonMapper.Instance.Map(family.PersonSecond, importPerson);
                importFamily.PersonSecond = importPerson;
            }

            if (family.Children != null)
            {
                foreach (var child in family.Children)
                {
                    var importChild = new Child();
                    ChildMapper.Instance.Map(child, importChild);
                    importFamily.Children.Add(importChild);
                }
            }

            return importFamily;
        }

        /// <summary>
        /// The second taxpayer is exported only when a leading taxpayer exists; each taxpayer's
        /// domiciles are exported after its own mapping.
        /// </summary>
        private void ExportIncomeTaxPayer(BusinessObjects.IncomeVariant variant, IncomeVariant exportVariant)
        {
            if (variant.TaxPayerLeading != null)
            {
                var importTaxPayer = new IncomeTaxPayer();
                IncomeTaxPayerMapper.Instance.Map(variant.TaxPayerLeading, importTaxPayer);
                exportVariant.TaxPayerLeading = importTaxPayer;
                this.ExportIncomeDomiciles(variant.TaxPayerLeading, importTaxPayer);

                if (variant.TaxPayerSecond != null)
                {
                    var importTaxPayerSecond = new IncomeTaxPayer();
                    IncomeTaxPayerMapper.Instance.Map(variant.TaxPayerSecond, importTaxPayerSecond);
                    exportVariant.TaxPayerSecond = importTaxPayerSecond;
                    this.ExportIncomeDomiciles(variant.TaxPayerSecond, importTaxPayerSecond);
                }
            }
        }

        /// <summary>
        /// Every domicile is exported in list order. Its domicile data is always mapped, while
        /// income details are added only when present.
        /// </summary>
        private void ExportIncomeDomiciles(BusinessObjects.IncomeTaxPayer taxPayer, IncomeTaxPayer exportTaxPayer)
        {
            foreach (var incomeDomicile in taxPayer.Domiciles)
            {
                var importDomicile = new IncomeDomicile();
                IncomeDomicileMapper.Instance.Map(incomeDomicile, importDomicile);
                exportTaxPayer.Domiciles.Add(importDomicile);

                var domicileData = new DomicileData();
                IncomeDomicileDataMapper.Instance.Map(incomeDomicile.DomicileData, domicileData);
                importDomicile.DomicileData = domicileData;

                if (incomeDomicile.IncomeDetails != null)
                {
                    var details = new IncomeDetail();
                    IncomeDetailMapper.Instance.Map(incomeDomicile.IncomeDetails, details);
                    importDomicile.IncomeDetails = details;
                    this.ExportIncomeDomicileDetails(incomeDomicile.IncomeDetails, details);
                }
            }
        }

        /// <summary>
        /// Purchase, pensions and various sections are always created on export. Various is mapped
        /// last, so it receives both the source purchase and the already filled export purchase.
        /// Each list entry is copied into a new model object in the same order.
        /// </summary>
        private void ExportIncomeDomicileDetails(BusinessObjects.IncomeDetail incomeDetail, IncomeDetail exportIncomeDetail)
        {
            var purchase = new IncomeDetailPurchase();
            IncomeDetailPurchaseMapper.Instance.Map(incomeDetail.Purchase, purchase);
            exportIncomeDetail.Purchase = purchase;

            var pensions = new IncomeDetailPension();
            IncomeDetailPensionMapper.Instance.Map(incomeDetail.Pensions, pensions);
            exportIncomeDetail.Pensions = pensions;

            var various = new IncomeDetailVarious();
            IncomeDetailVariousMapper.Instance.Map(incomeDetail.Various,
                incomeDetail.Purchase, various, purchase);
            exportIncomeDetail.Various = various;

            foreach (var incomeAsset in incomeDetail.Assets)
            {
                var asset = new IncomeDetailAsset();
                IncomeDetailAssetMapper.Instance.Map(incomeAsset, asset);
                exportIncomeDetail.Assets.Add(asset);
            }

            foreach (var incomeBusiness in incomeDetail.Business)
            {
                var business = new IncomeDetailBusiness();
                IncomeDetailBusinessMapper.Instance.Map(incomeBusiness, business);
                exportIncomeDetail.Business.Add(business);
            }

            foreach (var incomeDebt in incomeDetail.Debts)
            {
                var debt = new IncomeDetailDebt();
                IncomeDetailDebtMapper.Instance.Map(incomeDebt, debt);
                exportIncomeDetail.Debts.Add(debt);
            }

            foreach (var incomeRealEstate in incomeDetail.RealEstates)
            {
                var realEstate = new IncomeDetailRealEstate();
                IncomeDetailRealEstateMapper.Instance.Map(incomeRealEstate, realEstate);
                exportIncomeDetail.RealEstates.Add(realEstate);
            }

            foreach (var incomeCorrection in incomeDetail.Corrections)
            {
                var correction = new IncomeDetailCorrection();
                IncomeDetailCorrectionMapper.Instance.Map(incomeCorrection, correction);
                exportIncomeDetail.Corrections.Add(correction);
            }
        }
    }
}
