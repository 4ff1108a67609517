/*
 * Extension methods and helpers that test whether taxpayer data carries income details, and that
 * shift one person's domicile income data between IncomeDomicile and IncomeDetail objects.
 * HasDomicileDetails works down the chain from variant to taxpayer to domicile, and is true once a
 * domicile that counts has a non-null IncomeDetails. SplitIncomeDetails moves one domicile's
 * second-person slots and non-leading businesses into another domicile's leading-person slots.
 * MergeIncomeDomicile goes the other way: it copies a domicile's leading-person values into the
 * target's second-person slots and moves its businesses and its asset, debt, correction and
 * real-estate lists across. ClearIncomeDetails zeroes second-person slots in place, and every
 * method changes the objects passed in, with the IsLeading flag on each business recording which
 * person it now belongs to.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset
{
    /// <summary>
    /// Holds no fields; every member is static and reads or changes only the objects passed to it.
    /// </summary>
    public static class IAHelper
    {
        #region Public methods

        /// <summary>
        /// Checks if the variant has domicile and income detail information for the leading taxpayer
        /// or for the active second taxpayer.
        /// </summary>
        /// <param name="variant">The variant to check.</param>
        /// <returns>true if the leading taxpayer or the active second taxpayer has domicile and detail informations</returns>
        public static bool HasDomicileDetails(this LorroTia.SelneRel.BusinessObjects.IncomeVariant variant)
        {
            // Is there income for the second person?
            bool isIncomeForSecondPerson = CommonHelper.IsSecondTaxPayerActive(CommonHelper.GetPartnership(variant.Family, variant.Partnership));

            // The partnership lookup above runs even when the leading taxpayer alone decides the
            // result. TaxPayerLeading is used without a null test, so it must be set.
            if (HasDomicileDetails(variant.TaxPayerLeading))
            {
                return true;
            }

            // The second taxpayer counts only when it exists and IsSecondTaxPayerActive returned
            // true. For example, a second taxpayer with details yields false when that check
            // failed and the leading taxpayer has no details.
            return variant.TaxPayerSecond != null && isIncomeForSecondPerson && HasDomicileDetails(variant.TaxPayerSecond);
        }

        /// <summary>
        /// Checks if the taxpayer has domicile and income detail information.
        /// </summary>
        /// <param name="taxPayer">The taxpayer.</param>
        /// <returns>true if and only if the taxpayer has domicile and detail informations</returns>
        public static bool HasDomicileDetails(this LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer taxPayer)
        {
            // Any returns false for an empty Domiciles collection, so a taxpayer without domiciles
            // has no details; a single domicile with non-null IncomeDetails is enough.
            return taxPayer.Domiciles.Any(aDomicile => aDomicile.HasDomicileDetails());
        }

        /// <summary>
        /// Checks if the domicile has income informations.
        /// </summary>
        /// <param name="domicile">The domicile.</param>
        /// <returns>true if and only if the detail income informations existing.</returns>
        public static bool HasDomicileDetails(this LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile)
        {
            // Only presence is tested: an IncomeDetail whose amounts are all zero and whose
            // collections are empty still counts as details.
            return domicile.IncomeDetails != null;
        }

        /// <summary>
        /// Merges the leading taxpayer into the target.
        /// The target will now hold all informations neede.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        public static void MergeIncomeTaxPayer(LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer target, LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer source)
        {
            // Both arguments are checked before anything is written, so a null one throws without
            // leaving a partial change.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Only the denomination moves: the source's leading denomination becomes the target's
            // second denomination, and no other taxpayer property is touched here.
            target.DenominationSecond = source.DenominationLeading;
        }

        /// <summary>
        /// Splits the second person of the domicile into the leading person.
        /// </summary>
        /// <param name="personSecond">The second person income detail.</param>
        /// <param name="personLeading">The leading person income detail.</param>
        public static void SplitIncomeDetails(LorroTia.SelneRel.BusinessObjects.IncomeDomicile personSecond, LorroTia.SelneRel.BusinessObjects.IncomeDomicile personLeading)
        {
            if (personSecond == null)
            {
                throw new ArgumentNullException(nameof(personSecond));
            }

            if (personLeading == null)
            {
                throw new ArgumentNullException(nameof(personLeading));
            }

            // No separate for business income, than the second person is ignored
            if (personSecond.IncomeDetails == null)
            {
                // Nothing is moved in this case, and personLeading is left exactly as it was,
                // including a null IncomeDetails.
                return;
            }

            if (personLeading.IncomeDetails == null)
            {
                // A fresh IncomeDetail is created so the move has somewhere to go. The move writes
                // into its Business, Pensions, Purchase and Various without null checks, so these
                // members of the new object must exist.
                personLeading.IncomeDetails = new LorroTia.SelneRel.BusinessObjects.IncomeDetail();
            }

            // Direction of the move: the second person's Second-slot values end up in
            // personLeading's Leading slots and are zeroed on both objects, and non-leading
            // businesses are moved across.
            MergeIncomeDetail(personSecond.IncomeDetails, personLeading.IncomeDetails);
        }

        /// <summary>
        /// Merges the domicile to the target.
        /// The target holds now the income details of both persons.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="secondPerson">The second person.</param>
        public static void MergeIncomeDomicile(LorroTia.SelneRel.BusinessObjects.IncomeDomicile target, LorroTia.SelneRel.BusinessObjects.IncomeDomicile secondPerson)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (secondPerson == null)
            {
                throw new ArgumentNullException(nameof(secondPerson));
            }

            // This runs before the IncomeDetails check, so the parish is copied even when
            // secondPerson has no income details; DomicileData must be non-null on both objects.
            target.DomicileData.ParishSecond = secondPerson.DomicileData.ParishLeading;

            //Copy income details of "second" person
            if (secondPerson.IncomeDetails == null)
            {
                // The target's own IncomeDetails, if any, stay unchanged.
                return;
            }

            if (target.IncomeDetails == null)
            {
                target.IncomeDetails = new LorroTia.SelneRel.BusinessObjects.IncomeDetail();
            }

            // Argument order matters here: the target's details take the detailSecond role and
            // secondPerson's details take the detailLeading role. As a result, secondPerson's
            // Leading values fill the target's Second slots, its businesses and four lists move to
            // the target, and its own lists are emptied.
            SplitIncomeDetail(target.IncomeDetails, secondPerson.IncomeDetails);
        }
        #endregion

        #region Private methods
        
        #region Clear details
        /// <summary>
        /// Public although it sits in the private region. It zeroes, in place, the second-person
        /// slots of one domicile's details and drops its non-leading businesses; leading-person
        /// slots and shared amounts stay. A null IncomeDetails makes it a no-op.
        /// </summary>
        public static void ClearIncomeDetails(LorroTia.SelneRel.BusinessObjects.IncomeDomicile personSecond)
        {
            if (personSecond == null)
            {
                throw new ArgumentNullException(nameof(personSecond));
            }

            if (personSecond.IncomeDetails == null)
            {
                return;
            }

            var detailSecond = personSecond.IncomeDetails;
            ClearIncomeDetail(detailSecond);
        }

        /// <summary>
        /// Each sub-object is skipped when null, but Business is enumerated without a check and
        /// must be non-null.
        /// </summary>
        private static void ClearIncomeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetail detailSecond)
        {
            if (detailSecond.Pensions != null)
            {
                ClearDetail(detailSecond.Pensions);
            }

            if (detailSecond.Purchase != null)
            {
                ClearDetail(detailSecond.Purchase);
            }

            if (detailSecond.Various != null)
            {
                ClearDetail(detailSecond.Various);
            }

            // Removals are collected first and applied in a second loop, so Business is not
            // changed while the foreach is enumerating it.
            var toRemove = new Collection<LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness>();
            foreach (var aBusiness in detailSecond.Business)
            {
                if (!aBusiness.IsLeading)	
                {	
                    toRemove.Add(aBusiness);	
                }	
            }	
            foreach (var aBusiness in toRemove)	
            {	
                detailSecond.Business.Remove(aBusiness);	
            }
        }
        #endregion

        #region Split Details

        /// <summary>
        /// Moves the second person's data out of detailSecond into detailLeading's Leading slots;
        /// both objects are changed.
        /// </summary>
        private static void MergeIncomeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetail detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetail detailLeading)
        {
            // The leading side's existing businesses are discarded first, so after the call it
            // holds only the businesses taken from detailSecond.
            detailLeading.Business.Clear();
            foreach (var aBusiness in detailSecond.Business)
            {
                // Businesses already flagged leading stay in detailSecond. For example, with A
                // (leading), B and C in detailSecond, detailLeading ends with B and C, both now
                // flagged leading, and detailSecond keeps only A.
                if (aBusiness.IsLeading) { continue; }

                aBusiness.IsLeading = true;
                detailLeading.Business.Add(aBusiness);
            }

            // Removal is a separate loop over detailLeading's collection, so detailSecond.Business
            // is not changed while the first loop enumerates it. This relies on detailLeading
            // holding only the objects just added, which the Clear above ensures.
            foreach (var aBusiness in detailLeading.Business)	
            {	
                detailSecond.Business.Remove(aBusiness);	
            }

            #region New fields

            // Each move is guarded only on the detailSecond side; the matching sub-object on
            // detailLeading must already exist.
            if (detailSecond.Pensions != null)
            {
                MoveDetail(detailSecond.Pensions, detailLeading.Pensions);
            }

            if (detailSecond.Purchase != null)
            {
                MoveDetail(detailSecond.Purchase, detailLeading.Purchase);
            }

            if (detailSecond.Various != null)
            {
                MoveDetail(detailSecond.Various, detailLeading.Various);
            }

            // Create empty objects
            if (detailSecond.Assets != null)
            {
                // Here, presence on detailSecond only decides whether detailLeading gets a new
                // empty collection. The items in detailSecond are neither copied nor removed, and
                // whatever detailLeading held is replaced.
                detailLeading.Assets = new Collection<IncomeDetailAsset>();
            }

            if (detailSecond.Debts != null)
            {
                detailLeading.Debts = new Collection<IncomeDetailDebt>();
            }

            if (detailSecond.Corrections != null)
            {
                detailLeading.Corrections = new Collection<IncomeDetailCorrection>();
            }

            if (detailSecond.RealEstates != null)
            {
                detailLeading.RealEstates = new Collection<IncomeDetailRealEstate>();
            }

            if (detailSecond.ThirdPartyChildCares != null)
            {
                detailLeading.ThirdPartyChildCares = new Collection<IncomeDetailThirdPartyChildCare>();
            }
            #endregion
        }

    /// <summary>
    /// The reverse of MergeIncomeDetail. It copies detailLeading's leading-person values into
    /// detailSecond's Second slots, adds up shared Various amounts, and moves businesses and four
    /// lists across. Sub-objects and collections on both sides are used without null checks, and
    /// ThirdPartyChildCares is not transferred.
    /// </summary>
    private static void SplitIncomeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetail detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetail detailLeading)
        {
            MergeDetail(detailSecond.Pensions, detailLeading.Pensions);
            MergeDetail(detailSecond.Purchase, detailLeading.Purchase);
            MergeDetail(detailSecond.Various, detailLeading.Various);
            detailSecond.MergeIncomeDetailBusiness(detailLeading);
            // Items are appended before the Clear calls below; clearing first would lose them.
            // Existing items on detailSecond are kept, so for example 2 assets plus 3 assets give
            // 5.
            detailSecond.Assets.AddRange(detailLeading.Assets);
            detailSecond.Corrections.AddRange(detailLeading.Corrections);
            detailSecond.Debts.AddRange(detailLeading.Debts);
            detailSecond.RealEstates.AddRange(detailLeading.RealEstates);
            // Emptied so that each moved item is listed only on detailSecond.
            detailLeading.Assets.Clear();
            detailLeading.Corrections.Clear();
            detailLeading.Debts.Clear();
            detailLeading.RealEstates.Clear();
        }

        /// <summary>
        /// Each business is flagged non-leading as it moves, the counterpart of MergeIncomeDetail
        /// flagging moved businesses as leading.
        /// </summary>
        private static void MergeIncomeDetailBusiness(this LorroTia.SelneRel.BusinessObjects.IncomeDetail detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetail detailLeading)
        {
            foreach (LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness aBusiness in detailLeading.Business)	
            {	
                aBusiness.IsLeading = false;	
                detailSecond.Business.Add(aBusiness);	
            }

            // Cleared after the loop rather than removed inside it, since removing during the
            // foreach would change the collection being enumerated.
            detailLeading.Business.Clear();
        }

        /// <summary>
        /// Zeroes only the five Second slots; the Leading slots are kept.
        /// </summary>
        private static void ClearDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPension detailSecond)
        {
            detailSecond.LifeAnnuitiesSecond = 0m;
            detailSecond.LobPension80Second = 0m;
            detailSecond.LobPensionSecond = 0m;
            detailSecond.OasiPensionSecond = 0m;
            detailSecond.OtherPensionSecond = 0m;
        }

        /// <summary>
        /// Second's Second values become Leading's Leading values, and then the Second slots are
        /// zeroed on both objects. For example, LobPensionSecond 5000 on detailSecond ends as
        /// LobPensionLeading 5000 on detailLeading, with 0 in every Second slot; detailSecond's own
        /// Leading slots are left as they are.
        /// </summary>
        private static void MoveDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPension detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetailPension detailLeading)
        {
            detailLeading.LifeAnnuitiesLeading = detailSecond.LifeAnnuitiesSecond;
            detailLeading.LobPension80Leading = detailSecond.LobPension80Second;
            detailLeading.LobPensionLeading = detailSecond.LobPensionSecond;
            detailLeading.OasiPensionLeading = detailSecond.OasiPensionSecond;
            detailLeading.OtherPensionLeading = detailSecond.OtherPensionSecond;
            detailSecond.LifeAnnuitiesSecond = 0m;
            detailSecond.LobPension80Second = 0m;
            detailSecond.LobPensionSecond = 0m;
            detailSecond.OasiPensionSecond = 0m;
            detailSecond.OtherPensionSecond = 0m;
            // Resetting detailLeading's Second slots as well leaves the moved person as the only
            // one with pension values on detailLeading.
            detailLeading.LifeAnnuitiesSecond = 0m;
            detailLeading.LobPension80Second = 0m;
            detailLeading.LobPensionSecond = 0m;
            detailLeading.OasiPensionSecond = 0m;
            detailLeading.OtherPensionSecond = 0m;
        }

        /// <summary>
        /// Overwrites rather than adds: detailSecond's previous Second values are lost, and
        /// detailLeading is not changed.
        /// </summary>
        private static void MergeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPension detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetailPension detailLeading)
        {
            detailSecond.LifeAnnuitiesSecond = detailLeading.LifeAnnuitiesLeading;
            detailSecond.LobPension80Second = detailLeading.LobPension80Leading;
            detailSecond.LobPensionSecond = detailLeading.LobPensionLeading;
            detailSecond.OasiPensionSecond = detailLeading.OasiPensionLeading;
            detailSecond.OtherPensionSecond = detailLeading.OtherPensionLeading;
        }

        /// <summary>
        /// Covers the same fifteen Second slots as the Purchase move; the two boolean flags are
        /// reset to false and everything else to 0.
        /// </summary>
        private static void ClearDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailSecond)
        {
            detailSecond.EmploymentGrossSecond = 0m;
            detailSecond.EmploymentNetSecond = 0m;
            detailSecond.FamilyAllowancesSecond = 0m;
            detailSecond.HasLobSecond = false;
            detailSecond.LobContributionsSecond = 0m;
            detailSecond.OccupationalExpensesTravelCostsSecond = 0m;
            detailSecond.OccupationalExpensesLunchOutCostsSecond = 0m;
            detailSecond.OccupationalExpensesWeeklyStayCostsSecond = 0m;
            detailSecond.OccupationalExpensesSecond = 0m;
            detailSecond.OccupationalExpensesSecondIncomeSecond = false;
            detailSecond.OccupationalExpensesCorrectionCantonSecond = 0m;
            detailSecond.OccupationalExpensesCorrectionFederalSecond = 0m;
            detailSecond.OtherIncomeSecond = 0m;
            detailSecond.SocialDeductionsSecond = 0m;
            detailSecond.OasiContributionsNonGainfulSecond = 0m;
        }

        /// <summary>
        /// Same pattern as the pension move, over fifteen purchase slots: copy to detailLeading's
        /// Leading slots, then reset the Second slots on both sides.
        /// </summary>
        private static void MoveDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailLeading)
        {
            detailLeading.EmploymentGrossLeading = detailSecond.EmploymentGrossSecond;
            detailLeading.EmploymentNetLeading = detailSecond.EmploymentNetSecond;
            detailLeading.FamilyAllowancesLeading = detailSecond.FamilyAllowancesSecond;
            detailLeading.HasLobLeading = detailSecond.HasLobSecond;
            detailLeading.LobContributionsLeading = detailSecond.LobContributionsSecond;
            detailLeading.OccupationalExpensesTravelCostsLeading = detailSecond.OccupationalExpensesTravelCostsSecond;
            detailLeading.OccupationalExpensesLunchOutCostsLeading = detailSecond.OccupationalExpensesLunchOutCostsSecond;
            detailLeading.OccupationalExpensesWeeklyStayCostsLeading = detailSecond.OccupationalExpensesWeeklyStayCostsSecond;
            detailLeading.OccupationalExpensesLeading = detailSecond.OccupationalExpensesSecond;
            detailLeading.OccupationalExpensesSecondIncomeLeading = detailSecond.OccupationalExpensesSecondIncomeSecond;
            detailLeading.OccupationalExpensesCorrectionCantonLeading = detailSecond.OccupationalExpensesCorrectionCantonSecond;
            detailLeading.OccupationalExpensesCorrectionFederalLeading = detailSecond.OccupationalExpensesCorrectionFederalSecond;
            detailLeading.OtherIncomeLeading = detailSecond.OtherIncomeSecond;
            detailLeading.SocialDeductionsLeading = detailSecond.SocialDeductionsSecond;
            detailLeading.OasiContributionsNonGainfulLeading = detailSecond.OasiContributionsNonGainfulSecond;
            detailSecond.EmploymentGrossSecond = 0m;
            detailSecond.EmploymentNetSecond = 0m;
            detailSecond.FamilyAllowancesSecond = 0m;
            detailSecond.HasLobSecond = false;
            detailSecond.LobContributionsSecond = 0m;
            detailSecond.OccupationalExpensesTravelCostsSecond = 0m;
            detailSecond.OccupationalExpensesLunchOutCostsSecond = 0m;
            detailSecond.OccupationalExpensesWeeklyStayCostsSecond = 0m;
            detailSecond.OccupationalExpensesSecond = 0m;
            detailSecond.OccupationalExpensesSecondIncomeSecond = false;
            detailSecond.OccupationalExpensesCorrectionCantonSecond = 0m;
            detailSecond.OccupationalExpensesCorrectionFederalSecond = 0m;
            detailSecond.OtherIncomeSecond = 0m;
            detailSecond.SocialDeductionsSecond = 0m;
            detailSecond.OasiContributionsNonGainfulSecond = 0m;
            // detailLeading's Second slots are reset too, so it ends with purchase data only in
            // its Leading slots.
            detailLeading.EmploymentGrossSecond = 0m;
            detailLeading.EmploymentNetSecond = 0m;
            detailLeading.FamilyAllowancesSecond = 0m;
            detailLeading.HasLobSecond = false;
            detailLeading.LobContributionsSecond = 0m;
            detailLeading.OccupationalExpensesTravelCostsSecond = 0m;
            detailLeading.OccupationalExpensesLunchOutCostsSecond = 0m;
            detailLeading.OccupationalExpensesWeeklyStayCostsSecond = 0m;
            detailLeading.OccupationalExpensesSecond = 0m;
            detailLeading.OccupationalExpensesSecondIncomeSecond = false;
            detailLeading.OtherIncomeSecond = 0m;
            detailLeading.SocialDeductionsSecond = 0m;
            detailLeading.OasiContributionsNonGainfulSecond = 0m;
            detailLeading.OccupationalExpensesCorrectionCantonSecond = 0m;
            detailLeading.OccupationalExpensesCorrectionFederalSecond = 0m;
        }

        /// <summary>
        /// Overwrites detailSecond's Second slots with detailLeading's Leading slots; detailLeading
        /// stays unchanged.
        /// </summary>
        private static void MergeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailSecond,LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailLeading)
        {
            detailSecond.EmploymentGrossSecond = detailLeading.EmploymentGrossLeading;
            detailSecond.EmploymentNetSecond = detailLeading.EmploymentNetLeading;
            detailSecond.FamilyAllowancesSecond = detailLeading.FamilyAllowancesLeading;
            detailSecond.HasLobSecond = detailLeading.HasLobLeading;
            detailSecond.LobContributionsSecond = detailLeading.LobContributionsLeading;
            detailSecond.OccupationalExpensesTravelCostsSecond = detailLeading.OccupationalExpensesTravelCostsLeading;
            detailSecond.OccupationalExpensesLunchOutCostsSecond = detailLeading.OccupationalExpensesLunchOutCostsLeading;
            detailSecond.OccupationalExpensesWeeklyStayCostsSecond = detailLeading.OccupationalExpensesWeeklyStayCostsLeading;
            detailSecond.OccupationalExpensesSecond = detailLeading.OccupationalExpensesLeading;
            detailSecond.OccupationalExpensesSecondIncomeSecond = detailLeading.OccupationalExpensesSecondIncomeLeading;
            detailSecond.OtherIncomeSecond = detailLeading.OtherIncomeLeading;
            detailSecond.SocialDeductionsSecond = detailLeading.SocialDeductionsLeading;
            detailSecond.OasiContributionsNonGainfulSecond = detailLeading.OasiContributionsNonGainfulLeading;
            detailSecond.OccupationalExpensesCorrectionCantonSecond = detailLeading.OccupationalExpensesCorrectionCantonLeading;
            detailSecond.OccupationalExpensesCorrectionFederalSecond = detailLeading.OccupationalExpensesCorrectionFederalLeading;
        }

        /// <summary>
        /// Only the three payment Second slots are cleared; shared amounts such as alimonies or
        /// health expenses are left as they are.
        /// </summary>
        private static void ClearDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailSecond)
        {
            detailSecond.Payment3ASecond = 0m;
            detailSecond.Payment3BSecond = 0m;
            detailSecond.PaymentLobSecond = 0m;
        }

        private static void MoveDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailLeading)
        {
            // Shared amounts on detailLeading are set to zero rather than taken from detailSecond,
            // so the receiving object starts without them. TrainingCostsLeading and
            // TrainingCostsSecond are treated the same way here.
            detailLeading.CareOfInfantsCanton = 0m;
            detailLeading.CareOfInfantsFederal = 0m;
            detailLeading.OtherPaymentsCanton = 0m;
            detailLeading.OtherPaymentsFederal = 0m;
            detailLeading.AssistancePayed = 0m;
            detailLeading.AssistanceReceived = 0m;
            detailLeading.AlimoniesPayed = 0m;
            detailLeading.AlimoniesReceived = 0m;
            detailLeading.TrainingCostsLeading = 0m;
            detailLeading.TrainingCostsSecond = 0m;
            detailLeading.DonationsCharity = 0m;
            detailLeading.DonationsPoliticalParties = 0m;
            detailLeading.HandicapExpenses = 0m;
            detailLeading.HealthExpenses = 0m;
            detailLeading.HealthInsurancePrimes = 0m;
            detailLeading.HealthInsurancePrimesReduction = 0m;
            detailLeading.OtherInsurancePrimes = 0m;
            // Only the payment slots carry over: Second on detailSecond becomes Leading on
            // detailLeading, and Second is then zeroed on both.
            detailLeading.Payment3ALeading = detailSecond.Payment3ASecond;
            detailLeading.Payment3BLeading = detailSecond.Payment3BSecond;
            detailLeading.PaymentLobLeading = detailSecond.PaymentLobSecond;
            detailSecond.Payment3ASecond = 0m;
            detailSecond.Payment3BSecond = 0m;
            detailSecond.PaymentLobSecond = 0m;
            detailLeading.Payment3ASecond = 0m;
            detailLeading.Payment3BSecond = 0m;
            detailLeading.PaymentLobSecond = 0m;
        }

        private static void MergeDetail(LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailSecond, LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailLeading)
        {
            // Shared amounts are added up, not overwritten. For example, AlimoniesPayed of 1200 on
            // detailSecond and 800 on detailLeading leave 2000 on detailSecond, while
            // detailLeading keeps its values.
            detailSecond.AlimoniesPayed += detailLeading.AlimoniesPayed;
            detailSecond.AlimoniesReceived += detailLeading.AlimoniesReceived;
            detailSecond.AssistancePayed += detailLeading.AssistancePayed;
            detailSecond.AssistanceReceived += detailLeading.AssistanceReceived;
            detailSecond.CareOfInfantsCanton += detailLeading.CareOfInfantsCanton;
            detailSecond.CareOfInfantsFederal += detailLeading.CareOfInfantsFederal;
            detailSecond.DonationsCharity += detailLeading.DonationsCharity;
            detailSecond.TrainingCostsLeading += detailLeading.TrainingCostsLeading;
            detailSecond.TrainingCostsSecond += detailLeading.TrainingCostsSecond;
            detailSecond.DonationsPoliticalParties += detailLeading.DonationsPoliticalParties;
            detailSecond.HandicapExpenses += detailLeading.HandicapExpenses;
            detailSecond.HealthExpenses += detailLeading.HealthExpenses;
            detailSecond.HealthInsurancePrimes += detailLeading.HealthInsurancePrimes;
            detailSecond.HealthInsurancePrimesReduction += detailLeading.HealthInsurancePrimesReduction;
            detailSecond.OtherInsurancePrimes += detailLeading.OtherInsurancePrimes;
            detailSecond.OtherPaymentsCanton += detailLeading.OtherPaymentsCanton;
            detailSecond.OtherPaymentsFederal += detailLeading.OtherPaymentsFederal;
            // The payment slots are overwritten with detailLeading's Leading values instead of
            // being added.
            detailSecond.Payment3ASecond = detailLeading.Payment3ALeading;
            detailSecond.Payment3BSecond = detailLeading.Payment3BLeading;
            detailSecond.PaymentLobSecond = detailLeading.PaymentLobLeading;
        }
        #endregion Split Details
        #endregion Private methods
    }
}
