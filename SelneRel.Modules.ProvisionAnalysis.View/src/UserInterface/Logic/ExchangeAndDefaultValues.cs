/*
 * Moves analysis data between a ProvisionVariant and the exchange object of the registered
 * DataExchangeModule. LoadDefaultValues and LoadDomicileDataDefaultValues copy into the variant,
 * and WriteExchangeObject copies out. A single lazily created instance looks up the module once,
 * in its constructor. If no module was registered at that moment, every load, write and reset does
 * nothing.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic
{
    class ExchangeAndDefaultValues
    {

        private readonly DataExchangeObject exchanger;
        private readonly DataExchangeModule module;

        /// <summary>
        /// Set on the first read of Instance and kept afterwards, so the module lookup in the
        /// constructor happens only once.
        /// </summary>
        private static ExchangeAndDefaultValues instance;

        public static ExchangeAndDefaultValues Instance
        {
            get
            {
                return instance ?? (instance = new ExchangeAndDefaultValues());
            }
        }

        private ExchangeAndDefaultValues()
        {
            // exchanger stays null when no module is found; every public method checks it, or
            // checks module, before doing anything.
            module = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>();
            if (module != null)
            {
                exchanger = module.ExchangeObject;
            }
        }

        /// <summary>
        /// Throws on a null variant even when there is no exchanger. With an exchanger, it sets the
        /// analysis date to 1 January of the current year and copies the domicile fields. The
        /// family goes through FamilyHelper.CloneFamily when the exchanger has one; otherwise the
        /// variant keeps its own family.
        /// </summary>
        public void LoadDefaultValues(ProvisionVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger != null)
            {
                variant.DateOfAnalysis = new DateTime(DateTime.Today.Year, 1, 1);
                LoadDomicileData(variant);

                Family family = (exchanger.Family != null) ?
                    Repository.Instance.FamilyHelper.CloneFamily(exchanger.Family) :
                    variant.Family
                    ;

                // Unmarried and Single are one stored partnership since migration 109, so the
                // replacement keeps Single.
                if (family.Partnership == PartnershipType.Single)
                {
                    family.Partnership = PartnershipType.Single;
                }
                variant.Family = family;
            }
        }

        /// <summary>
        /// Copies only the domicile fields and leaves the analysis date and family untouched,
        /// unlike LoadDefaultValues.
        /// </summary>
        public void LoadDomicileDataDefaultValues(ProvisionVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger != null)
            {
                LoadDomicileData(variant);
            }
        }

        /// <summary>
        /// Assumes exchanger is not null; both callers check it first.
        /// </summary>
        private void LoadDomicileData(ProvisionVariant variant)
        {
            variant.DomicileData.Canton = exchanger.CurrentCanton;
            variant.DomicileData.Municipality = exchanger.CurrentMunicipality;
            variant.DomicileData.ParishLeading = exchanger.CurrentParishLeading;
            variant.DomicileData.ParishSecond = exchanger.CurrentParishSecond;
        }

        /// <summary>
        /// Passes the call to the module and does nothing when no module was found.
        /// </summary>
        public void ResetExchangeObject(Family family, bool setIfNull)
        {
            module?.ResetExchangeObject(family, setIfNull);
        }

        /// <summary>
        /// ClearValues runs before the fields are set. Only the year of DateOfAnalysis goes across,
        /// and CurrentYear is not read back by either load method.
        /// </summary>
        public void WriteExchangeObject(ProvisionVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger != null)
            {
                exchanger.ClearValues();
                exchanger.CurrentYear = variant.DateOfAnalysis.Year;
                exchanger.CurrentCanton = variant.DomicileData.Canton;
                exchanger.CurrentMunicipality = variant.DomicileData.Municipality;
                exchanger.CurrentParishLeading = variant.DomicileData.ParishLeading;
                exchanger.CurrentParishSecond = variant.DomicileData.ParishSecond;
                exchanger.Family = variant.Family;
            }
        }
    }
}
