using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Logic
{
    /// <summary>
    /// Sets the default values of a new inheritance and gift variant (tax year and place) from the data
    /// exchange object, and resets that object.
    /// </summary>
    /// <remarks>
    /// Singleton created on first use; the DataExchangeObject is fetched at that time.
    /// </remarks>
    internal class ExchangeAndDefaultValues
    {
        private static ExchangeAndDefaultValues instance;

        private readonly DataExchangeObject exchanger;

        private readonly DataExchangeModule module;

        private ExchangeAndDefaultValues()
        {
            module = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>();
            if (module != null)
            {
                exchanger = module.ExchangeObject;
            }
        }

        public static ExchangeAndDefaultValues Instance => instance ?? (instance = new ExchangeAndDefaultValues());

        /// <summary>
        /// Assigns the tax year, canton and municipality of the exchange object to the variant.
        /// </summary>
        public void LoadDefaultValues(InheritanceGiftVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger == null)
            {
                return;
            }

            variant.Year = exchanger.CurrentYear;
            variant.Canton = exchanger.CurrentCanton;
            variant.Municipality = exchanger.CurrentMunicipality;
        }

        /// <summary>
        /// Clears the exchange object; its family is kept.
        /// </summary>
        public void ResetExchangeObject()
        {
            module?.ResetExchangeObject(null, false);
        }
    }
}
