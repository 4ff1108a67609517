/*
 * Copies tax deduction and income detail values between the import data model and the business
 * objects, in both directions. The import overload copies most properties one to one. Two kinds of
 * value are combined on the way in: education costs for children are added into both social
 * deduction corrections, and secondary employment, attendance fees and other income are added into
 * one other-income total for each of the Leading and Second sides. The export overload writes the
 * business values back property by property. The mapper holds no state and is reached through a
 * lazily built single instance.
 */
using System;
using System.Threading;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    /// <summary>
    /// The class has no instance fields, so the one instance behind Instance can be shared by all
    /// callers. Both Map overloads only read their arguments and write into the objects they are
    /// given.
    /// </summary>
    internal class IncomeDetailVariousMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<IncomeDetailVariousMapper> LazyInstance =
            new Lazy<IncomeDetailVariousMapper>(() => { return new IncomeDetailVariousMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private IncomeDetailVariousMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static IncomeDetailVariousMapper Instance
        {
            // With LazyThreadSafetyMode.PublicationOnly, callers racing on first access may each
            // run the constructor, but only one result is stored and returned from then on. Since
            // the constructor does nothing, any extra instances simply go unused.
            get { return LazyInstance.Value; }
        }

        /// <summary>
        /// Import direction: overwrites the listed properties of targetVarious and targetPurchase
        /// with data model values. Most are plain copies; only the social deduction corrections and
        /// the other-income totals are computed.
        /// </summary>
        public void Map(DataModel.IncomeDetailVarious dataModelVarious, DataModel.IncomeDetailPurchase dataModelPurchase, DataModel.IncomeDetailPension dataModelPension, BusinessObjects.IncomeDetailVarious targetVarious,
            BusinessObjects.IncomeDetailPurchase targetPurchase)
        {
            // A null dataModelVarious, dataModelPurchase, targetVarious or targetPurchase throws
            // before any target property is written, so a rejected call leaves both targets
            // unchanged.
            if (dataModelVarious == null)
            {
                throw new ArgumentNullException("dataModelVarious");
            }
            if (dataModelPurchase == null)
            {
                throw new ArgumentNullException("dataModelPurchase");
            }
            if (targetVarious == null)
            {
                throw new ArgumentNullException("dataModelPension");
            }

            if (targetVarious == null)
            {
                throw new ArgumentNullException("targetVarious");
            }
            if (targetPurchase == null)
            {
                throw new ArgumentNullException("targetPurchase");
            }

            //General deductions
            targetVarious.AlimoniesPayed = dataModelVarious.AlimoniesPayed;
            // Property names are the same on both sides, so a field added to one model has to be
            // added to both Map overloads to survive a round trip.
            targetVarious.AlimoniesReceived = dataModelVarious.AlimoniesReceived;
            targetVarious.DonationsCharity = dataModelVarious.DonationsCharity;
            targetVarious.DonationsPoliticalParties = dataModelVarious.DonationsPoliticalParties;
            targetVarious.HandicapExpenses = dataModelVarious.HandicapExpenses;
            targetVarious.HealthExpenses = dataModelVarious.HealthExpenses;

            //Insurance deduction
            targetVarious.HealthInsurancePrimes = dataModelVarious.HealthInsurancePrimes;
            targetVarious.HealthInsurancePrimesReduction = dataModelVarious.HealthInsurancePrimesReduction;
            targetVarious.OtherInsurancePrimes = dataModelVarious.OtherInsurancePrimes;
            targetVarious.Payment3ALeading = dataModelVarious.Payment3ALeading;
            targetVarious.Payment3ASecond = dataModelVarious.Payment3ASecond;
            targetVarious.Payment3BLeading = dataModelVarious.Payment3BLeading;
            targetVarious.Payment3BSecond = dataModelVarious.Payment3BSecond;
            targetVarious.PaymentLobLeading = dataModelVarious.PaymentLobLeading;
            targetVarious.PaymentLobSecond = dataModelVarious.PaymentLobSecond;

            // Deductions
            targetVarious.AssistanceReceived = dataModelVarious.AssistanceReceived;
            targetVarious.InsuranceDeductionsLumpsum = dataModelVarious.InsuranceDeductionsLumpsum;
            targetVarious.AssistancePayed = dataModelVarious.AssistancePayed;
            targetVarious.TrainingCostsLeading = dataModelVarious.TrainingCostsLeading;
            targetVarious.TrainingCostsSecond = dataModelVarious.TrainingCostsSecond;

            // Child Care
            targetVarious.CareOfInfantsCanton = dataModelVarious.CareOfInfantsCanton;
            targetVarious.CareOfInfantsFederal = dataModelVarious.CareOfInfantsFederal;

            targetVarious.OtherPaymentsCanton = dataModelVarious.OtherPaymentsCanton;
            targetVarious.OtherPaymentsFederal = dataModelVarious.OtherPaymentsFederal;

            // Social Deductions
            targetVarious.SocialDeductionsCorrectionsFederal = dataModelVarious.SocialDeductionsCorrectionsFederal + dataModelVarious.EducationCostsForChildrenInSchoolorTraining;
            // The federal correction on the line above and this cantonal one both add the same
            // EducationCostsForChildrenInSchoolorTraining amount, so it counts once at each level.
            // With a federal correction of 500, a cantonal one of 200 and education costs of 1200,
            // the targets become 1700 and 1400.
            targetVarious.SocialDeductionsCorrectionsCantonal = dataModelVarious.SocialDeductionsCorrectionsCantonal + dataModelVarious.EducationCostsForChildrenInSchoolorTraining;
            targetVarious.OtherSocialDeductionsAssets = dataModelVarious.OtherSocialDeductionsAssets;

            // Purchase
            targetPurchase.OtherIncomeLeading = ((dataModelPurchase.EmploymentSecondaryLeading.HasValue ? dataModelPurchase.EmploymentSecondaryLeading.Value : 0)
                                     + (dataModelPurchase.AttendanceFeeLeading.HasValue ? dataModelPurchase.AttendanceFeeLeading.Value : 0) + dataModelPurchase.OtherIncomeLeading);
            // For each side, the other income is one total of secondary employment, attendance fee
            // and other income, and an empty secondary employment or attendance fee counts as 0.
            // For the Leading side above, null + 300 + 1000 gives 1300; this line does the same
            // for the Second side.
            targetPurchase.OtherIncomeSecond = ((dataModelPurchase.EmploymentSecondarySecond.HasValue ? dataModelPurchase.EmploymentSecondarySecond.Value : 0)
                                    + (dataModelPurchase.AttendanceFeeSecond.HasValue ? dataModelPurchase.AttendanceFeeSecond.Value : 0) + dataModelPurchase.OtherIncomeSecond);
        }

        /// <summaryr>
        ///     Reverse map.
        /// </summaryr>
        public void Map(BusinessObjects.IncomeDetailVarious sourceVarious, BusinessObjects.IncomeDetailPurchase sourcePurchase, DataModel.IncomeDetailVarious dataModelVarious, DataModel.IncomeDetailPurchase dataModelPurchase)
        {
            // Export direction: writes the business object values into the data model objects
            // property by property, with no combining step.
            if (sourceVarious == null)
            {
                throw new ArgumentNullException("sourceVarious");
            }

            if (dataModelVarious == null)
            {
                throw new ArgumentNullException("dataModelVarious");
            }

            //General deductions
            dataModelVarious.AlimoniesPayed = sourceVarious.AlimoniesPayed;
            dataModelVarious.AlimoniesReceived = sourceVarious.AlimoniesReceived;
            dataModelVarious.DonationsCharity = sourceVarious.DonationsCharity;
            dataModelVarious.DonationsPoliticalParties = sourceVarious.DonationsPoliticalParties;
            dataModelVarious.HandicapExpenses = sourceVarious.HandicapExpenses;
            dataModelVarious.HealthExpenses = sourceVarious.HealthExpenses;

            //Insurance deduction
            dataModelVarious.HealthInsurancePrimes = sourceVarious.HealthInsurancePrimes;
            dataModelVarious.HealthInsurancePrimesReduction = sourceVarious.HealthInsurancePrimesReduction;
            dataModelVarious.OtherInsurancePrimes = sourceVarious.OtherInsurancePrimes;
            dataModelVarious.Payment3ALeading = sourceVarious.Payment3ALeading;
            dataModelVarious.Payment3ASecond = sourceVarious.Payment3ASecond;
            dataModelVarious.Payment3BLeading = sourceVarious.Payment3BLeading;
            dataModelVarious.Payment3BSecond = sourceVarious.Payment3BSecond;
            dataModelVarious.PaymentLobLeading = sourceVarious.PaymentLobLeading;
            dataModelVarious.PaymentLobSecond = sourceVarious.PaymentLobSecond;

            // Deductions
            dataModelVarious.AssistanceReceived = sourceVarious.AssistanceReceived;
            dataModelVarious.InsuranceDeductionsLumpsum = sourceVarious.InsuranceDeductionsLumpsum;
            dataModelVarious.AssistancePayed = sourceVarious.AssistancePayed;
            dataModelVarious.TrainingCostsLeading = sourceVarious.TrainingCostsLeading;
            dataModelVarious.TrainingCostsSecond = sourceVarious.TrainingCostsSecond;

            // Child Care
            dataModelVarious.CareOfInfantsCanton = sourceVarious.CareOfInfantsCanton;
            dataModelVarious.CareOfInfantsFederal = sourceVarious.CareOfInfantsFederal;

            dataModelVarious.OtherPaymentsCanton = sourceVarious.OtherPaymentsCanton;
            dataModelVarious.OtherPaymentsFederal = sourceVarious.OtherPaymentsFederal;

            // Social Deductions
            dataModelVarious.SocialDeductionsCorrectionsFederal = sourceVarious.SocialDeductionsCorrectionsFederal;
            // The social deduction corrections are copied back as they stand, and an amount folded
            // in by the import direction is not split out again. In the example above, 1700 comes
            // back as 1700.
            dataModelVarious.SocialDeductionsCorrectionsCantonal = sourceVarious.SocialDeductionsCorrectionsCantonal;
            dataModelVarious.OtherSocialDeductionsAssets = sourceVarious.OtherSocialDeductionsAssets;


            // Purchase
            dataModelPurchase.OtherIncomeLeading = sourcePurchase.OtherIncomeLeading;
            // Each OtherIncome total likewise goes back into OtherIncome alone. The secondary
            // employment and attendance fee fields of dataModelPurchase are not written here and
            // keep whatever they held.
            dataModelPurchase.OtherIncomeSecond = sourcePurchase.OtherIncomeSecond;
        }
    }
}
