/*
 * Manages the provision variants stored in the Dossier's ProvisionVariants list and builds the
 * objects that make them up. It adds, removes and lists variants, and it has one factory method
 * per business object. Each factory draws a fresh Id from IdGenerator.Instance, and only a few set
 * anything more. CreateProvisionVariant combines several factories to build a variant with
 * domicile data and a leading provision. CloneProvisionVariant copies a variant with Clone and
 * then walks the copy through a chain of private Reset helpers, one per area (accident insurance,
 * earned income, first pillar, LOB, third pillar, assets, settings). Each helper gives new Ids to
 * the node it receives and to that node's child collections.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using FirstPillarProvisionOasiCalculationMethodType=LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar.ProvisionOasiCalculationMethodType;


namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// Repository for access to <see cref="ProvisionVariant"/>
    /// </summary>
    public class ProvisionVariantRepository : RepositoryBase<ProvisionVariant>
    {
        /// <summary>
        /// Needed only for DI with Test data
        /// </summary>
        internal ProvisionVariantRepository()
        {
            
        }

        /// <summary>
        /// Add new provision variant
        /// </summary>
        /// <param name="variant"></param>
        public void AddProvisionVaraiant(ProvisionVariant variant)
        {
            // A null variant is refused with an ArgumentException whose message is the text
            // "variant". Nothing reaches the Dossier list in that case.
            if (variant == null)
            {
                throw new ArgumentException(@"variant");
            }

            // The variant goes straight into the shared Dossier list. No Id or duplicate check is
            // made first, so the caller decides whether the instance is already present.
            Dossier.ProvisionVariants.Add(variant);
        }

        /// <summary>
        /// Remove a provision variant
        /// </summary>
        /// <param name="variant"></param>
        public void RemoveProvisionVariant(ProvisionVariant variant)
        {
            // Null is refused with ArgumentNullException before the Dossier list is touched.
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            // The bool that IList.Remove returns is discarded, so the caller is not told whether
            // the variant was in the list.
            Dossier.ProvisionVariants.Remove(variant);
        }

        /// <summary>
        /// Return all provision variants
        /// </summary>
        /// <returns></returns>
        public IList<ProvisionVariant> GetProvisionVariants()
        {
            // Hands back whatever list Dossier.ProvisionVariants exposes, with no copy made here.
            // Edits through the returned list act on that same list.
            return Dossier.ProvisionVariants;
        }

        /// <summary>
        /// Create a new instance of <see cref="ProvisionVariant"/>
        /// </summary>
        /// <returns></returns>
        public ProvisionVariant CreateProvisionVariant()
        {
            // A new variant gets its own Id and a fresh DomicileData that has a separate Id.
            // DateOfAnalysis is the current local time from DateTime.Now, not UTC.
            var variant = new ProvisionVariant
            {
                Id = IdGenerator.Instance.GetNewId(),
                DateOfAnalysis = DateTime.Now,
                DomicileData = CreateDomicileData()
            };
            
            // The leading provision comes from CreateProvision, so it starts with the
            // AverageIncome OASI method. This method sets no second provision, general settings or
            // family.
            var provision = CreateProvision();
            variant.ProvisionLeading = provision;

            // The variant is returned without being stored. Callers pass it to
            // AddProvisionVaraiant to put it into the Dossier list.
            return variant;
        }

        /// <summary>
        /// create new general settings for a  variant
        /// </summary>
        /// <returns></returns>
        public ProvisionGeneralSettings CreateProvisionGeneralSettings()
        {
            // Only the Id is set. Every other setting keeps the default that
            // ProvisionGeneralSettings gives it.
            return new ProvisionGeneralSettings
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
        }

        /// <summary>
        /// create new instance of <see cref="DomicileData"/>
        /// </summary>
        /// <returns></returns>
        public DomicileData CreateDomicileData()
        {
            // CreateProvisionVariant calls this, and so can callers directly. Each call draws its
            // own Id from IdGenerator.
            var result = new DomicileData
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            return result;
        }

        /// <summary>
        /// Create new instance of <see cref="Provision"/>
        /// </summary>
        /// <returns></returns>
        public Provision CreateProvision()
        {
            // Besides a new Id, OasiCalculationMethodType starts as AverageIncome. The using alias
            // at the top ties that name to the enum in the FirstPillar namespace.
            var result = new Provision
            {
                Id = IdGenerator.Instance.GetNewId(),            
                OasiCalculationMethodType=FirstPillarProvisionOasiCalculationMethodType.AverageIncome
            };            
            return result;
        }

        /// <summary>
        /// New retirement benefits
        /// </summary>
        /// <returns></returns>
        public LobPlanRetirementBenefits CreateRetirementBenefits()
        {            
            // Like the other factories, this returns a detached object with only a fresh Id.
            // Attaching it to a LOB plan is up to the caller.
            var result = new LobPlanRetirementBenefits
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="EarnedIncomeDetails"/>
        /// </summary>
        /// <returns></returns>
        public EarnedIncomeDetails CreateEarnedIncomeDetails()
        {            
            // The Employments list is not filled here. Its initial value is whatever
            // EarnedIncomeDetails gives it.
            var result = new EarnedIncomeDetails
            {
                Id = IdGenerator.Instance.GetNewId()
                
            };          
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="Employment"/>
        /// </summary>
        /// <returns></returns>
        public Employment CreateEmployment()
        {
            // Only the Id is set. PartialRetirements and DailyAllowanceInsurances keep whatever
            // EarnedIncome's Employment type gives them.
            var result = new Employment
            {
                Id = IdGenerator.Instance.GetNewId()
            };           
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="PartialRetirement"/>
        /// </summary>
        /// <returns></returns>
        public PartialRetirement CreatePartialRetirement()
        {
            var result = new PartialRetirement
            {
                Id = IdGenerator.Instance.GetNewId()
            };          
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="DailyAllowanceInsurance"/>
        /// </summary>
        /// <returns></returns>
        public DailyAllowanceInsurance CreateDailyAllowanceInsurance()
        {
            var result = new DailyAllowanceInsurance
            {
                Id = IdGenerator.Instance.GetNewId()                
            };            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="FirstPillarDetails"/>
        /// </summary>
        /// <returns></returns>
        public FirstPillarDetails CreateFirstPillarDetails()
        {
            // SimplifiedData and IndividualAccountData are not created here. CreateOasiSimplified
            // and CreateOasiIndividualAccount build them separately.
            var result = new FirstPillarDetails
            {
                Id = IdGenerator.Instance.GetNewId()            
            };
         
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="OasiSimplified"/>
        /// </summary>
        /// <returns></returns>
        public OasiSimplified CreateOasiSimplified()
        {
            var result = new OasiSimplified
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="OasiIndividualAccount"/>
        /// </summary>
        /// <returns></returns>
        public OasiIndividualAccount CreateOasiIndividualAccount()
        {
            // The IndividualAccountEntries collection is not filled here. Callers add entries from
            // CreateOasiIndividualAccountEntry.
            var result = new OasiIndividualAccount
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="OasiIndividualAccountEntry"/>
        /// </summary>
        /// <returns></returns>
        public OasiIndividualAccountEntry CreateOasiIndividualAccountEntry()
        {
            var result = new OasiIndividualAccountEntry
            {
                Id = IdGenerator.Instance.GetNewId()
                
            };
           
            return result;
        }

        
        /// <summary>
        /// create new instance of <see cref="AccidentInsuranceDetails"/>
        /// </summary>
        /// <returns></returns>
        public AccidentInsuranceDetails CreateAccidentInsuranceDetails()
        {
            // Only the details object is created. Its AccidentInsurances come from
            // CreateAccidentInsurance calls made by the caller.
            var result = new AccidentInsuranceDetails
            {
                Id = IdGenerator.Instance.GetNewId()            
            };
       
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="AccidentInsurance"/>
        /// </summary>
        /// <returns></returns>
        public AccidentInsurance CreateAccidentInsurance()
        {
            var result = new AccidentInsurance
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
            return result;
        }
     
        /// <summary>
        /// Create new instance of <see cref="LobDetails"/>
        /// </summary>
        /// <returns></returns>
        public LobDetails CreateLobDetails()
        {
            var result = new LobDetails
            {
                Id = IdGenerator.Instance.GetNewId()
            };
        
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="LobPlan"/>
        /// </summary>
        /// <returns></returns>
        public LobPlan CreateLobPlan()
        {
            
            // The new plan has no PlanDefinition set here. ResetProvisionLobDetailsLobPlan
            // dereferences PlanDefinition during cloning, so a plan should get one from
            // CreateLobPlanDefinition before it is cloned.
            var result = new LobPlan
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="LobPlanDefinition"/>
        /// </summary>
        /// <returns></returns>
        public LobPlanDefinition CreateLobPlanDefinition()
        {            
            var result = new LobPlanDefinition
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="LobWithdrawalEntry"/>
        /// </summary>
        /// <returns></returns>
        public LobWithdrawalEntry CreateLobWithdrawalEntry()
        {
            var result = new LobWithdrawalEntry
            {
                Id = IdGenerator.Instance.GetNewId()
                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="LobPurchaseEntry"/>
        /// </summary>
        /// <returns></returns>
        public LobPurchaseEntry CreateLobPurchaseEntry()
        {
            var result = new LobPurchaseEntry
            {
                Id = IdGenerator.Instance.GetNewId()
                
            };
            
            return result;
        }


        /// <summary>
        /// create new instance of <see cref="VestedBenefitsAccount"/>
        /// </summary>
        /// <returns></returns>
        public VestedBenefitsAccount CreateVestedBenefitsAccounty()
        {
            // Like the other factories, only the Id is set. The caller places the account in a
            // LobDetails.VestedBenefitsAccounts collection.
            var result = new VestedBenefitsAccount
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="VestedBenefitsPolicy"/>
        /// </summary>
        /// <returns></returns>
        public VestedBenefitsPolicy CreateVestedBenefitsPolicy()
        {
            var result = new VestedBenefitsPolicy
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="BridgingPension"/>
        /// </summary>
        /// <returns></returns>
        public BridgingPension CreateBridgingPension()
        {
            var result = new BridgingPension
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="SavingContribution"/>
        /// </summary>
        /// <returns></returns>
        public SavingContribution CreateSavingContribution()
        {
            var result = new SavingContribution
            {
                Id = IdGenerator.Instance.GetNewId()                
            };
            
            return result;
        }

        /// <summary>
        /// create instance of <see cref="ThirdPillarDetails"/>
        /// </summary>
        /// <returns></returns>
        public ThirdPillarDetails CreateThirdPillarDetails()
        {
            var result = new ThirdPillarDetails
            {
                Id = IdGenerator.Instance.GetNewId()
            };
           
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="ThirdPillarPolicy"/>
        /// </summary>
        /// <returns></returns>
        public ThirdPillarPolicy CreateThirdPillarPolicy()
        {
            // New third-pillar policies start with PremiumWaiver set to true. Apart from
            // CreateProvision and CreateProvisionVariant, this is the only factory that sets more
            // than the Id.
            var result = new ThirdPillarPolicy
            {
                Id = IdGenerator.Instance.GetNewId(),
                PremiumWaiver = true                
            };
           
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="ThirdPillarAccount"/>
        /// </summary>
        /// <returns></returns>
        public ThirdPillarAccount CreateThirdPillarAccount()
        {
            var result = new ThirdPillarAccount
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
            return result;
        }

        /// <summary>
        /// create new isntance of <see cref="AssetsDetail"/>
        /// </summary>
        /// <returns></returns>
        public AssetsDetail CreateAssetsDetail()
        {
            // RealEstates, Securities and AssetsMiscellaneous are not filled here. The caller adds
            // entries built by the three asset factories below.
            var result = new AssetsDetail
            {
                Id = IdGenerator.Instance.GetNewId()
            };         
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="AssetRealEstate"/>
        /// </summary>
        /// <returns></returns>
        public AssetRealEstate CreateAssetRealEstate()
        {
            var result = new AssetRealEstate
            {
                Id = IdGenerator.Instance.GetNewId()
            };            
            
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="AssetSecurity"/>
        /// </summary>
        /// <returns></returns>
        public AssetSecurity CreateAssetSecurity()
        {
            var result = new AssetSecurity
            {
                Id = IdGenerator.Instance.GetNewId()
            };            
           
            return result;
        }

        /// <summary>
        /// create new instance of <see cref="AssetMiscellaneous"/>
        /// </summary>
        /// <returns></returns>
        public AssetMiscellaneous CreateAssetMiscellaneous()
        {
            var result = new AssetMiscellaneous
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
           return result;
        }

        /// <summary>
        /// create a new instance of <see cref="ProvisionPersonalSettings"/>
        /// </summary>
        /// <returns></returns>
        public ProvisionPersonalSettings CreateAProvisionPersonalSettings()
        {
            // Only the Id is set. The resulting object is what ResetProvisionPersonIds and
            // ResetPersonalSettings give new Ids to during a clone.
            var result=new ProvisionPersonalSettings
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            return result;
        }
    

        /// <summary>
        /// Clone a provision variant
        /// </summary>
        /// <param name="variant"></param>
        /// <returns></returns>
        public ProvisionVariant CloneProvisionVariant(ProvisionVariant variant)
        {
            // A null source is refused with an ArgumentException before any cloning starts.
            if (variant == null)
            {
                throw new ArgumentException("provision variant");
            }

            // Clone is taken from the utilities extensions imported at the top. All later steps
            // change result and the objects reached through it.
            var result = variant.Clone<ProvisionVariant>();
            // The clone gets its new Id first because the second provision and the general
            // settings copy this Id below.
            result.Id = IdGenerator.Instance.GetNewId();
            
            //reset ProvisionPerson ids
            ResetProvisionPersonIds(result.ProvisionLeading);
            
            // ProvisionLeading is reset without a null check, and ResetProvisionPersonIds throws
            // on null, so a variant without a leading provision cannot be cloned. The second
            // provision is optional and is reset only when it is present.
            if (result.ProvisionSecond != null)
            {
                ResetProvisionPersonIds(result.ProvisionSecond);
                // After its reset, ProvisionSecond.Id is overwritten with the variant's Id, while
                // its nested objects keep their fresh Ids. For example, if the variant drew 500
                // and the reset gave the second provision 510, it ends as 500.
                result.ProvisionSecond.Id = result.Id;
            }

            if (result.GeneralSettings != null)
            {
                // The general settings follow the same pattern: ResetProvisionGeneralIds draws a
                // new Id, which is then replaced by the variant's Id, so settings and variant end
                // up sharing one Id.
                ResetProvisionGeneralIds(result.GeneralSettings);
                result.GeneralSettings.Id = result.Id;
            }

            if (result.DomicileData != null)
            {
                // Domicile data gets a fresh Id, and its DomicileId is set to 0 rather than kept
                // from the source.
                result.DomicileData.Id = IdGenerator.Instance.GetNewId();
                result.DomicileData.DomicileId = 0;
            }

            if (result.Family!=null)
            {
                // Family Ids are reset by the FamilyHelper reached through Repository.Instance,
                // outside this class. This happens only when a family is present.
                Repository.Instance.FamilyHelper.ResetFamilyIds(result.Family);
            }
            
            // The clone is returned but not stored. A caller that wants it kept must pass it to
            // AddProvisionVaraiant.
            return result;
        }

        /// <summary>
        /// reset all ids of all objects contained in the provision person 
        /// </summary>
        /// <param name="provisionPerson"></param>
        private void ResetProvisionPersonIds(Provision provisionPerson)
        {
            if (provisionPerson == null)
            {
                // Unlike the other Reset helpers, which return quietly on null, this one throws,
                // so a null provision aborts the whole clone.
                throw new ArgumentNullException("provisionPerson");
            }

            // The provision's own Id is replaced first. The sub-area resets below then each handle
            // a null input by returning.
            provisionPerson.Id = IdGenerator.Instance.GetNewId();

            var personalSettings = provisionPerson.PersonalSettings;
            if (personalSettings != null)
            {
                // PersonalSettings gets an Id here and then another one from ResetPersonalSettings
                // at the end of this method, so it keeps the second Id drawn.
                personalSettings.Id = IdGenerator.Instance.GetNewId();
            }
                      
            //AccidentInsurance
            ResetAccidentInsuranceDetails(provisionPerson.AccidentInsuranceDetails);
            
            //Provision Earned Income Details
            ResetProvisionEarnedIncomeDetails(provisionPerson.EarnedIncomeDetails);
            
            //FirstPillar
            ResetProvisionFirstPillarDetails(provisionPerson.FirstPillarDetails);

            //LOB
            ResetProvisionLobDetails(provisionPerson.LobDetails);
            
              //third pillar
            ResetProvisionThirdPillarDetails(provisionPerson.ThirdPillarDetails);

            //asset details
            ResetProvisionAssetDetails(provisionPerson.AssetsDetail);

            //person settings
            ResetPersonalSettings(provisionPerson.PersonalSettings);
        }

        /// <summary>
        /// reset additional settings
        /// </summary>
        /// <param name="personalSettings"></param>
        private void ResetPersonalSettings(ProvisionPersonalSettings personalSettings)
        {
            if (personalSettings==null)
            {
                // Null settings are skipped. Otherwise the Id is replaced, even if one was
                // assigned moments earlier.
                return;
            }

            personalSettings.Id = IdGenerator.Instance.GetNewId();
        }

        /// <summary>
        /// reset accident insurance details
        /// </summary>
        /// <param name="accidentInsuranceDetails"></param>
        private void ResetAccidentInsuranceDetails(AccidentInsuranceDetails accidentInsuranceDetails)
        {
            if (accidentInsuranceDetails == null)
            {
                // No accident insurance data means there is nothing to reset.
                return;
            }
            
            // The details get a new Id before their list is checked, so details with a null
            // AccidentInsurances list still get a fresh Id.
            accidentInsuranceDetails.Id = IdGenerator.Instance.GetNewId();

            var accidentInsurances = accidentInsuranceDetails.AccidentInsurances;
            if (accidentInsurances == null)
            {
                return;
            }

            // ForEach hands each entry to ResetAccidentInsurance, which skips null entries instead
            // of throwing.
            accidentInsurances.ForEach(ResetAccidentInsurance);
            
        }

        /// <summary>
        /// reset accident insurance
        /// </summary>
        /// <param name="accidentInsurance"></param>
        private void ResetAccidentInsurance(AccidentInsurance accidentInsurance)
        {
            if (accidentInsurance==null)
            {
                // Null entries in the accident insurance list are skipped, not treated as errors.
                return;
            }

            accidentInsurance.Id = IdGenerator.Instance.GetNewId();
        }

        /// <summary>
        /// reset earned income details
        /// </summary>
        /// <param name="provisionPersonEarnedIncomeDetails"></param>
        private void ResetProvisionEarnedIncomeDetails(EarnedIncomeDetails provisionPersonEarnedIncomeDetails)
        {

            if (provisionPersonEarnedIncomeDetails == null)
            {
                // Details that are null are left alone. When details exist, their Id is set before
                // the employments are visited.
                return;
            }

            //details
            provisionPersonEarnedIncomeDetails.Id = IdGenerator.Instance.GetNewId();
                        
            //Employments
            ResetProvisionEarnedIncomeDetailsEmployments(provisionPersonEarnedIncomeDetails.Employments);

        }

        /// <summary>
        /// reset employments
        /// </summary>
        /// <param name="employments"></param>
        private void ResetProvisionEarnedIncomeDetailsEmployments(IEnumerable<Employment> employments)
        {
            if (employments == null)
            {
                // A null Employments collection is skipped. An empty one makes the loop do
                // nothing.
                return;
            }

            foreach (var provisionEmployment in employments)
            {                
                // Each employment and the partial retirements and daily allowance insurances under
                // it get new Ids. Every employment in the list must be non-null, because it is
                // dereferenced without a check.
                provisionEmployment.Id = IdGenerator.Instance.GetNewId();
                // The null-conditional skips a missing PartialRetirements list, but each partial
                // retirement inside it is dereferenced directly and must be non-null.
                provisionEmployment.PartialRetirements?.ForEach(partialRetirement => partialRetirement.Id = IdGenerator.Instance.GetNewId());
                // The daily allowance insurances are handled by a separate helper, which returns
                // on a null list.
                ResetProvisionEmploymentsDailyAllowanceInsurance(provisionEmployment.DailyAllowanceInsurances);
            }
        }

        /// <summary>
        /// reset daily allowance insurance
        /// </summary>
        /// <param name="employmentDailyAllowanceInsurances"></param>
        private void ResetProvisionEmploymentsDailyAllowanceInsurance(IEnumerable<DailyAllowanceInsurance> employmentDailyAllowanceInsurances)
        {
            if (employmentDailyAllowanceInsurances == null)
            {
                // A null list of daily allowance insurances means the employment has none, so
                // there is nothing to reset.
                return;
            }

            foreach (var provisionEmploymentAllowance in employmentDailyAllowanceInsurances)
            {
                // Entries are dereferenced without a check, so the list must not contain null
                // entries.
                provisionEmploymentAllowance.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// reset first pillar details
        /// </summary>
        /// <param name="provisionPersonFirstPillarDetails"></param>
        private void ResetProvisionFirstPillarDetails(FirstPillarDetails provisionPersonFirstPillarDetails)
        {

            if (provisionPersonFirstPillarDetails == null)
            {
                // Null first-pillar details are skipped. Otherwise the details, the simplified
                // data and the individual account are reset in that order.
                return;
            }

            //firstpillar details
            provisionPersonFirstPillarDetails.Id = IdGenerator.Instance.GetNewId();

            //simplified data
            var simplifiedData = provisionPersonFirstPillarDetails.SimplifiedData;
            if (simplifiedData != null)
            {
                // Simplified data is optional and gets a new Id only when it is present.
                simplifiedData.Id = IdGenerator.Instance.GetNewId();
            }

            //individual accoutn
            ResetProvisionFirstPillarDetailsOasiIndividualAccount(provisionPersonFirstPillarDetails.IndividualAccountData);

        }

        /// <summary>
        /// Resets the individual account's Id and then its entries. A null account means there is
        /// nothing to reset.
        /// </summary>
        private void ResetProvisionFirstPillarDetailsOasiIndividualAccount(OasiIndividualAccount individualAccountData)
        {
            if (individualAccountData==null)
            {
                return;
            }
            individualAccountData.Id = IdGenerator.Instance.GetNewId();
            // The entries are passed on as a collection, and the helper returns if that collection
            // is null.
            ResetProvisionOasiIndividualAccountOasiEntry(individualAccountData.IndividualAccountEntries);

        }

        /// <summary>
        /// Gives each individual account entry a new Id. Entries must be non-null because they are
        /// dereferenced without a check.
        /// </summary>
        private void ResetProvisionOasiIndividualAccountOasiEntry(IEnumerable<OasiIndividualAccountEntry> individualAccountEntries)
        {
            if (individualAccountEntries==null)
            {
                return;
            }

            foreach (var entry in individualAccountEntries)
            {
                entry.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Resets the third-pillar details and then their policies and accounts. Null details are
        /// skipped.
        /// </summary>
        private void ResetProvisionThirdPillarDetails(ThirdPillarDetails provisionPersonThirdPillarDetails)
        {
            if (provisionPersonThirdPillarDetails==null)
            {
                return;
            }

            provisionPersonThirdPillarDetails.Id = IdGenerator.Instance.GetNewId();
            
            ResetProvisionThirdPillarPolicies(provisionPersonThirdPillarDetails.ThirdPillarPolicies);
            // Policies draw their Ids before accounts. The order only decides which Ids each
            // object receives.
            ResetProvisionThirdPillarAccounts(provisionPersonThirdPillarDetails.ThirdPillarAccounts);
            
        }

        /// <summary>
        /// Gives every third-pillar account a new Id. A null list is skipped, and the entries in it
        /// must be non-null.
        /// </summary>
        private void ResetProvisionThirdPillarAccounts(IEnumerable<ThirdPillarAccount> thirdPillarAccounts)
        {
            if (thirdPillarAccounts == null)
            {
                return;
            }

            foreach (var thirdPillarAccount in thirdPillarAccounts)
            {
                thirdPillarAccount.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Gives every third-pillar policy a new Id. Other fields, such as PremiumWaiver, keep
        /// their cloned values.
        /// </summary>
        private void ResetProvisionThirdPillarPolicies(IEnumerable<ThirdPillarPolicy> thirdPillarPolicies)
        {
            if (thirdPillarPolicies == null)
            {
                return;
            }

            foreach(var thirdPillarPolicy in thirdPillarPolicies)
            {
                thirdPillarPolicy.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Resets the LOB details and four child collections: plans, vested benefits accounts,
        /// vested benefits policies and bridging pensions.
        /// </summary>
        private void ResetProvisionLobDetails(LobDetails provisionPersonLobDetails)
        {
            if (provisionPersonLobDetails==null)
            {
                return;
            }

            provisionPersonLobDetails.Id = IdGenerator.Instance.GetNewId();
            // Plans are reset through a per-plan helper because each plan has its own nested
            // definition, purchases and withdrawals.
            ResetProvisionLobDetailsLobPlans(provisionPersonLobDetails.LobPlans);
            ResetProvisionLobVestedBenefitsAccount(provisionPersonLobDetails.VestedBenefitsAccounts);
            ResetProvisionVestedBenefitsPolicy(provisionPersonLobDetails.VestedBenefitsPolicies);
            ResetProvisionBridgingPensions(provisionPersonLobDetails.BridgingPensions);

        }

        /// <summary>
        /// Gives each vested benefits policy a new Id. A null collection is skipped, and the
        /// entries in it must be non-null.
        /// </summary>
        private void ResetProvisionVestedBenefitsPolicy(IEnumerable<VestedBenefitsPolicy> vestedBenefitsPolicies)
        {
            if (vestedBenefitsPolicies==null)
            {
                return;
            }

            foreach (var vestedBenefitsPolicy in vestedBenefitsPolicies)
            {
                vestedBenefitsPolicy.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Gives each bridging pension a new Id. A null collection is skipped, and the entries in
        /// it must be non-null.
        /// </summary>
        private void ResetProvisionBridgingPensions(IEnumerable<BridgingPension> bridgingPensions)
        {
            if (bridgingPensions == null)
            {
                return;
            }

            foreach (var bridgingPension in bridgingPensions)
            {
                bridgingPension.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Gives each vested benefits account a new Id. A null collection is skipped, and the
        /// entries in it must be non-null.
        /// </summary>
        private void ResetProvisionLobVestedBenefitsAccount(IEnumerable<VestedBenefitsAccount> vestedBenefitsAccounts)
        {
            if (vestedBenefitsAccounts==null)
            {
                return;
            }

            foreach (var vestedBenefits in vestedBenefitsAccounts)
            {
                vestedBenefits.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Walks the plan list, passing each plan to ResetProvisionLobDetailsLobPlan. Unlike the
        /// plain loops elsewhere, null plans are tolerated here.
        /// </summary>
        private void ResetProvisionLobDetailsLobPlans(IEnumerable<LobPlan> lobPlans)
        {
            if (lobPlans==null)
            {
                return;
            }

            foreach (var lobPlan in lobPlans)
            {
                ResetProvisionLobDetailsLobPlan(lobPlan);
            }
        }

        private void ResetProvisionLobDetailsLobPlan(LobPlan lobPlan)
        {
            if (lobPlan==null)
            {
                // A null plan is skipped, so null entries in LobPlans are allowed.
                return;
            }

            lobPlan.Id = IdGenerator.Instance.GetNewId();
            // PlanDefinition is dereferenced without a check, so every non-null plan must have a
            // definition by the time it is cloned.
            lobPlan.PlanDefinition.Id = IdGenerator.Instance.GetNewId();
            
            // Purchases and Withdrawals are each optional. Only the lists that are present have
            // their entries renumbered.
            if (lobPlan.Purchases!=null)
            {
                foreach (var purchase in lobPlan.Purchases)
                {
                    purchase.Id = IdGenerator.Instance.GetNewId();
                }
            }

            if (lobPlan.Withdrawals != null)
            {
                // The loop variable is named purchase, but it walks the Withdrawals list, giving
                // each withdrawal entry a new Id.
                foreach (var purchase in lobPlan.Withdrawals)
                {
                    purchase.Id = IdGenerator.Instance.GetNewId();
                }
            }

        }

        /// <summary>
        /// Resets the assets detail and then its real estate, securities and miscellaneous lists.
        /// Null details are skipped.
        /// </summary>
        private void ResetProvisionAssetDetails(AssetsDetail provisionPersonAssetsDetail)
        {
            if (provisionPersonAssetsDetail == null)
            {
                return;
            }
            
            // The detail's Id is set before its lists are visited, and each list helper returns
            // quietly on a null list.
            provisionPersonAssetsDetail.Id = IdGenerator.Instance.GetNewId();
            ResetProvisionRealEstates(provisionPersonAssetsDetail.RealEstates);
            ResetProvisionSecurities(provisionPersonAssetsDetail.Securities);
            ResetProvisionAssetMiscellanous(provisionPersonAssetsDetail.AssetsMiscellaneous);
        }

        /// <summary>
        /// Gives each real-estate asset a new Id. A null list is skipped, and the entries in it
        /// must be non-null.
        /// </summary>
        private void ResetProvisionRealEstates(IEnumerable<AssetRealEstate> realEstates)
        {
            if (realEstates == null)
            {
                return;
            }

            foreach (var realEstate in realEstates)
            {
                realEstate.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Gives each security a new Id. A null list is skipped, and the entries in it must be
        /// non-null.
        /// </summary>
        private void ResetProvisionSecurities(IEnumerable<AssetSecurity> securities)
        {
            if (securities == null)
            {
                return;
            }

            foreach (var security in securities)
            {
                security.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Gives each miscellaneous asset a new Id. A null list is skipped, and the entries in it
        /// must be non-null.
        /// </summary>
        private void ResetProvisionAssetMiscellanous(IEnumerable<AssetMiscellaneous> assetsMiscellaneous)
        {
            if (assetsMiscellaneous==null)
            {
                return;
            }

            foreach (var assetsMisc in assetsMiscellaneous)
            {
                assetsMisc.Id = IdGenerator.Instance.GetNewId();
            }
        }

        /// <summary>
        /// Resetting the general Ids
        /// </summary>
        /// <param name="cloneGeneralSettings"></param>
        private void ResetProvisionGeneralIds(ProvisionGeneralSettings cloneGeneralSettings)
        {
            if (cloneGeneralSettings == null)
            {
                // CloneProvisionVariant checks for null before calling this, so on that path the
                // throw does not occur.
                throw new ArgumentNullException("cloneGeneralSettings");
            }

            // This new Id is short-lived: CloneProvisionVariant replaces it with the variant's Id
            // right after this returns.
            cloneGeneralSettings.Id = IdGenerator.Instance.GetNewId();
            
        }


       
    }
}
