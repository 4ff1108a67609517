/*
 * Moves values both ways between a providence capital variant and the shared exchange object of
 * the registered DataExchangeModule. LoadDefaultValues fills a new variant from the exchange
 * values and creates a second tax payer when the partnership calls for one. WriteExchangeObject
 * clears the exchange object and refills it from a variant. One lazily created instance looks up
 * the module once; if none is registered, the exchange object stays null and both methods return
 * without changing anything.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic
{
    /// <summary>
    /// Acts as interface between the provicence capital containing all relevant values to the values of the data exchange object (contains temporary values).
    /// Also handles setting the default values for a new provicence capital object from the exchange object and the correct extension of a second tax payer.
    /// </summary>
    /// <remarks>
    /// Singelton instance is used to be instantiated the first time on use. At this time the DataExchangeObject is fetched.
    /// </remarks>
    internal class ExchangeAndDefaultValues
    {
        #region Fields

        /// <summary>
        /// Null when no DataExchangeModule was registered at construction; LoadDefaultValues and
        /// WriteExchangeObject then leave everything unchanged.
        /// </summary>
        private readonly DataExchangeObject exchanger;

        private readonly DataExchangeModule module;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private, so Instance is the only way to get an object; the module lookup runs once here,
        /// so a module registered after the first read of Instance is never seen.
        /// </summary>
        private ExchangeAndDefaultValues()
        {
            module = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>();
            if (module != null)
            {
                exchanger = module.ExchangeObject;
            }
        }

        #endregion

        #region Public Properties

        public static ExchangeAndDefaultValues Instance
        {
            get { return instance ?? (instance = new ExchangeAndDefaultValues()); }
        }

        #endregion 

        #region Public Methods and Operators

        /// <summary>
        /// assigns the default values from exchange object to provicence capital object
        /// </summary>
        /// <param name="variant">providence capital variant element</param>
        /// <exception cref="ArgumentNullException">locality of variant</exception>
        public void LoadDefaultValues(ProvidenceCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            if(exchanger != null)
            {
                // The family is cloned rather than shared, so edits to the variant's family do not
                // reach the exchange object; a null exchange family leaves the variant without
                // one.
                variant.Family = exchanger.Family != null ? Repository.Instance.FamilyHelper.CloneFamily(exchanger.Family) : null;
                var taxPayerLeading = variant.TaxPayerLeading;
                taxPayerLeading.DenominationLeading = exchanger.CurrentDenominationLeading;
                taxPayerLeading.DenominationSecond = exchanger.CurrentDenominationSecond;
                variant.Partnership = exchanger.CurrentPartnership;
                // Must follow the family and partnership assignments above, since the assigned
                // persons are derived from those two values.
                taxPayerLeading.AssignedPersons = SelneRel.TaxCalculation.Calculations.Common.CommonHelper.GetAssignedPersonForLeadingTaxPayer(variant.Family, variant.Partnership);
                // Only the first domicile of each tax payer receives defaults; any further
                // domiciles are left as they are.
                var leadingDomicile = taxPayerLeading.Domiciles.FirstOrDefault();
                if(leadingDomicile != null)
                {
                    SetDomicileDefaultValues(leadingDomicile, true);
                }
                // Runs after the leading domicile got its defaults, so a second tax payer cloned
                // from the leading one is taken from already-filled values.
                AddSecondTaxPayer(exchanger.CurrentPartnership, variant);
                if(variant.TaxPayerSecond != null)
                {
                    // Also applies when the variant already had a second tax payer, since
                    // AddSecondTaxPayer only creates one when none exists.
                    variant.TaxPayerSecond.DenominationLeading = exchanger.CurrentDenominationSecond;
                    // Once a second tax payer exists, its own DenominationLeading carries the
                    // second denomination, so the leading tax payer's copy is cleared;
                    // WriteExchangeObject reads it back from there.
                    taxPayerLeading.DenominationSecond = null;
                    var secondDomicile = variant.TaxPayerSecond.Domiciles.FirstOrDefault();
                    if(secondDomicile != null)
                    {
                        SetDomicileDefaultValues(secondDomicile, false);
                    }
                }
            }
        }

        /// <summary>
        /// assigns exchange members to new values from calculation object, calls reset of exchange object within
        /// </summary>
        /// <param name="family">contains new family</param>
        /// <param name="setIfNull">set object to empty object if true (otherwise nothing happens)</param>
        public void ResetExchangeObject(Family family, bool setIfNull)
        {
            // Without a registered module the null-conditional call does nothing.
            module?.ResetExchangeObject(family, setIfNull);
        }

        /// <summary>
        /// resets exchange object, because following calculations base on familie members number
        /// </summary>
        /// <param name="variant">providence capital variant element</param>
        /// <exception cref="ArgumentNullException">locality of variant</exception>
        public void WriteExchangeObject(ProvidenceCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            if (exchanger == null)
            {
                return;
            }
            // Clearing first means any field not written below, such as year and canton when the
            // leading tax payer has no domicile, ends up cleared instead of keeping an older
            // value.
            exchanger.ClearValues();

            // Unlike LoadDefaultValues, the family is stored by reference, not cloned.
            exchanger.Family = variant.Family;
            exchanger.CurrentPartnership = variant.Partnership;
            var taxPayerLeading = variant.TaxPayerLeading;
            exchanger.CurrentDenominationLeading = taxPayerLeading.DenominationLeading;
            var leadingDomicile = taxPayerLeading.Domiciles.FirstOrDefault();
            if(leadingDomicile == null)
            {
                return;
            }
            exchanger.CurrentYear = leadingDomicile.Year;
            exchanger.CurrentCanton = leadingDomicile.DomicileData.Canton;
            exchanger.CurrentMunicipality = leadingDomicile.DomicileData.Municipality;
            exchanger.CurrentChildrenCountLeading = leadingDomicile.ChildrenCount;
            exchanger.CurrentChildrenResponsibilityLeading = leadingDomicile.ChildrenResponsibility;
            exchanger.CurrentParishLeading = leadingDomicile.DomicileData.ParishLeading;
            // Without a second tax payer, the second-person values come from the leading side:
            // children count and responsibility repeat the leading ones, and the second parish
            // comes from ParishSecond.
            if(variant.TaxPayerSecond == null)
            {
                exchanger.CurrentChildrenCountSecond = leadingDomicile.ChildrenCount;
                exchanger.CurrentChildrenResponsibilitySecond = leadingDomicile.ChildrenResponsibility;
                exchanger.CurrentDenominationSecond = taxPayerLeading.DenominationSecond;
                exchanger.CurrentParishSecond = leadingDomicile.DomicileData.ParishSecond;
                return;
            }
            // The second tax payer's own leading denomination and leading parish become the
            // second-person values, mirroring how LoadDefaultValues writes them; with no second
            // domicile these stay cleared.
            var secondDomicile = variant.TaxPayerSecond.Domiciles.FirstOrDefault();
            if(secondDomicile != null)
            {
                exchanger.CurrentChildrenCountSecond = secondDomicile.ChildrenCount;
                exchanger.CurrentChildrenResponsibilitySecond = secondDomicile.ChildrenResponsibility;
                exchanger.CurrentDenominationSecond = variant.TaxPayerSecond.DenominationLeading;
                exchanger.CurrentParishSecond = secondDomicile.DomicileData.ParishLeading;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// If the exchange partnership is null, the partnership is derived from the variant's
        /// family and partnership; only when that makes a second tax payer active and none exists
        /// is the leading tax payer cloned.
        /// </summary>
        private void AddSecondTaxPayer(PartnershipType? partnershipType, ProvidenceCapitalVariant variant)
        {
            if (SelneRel.TaxCalculation.Calculations.Common.CommonHelper.IsSecondTaxPayerActive(partnershipType ?? SelneRel.TaxCalculation.Calculations.Common.CommonHelper.GetPartnership(variant.Family, variant.Partnership)) && variant.TaxPayerSecond == null)
            {
                variant.TaxPayerSecond = Repository.Instance.ProvidenceCapitalVariants.CloneProvidencecapitalTaxPayer(
                    variant.TaxPayerLeading);
                // Cleared so the clone does not repeat the leading tax payer's description;
                // AssignedPersons marks it as the second person.
                variant.TaxPayerSecond.Description = null;
                variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
            }
        }

        /// <summary>
        /// Year, canton and municipality are shared by both tax payers; forLeading only picks
        /// children count, children responsibility and leading parish, while ParishSecond always
        /// takes the second parish.
        /// </summary>
        private void SetDomicileDefaultValues(ProvidenceCapitalDomicile domicile, bool forLeading)
        {
            if (exchanger != null)
            {
                domicile.Year = exchanger.CurrentYear;
                domicile.ChildrenCount = forLeading ? exchanger.CurrentChildrenCountLeading : exchanger.CurrentChildrenCountSecond;
                domicile.ChildrenResponsibility = forLeading ? exchanger.CurrentChildrenResponsibilityLeading : exchanger.CurrentChildrenResponsibilitySecond;
                domicile.DomicileData.Canton = exchanger.CurrentCanton;
                domicile.DomicileData.Municipality = exchanger.CurrentMunicipality;
                domicile.DomicileData.ParishLeading = forLeading ? exchanger.CurrentParishLeading : exchanger.CurrentParishSecond;
                domicile.DomicileData.ParishSecond = exchanger.CurrentParishSecond;
            }
        }

        #endregion

        /// <summary>
        /// Backing field for Instance; null until the first read.
        /// </summary>
        private static ExchangeAndDefaultValues instance;
    }
}
