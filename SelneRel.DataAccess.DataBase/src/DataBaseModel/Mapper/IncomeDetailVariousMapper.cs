/*
 * Copies every alimony, donation, insurance, pension payment and deduction amount between the
 * IncomeDetailVarious business object and its IncomeDetailVariousEntity, in both directions, with
 * one assignment per value and no conversion. The two Perform overrides mirror each other: each
 * rejects a null source or target, then writes the identifiers and the amounts onto the target
 * instance it was given. Only one pair of properties is renamed, the federal and cantonal
 * social-deduction corrections, so a value that is loaded and saved again unchanged ends up where
 * it started. A new property has to be added to both overrides, or it is lost on load or on save.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    /// <summary>
    /// Mapping of business object to entity and vice versa.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <description>To entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// <item>
    /// <description>From entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// </list>
    /// </remarks>
    internal class IncomeDetailVariousMapper : Mapper<IncomeDetailVarious, IncomeDetailVariousEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeDetailVariousEntity source, IncomeDetailVarious target)
        {
            // Both arguments are checked before any assignment, so a null argument throws and
            // nothing on the target is written.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The mapper generates no key: Id and the parent IncomeDetailId pass through
            // unchanged, so the business object carries exactly the keys the entity held.
            target.Id = source.Id;
            target.IncomeDetailId = source.IncomeDetailId;

            // The amounts are plain assignments with no cast or rounding, so each pair of
            // properties must have the same type or an implicit conversion between them; a type
            // change on only one side stops the line from compiling.
            target.AlimoniesPayed = source.AlimoniesPayed;
            target.AlimoniesReceived = source.AlimoniesReceived;
            target.DonationsCharity = source.DonationsCharity;
            target.DonationsPoliticalParties = source.DonationsPoliticalParties;
            target.HandicapExpenses = source.HandicapExpenses;
            target.HealthExpenses = source.HealthExpenses;
            target.HealthInsurancePrimes = source.HealthInsurancePrimes;
            target.HealthInsurancePrimesReduction = source.HealthInsurancePrimesReduction;
            target.OtherInsurancePrimes = source.OtherInsurancePrimes;
            // Leading and Second values are separate properties, and each is copied on its own;
            // none is derived from another here.
            target.Payment3ALeading = source.Payment3ALeading;
            target.Payment3ASecond = source.Payment3ASecond;
            target.Payment3BLeading = source.Payment3BLeading;
            target.Payment3BSecond = source.Payment3BSecond;
            target.PaymentLobLeading = source.PaymentLobLeading;
            target.PaymentLobSecond = source.PaymentLobSecond;
            target.AssistanceReceived = source.AssistanceReceived;
            target.InsuranceDeductionsLumpsum = source.InsuranceDeductionsLumpsum;
            target.AssistancePayed = source.AssistancePayed;
            target.TrainingCostsLeading = source.TrainingCostsLeading;
            target.TrainingCostsSecond = source.TrainingCostsSecond;
            target.CareOfInfantsCanton = source.CareOfInfantsCanton;
            target.CareOfInfantsFederal = source.CareOfInfantsFederal;
            target.OtherPaymentsCanton = source.OtherPaymentsCanton;
            target.OtherPaymentsFederal = source.OtherPaymentsFederal;
            // The names differ here: the entity's OtherSocialDeductionsFederal and
            // OtherSocialDeductionsCantonal fill the business object's
            // SocialDeductionsCorrectionsFederal and SocialDeductionsCorrectionsCantonal, the
            // exact reverse of the pairing in the save direction.
            target.SocialDeductionsCorrectionsFederal = source.OtherSocialDeductionsFederal;
            target.SocialDeductionsCorrectionsCantonal = source.OtherSocialDeductionsCantonal;
            // OtherSocialDeductionsAssets is not renamed and has the same name on both sides.
            target.OtherSocialDeductionsAssets = source.OtherSocialDeductionsAssets;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeDetailVarious source, IncomeDetailVariousEntity target)
        {
            // Same guard as the load direction; an exception here leaves the entity untouched.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.IncomeDetailId = source.IncomeDetailId;

            target.AlimoniesPayed = source.AlimoniesPayed;
            target.AlimoniesReceived = source.AlimoniesReceived;
            target.DonationsCharity = source.DonationsCharity;
            target.DonationsPoliticalParties = source.DonationsPoliticalParties;
            target.HandicapExpenses = source.HandicapExpenses;
            target.HealthExpenses = source.HealthExpenses;
            target.HealthInsurancePrimes = source.HealthInsurancePrimes;
            target.HealthInsurancePrimesReduction = source.HealthInsurancePrimesReduction;
            target.OtherInsurancePrimes = source.OtherInsurancePrimes;
            target.Payment3ALeading = source.Payment3ALeading;
            target.Payment3ASecond = source.Payment3ASecond;
            target.Payment3BLeading = source.Payment3BLeading;
            target.Payment3BSecond = source.Payment3BSecond;
            target.PaymentLobLeading = source.PaymentLobLeading;
            target.PaymentLobSecond = source.PaymentLobSecond;
            target.AssistanceReceived = source.AssistanceReceived;
            target.InsuranceDeductionsLumpsum = source.InsuranceDeductionsLumpsum;
            target.AssistancePayed = source.AssistancePayed;
            target.TrainingCostsLeading = source.TrainingCostsLeading;
            target.TrainingCostsSecond = source.TrainingCostsSecond;
            target.CareOfInfantsCanton = source.CareOfInfantsCanton;
            target.CareOfInfantsFederal = source.CareOfInfantsFederal;
            target.OtherPaymentsCanton = source.OtherPaymentsCanton;
            target.OtherPaymentsFederal = source.OtherPaymentsFederal;
            // This reverses the renamed pair from the load direction: SocialDeductionsCorrections
            // on the business object is written to OtherSocialDeductions on the entity, so a value
            // loaded and saved unchanged returns to the same entity property.
            target.OtherSocialDeductionsFederal = source.SocialDeductionsCorrectionsFederal;
            target.OtherSocialDeductionsCantonal = source.SocialDeductionsCorrectionsCantonal;
            target.OtherSocialDeductionsAssets = source.OtherSocialDeductionsAssets;
        }
    }
}
