/*
 * Carries values between the income/asset modules through the exchange object of the registered
 * DataExchangeModule, and fills new income variants with defaults from it. A lazily created
 * singleton looks up the module once. If no module is registered, module and exchanger stay null
 * and every method does nothing beyond its null-argument check. LoadDefaultValues reads from the
 * exchange object into a variant, using LoadDefaultDomicileValues for each domicile it prepares,
 * while WriteExchangeObject works the other way: it clears the exchange object and stores the
 * variant's current values.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;
using System.Linq;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic
{
    /// <summary>
    /// Klasse für den Austausch von Werten zwischen den gleichartigen Modulen
    /// (Einkommen-Vermoegen abzugsschwer sowie einfach)
    /// und Standardwerte für den Fall, dass die Werte noch nicht ausgetauscht sind.
    /// </summary>
    internal class ExchangeAndDefaultValues
    {
        /// <summary>
        /// Data exchange object
        /// </summary>
        private readonly DataExchangeObject exchanger;

        /// <summary>
        /// Referenz auf das Datenaustauschmodul
        /// </summary>
        private readonly DataExchangeModule module;

        /// <summary>
        /// Singleton-Instanz
        /// </summary>
        private static ExchangeAndDefaultValues instance;

        /// <summary>
        /// Gibt die Singleton-Instanz zurück
        /// </summary>
        public static ExchangeAndDefaultValues Instance
        {
            // Created on first access without locking. The module lookup in the constructor
            // therefore reflects the registry at that moment, and this cached instance does not
            // pick up a module registered later.
            get { return instance ?? (instance = new ExchangeAndDefaultValues()); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeAndDefaultValues"/> class.
        /// </summary>
        private ExchangeAndDefaultValues()
        {
            // The result may be null, and exchanger is read only when a module exists.
            module = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>();
            if (module != null)
                exchanger = module.ExchangeObject;
        }

        /// <summary>
        /// Lädt die Standardwerte aus dem Exchange-Object in die Variante
        /// </summary>
        /// <param name="variant">Einkommensvariante</param>
        public void LoadDefaultValues(IncomeVariant variant)
        {
            // The argument check runs before the exchanger check, so a null variant throws even
            // when no exchange module is present.
            if (variant == null)
                throw new ArgumentNullException("variant");

            if (exchanger != null)
            {
                variant.Year = exchanger.CurrentYear;

                // The variant receives the result of CloneFamily rather than the exchange object's
                // own Family instance, and a null family stays null.
                variant.Family = exchanger.Family != null ? Repository.Instance.FamilyHelper.CloneFamily(exchanger.Family) : null;

                var leadingTaxpayer = variant.TaxPayerLeading;
                // A family and the partnership/children/denomination fields are treated as
                // alternatives. With a family these fields are cleared on the leading taxpayer;
                // without one they are taken from the exchanger.
                if (variant.Family != null)
                {
                    variant.Partnership = null;
                    leadingTaxpayer.ChildrenCount = null;
                    leadingTaxpayer.ChildrenResponsibility = null;
                    leadingTaxpayer.DenominationLeading = null;
                    leadingTaxpayer.DenominationSecond = null;
                }
                else
                {
                    variant.Partnership = exchanger.CurrentPartnership;
                    leadingTaxpayer.ChildrenCount = exchanger.CurrentChildrenCountLeading;
                    leadingTaxpayer.ChildrenResponsibility = exchanger.CurrentChildrenResponsibilityLeading;
                    leadingTaxpayer.DenominationLeading = exchanger.CurrentDenominationLeading;
                    leadingTaxpayer.DenominationSecond = exchanger.CurrentDenominationSecond;
                }
                // Depends on Family and Partnership having been set just above, so this line must
                // stay after that branch.
                leadingTaxpayer.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(variant.Family, variant.Partnership);

                // Requires the leading taxpayer to have at least one domicile; an empty list
                // throws here.
                LoadDefaultDomicileValues(leadingTaxpayer.Domiciles[0]);

                // A second taxpayer is created only when the partnership marks one as active and
                // the variant has none yet. An existing second taxpayer is left untouched.
                if (CommonHelper.IsSecondTaxPayerActive(CommonHelper.GetPartnership(variant.Family, variant.Partnership)) && variant.TaxPayerSecond == null)
                {
                    // Cleared before cloning so the copy does not carry it; the value the second
                    // taxpayer needs is kept in a local beforehand.
                    var denominationSecond = leadingTaxpayer.DenominationSecond;
                    leadingTaxpayer.DenominationSecond = null;

                    variant.TaxPayerSecond = Repository.Instance.IncomeVariants.CloneIncomeTaxPayer(leadingTaxpayer);                    
                    var secondTaxPayer = variant.TaxPayerSecond;
                    // The clone is recast as the second person: its own leading denomination
                    // becomes the value that was the leading taxpayer's second denomination.
                    secondTaxPayer.Description = null;
                    secondTaxPayer.AssignedPersons = AssignedPersonsType.Second;
                    secondTaxPayer.DenominationLeading = denominationSecond;
                    secondTaxPayer.DenominationSecond = null;

                    // The income detail lists are emptied so the second taxpayer does not start
                    // with copies of the leading taxpayer's assets, business, corrections, debts
                    // and real estates.
                    var secondTaxPayerDom = variant.TaxPayerSecond.Domiciles.FirstOrDefault(d => d.DomicileType == IncomeDomicileType.Main);
                    if (secondTaxPayerDom != null && secondTaxPayerDom.IncomeDetails != null)
                    {
                        secondTaxPayerDom.IncomeDetails.Assets.Clear();
                        secondTaxPayerDom.IncomeDetails.Business.Clear();
                        secondTaxPayerDom.IncomeDetails.Corrections.Clear();
                        secondTaxPayerDom.IncomeDetails.Debts.Clear();
                        secondTaxPayerDom.IncomeDetails.RealEstates.Clear();
                    }

                    // Needs the clone to have a Main domicile; otherwise secondTaxPayerDom is null
                    // and LoadDefaultDomicileValues throws ArgumentNullException.
                    LoadDefaultDomicileValues(secondTaxPayerDom);
                    // Must follow the call above, which sets ParishLeading to the exchanger's
                    // leading parish. For the second taxpayer the leading slot holds their own
                    // parish, so it is overwritten with CurrentParishSecond.
                    secondTaxPayerDom.DomicileData.ParishLeading = exchanger.CurrentParishSecond;
                }
            }
        }

        /// <summary>
        /// Lädt die Standardwerte in den Domizilen aus dem Exchange-Object
        /// </summary>
        /// <param name="domicile">Domizil Einkommen</param>
        public void LoadDefaultDomicileValues(IncomeDomicile domicile)
        {
            if (domicile == null)
                throw new ArgumentNullException("domicile");

            if (exchanger != null)
            {
                // The domicile period spans the whole exchange year, from 1 January to 31 December
                // of CurrentYear.
                domicile.StartDate = new DateTime(exchanger.CurrentYear, 1, 1);
                domicile.EndDate = new DateTime(exchanger.CurrentYear, 12, 31);

                domicile.DomicileData.Canton = exchanger.CurrentCanton;
                domicile.DomicileData.Municipality = exchanger.CurrentMunicipality;
                domicile.DomicileData.ParishLeading = exchanger.CurrentParishLeading;
                domicile.DomicileData.ParishSecond = exchanger.CurrentParishSecond;
            }
        }

        /// <summary>
        /// Erzeugt ein neues Data-Exchange-Object und verknüpft dieses mit dem 
        /// Anwendungsfall
        /// </summary>
        /// <param name="family">Familie</param>
        /// <param name="setIfNull">true when family should be set also if it is null</param>
        public void ResetExchangeObject(Family family, bool setIfNull)
        {
            // Delegates to the module and does nothing when no DataExchangeModule was found.
            if (module != null)
                module.ResetExchangeObject(family, setIfNull);
        }

        /// <summary>
        /// Löscht die aktuellen Einträge im Datenaustauschobjekt und trägt die
        /// aktuellen Werte ein
        /// </summary>
        /// <param name="variant">Einkommensvariante</param>
        public void WriteExchangeObject(IncomeVariant variant)
        {
            if (variant == null)
                throw new ArgumentNullException("variant");

            if (exchanger != null)
            {
                // Clearing first keeps values from an earlier variant out of the exchange object.
                // Fields not written below, such as the location fields when there is no main
                // domicile, keep whatever ClearValues leaves.
                exchanger.ClearValues();

                exchanger.CurrentYear = variant.Year;
                exchanger.Family = variant.Family;
                exchanger.CurrentPartnership = variant.Partnership;

                var leadingTaxpayer = variant.TaxPayerLeading;
                exchanger.CurrentDenominationLeading = leadingTaxpayer.DenominationLeading;
                exchanger.CurrentChildrenCountLeading = leadingTaxpayer.ChildrenCount;
                exchanger.CurrentChildrenResponsibilityLeading = leadingTaxpayer.ChildrenResponsibility;
                // Uses exchanger.Family, which was assigned from the variant just above, so the
                // assignment order matters.
                if (variant.TaxPayerSecond != null && CommonHelper.IsSecondTaxPayerActive(CommonHelper.GetPartnership(exchanger.Family, variant.Partnership)))
                {
                    // Mirrors LoadDefaultValues: the second taxpayer's own leading denomination is
                    // stored as the exchange object's second denomination.
                    exchanger.CurrentDenominationSecond = variant.TaxPayerSecond.DenominationLeading;
                    exchanger.CurrentChildrenCountSecond = variant.TaxPayerSecond.ChildrenCount;
                    exchanger.CurrentChildrenResponsibilitySecond = variant.TaxPayerSecond.ChildrenResponsibility;
                }
                else
                {
                    // Without an active second taxpayer, the second-person children values are
                    // filled from the leading taxpayer's children count and responsibility.
                    exchanger.CurrentDenominationSecond = leadingTaxpayer.DenominationSecond;
                    exchanger.CurrentChildrenCountSecond = leadingTaxpayer.ChildrenCount;
                    exchanger.CurrentChildrenResponsibilitySecond = leadingTaxpayer.ChildrenResponsibility;
                }

                // Location and period values come from the domicile flagged IsMainTaxDomicile.
                // When none is flagged, canton, municipality, parishes and period are not written.
                var mainDomicile = leadingTaxpayer.Domiciles.FirstOrDefault(dom => dom.IsMainTaxDomicile);
                if (mainDomicile != null)
                {
                    exchanger.CurrentCanton = mainDomicile.DomicileData.Canton;
                    exchanger.CurrentPeriodeStart = mainDomicile.StartDate;
                    exchanger.CurrentPeriodeEnd = mainDomicile.EndDate;
                    exchanger.CurrentMunicipality = mainDomicile.DomicileData.Municipality;
                    exchanger.CurrentParishLeading = mainDomicile.DomicileData.ParishLeading;
                    exchanger.CurrentParishSecond = mainDomicile.DomicileData.ParishSecond;
                }
            }
        }        
    }        
}
