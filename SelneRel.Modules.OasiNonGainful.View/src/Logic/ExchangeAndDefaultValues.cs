using System;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;
using BoOasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic
{
    /// <summary>
    /// Acts as interface between a non-gainful variant and the data exchange object (family, partnership,
    /// year and canton), both ways.
    /// </summary>
    /// <remarks>
    /// Singleton created on first use; the DataExchangeObject is fetched at that time.
    /// </remarks>
    internal class ExchangeAndDefaultValues
    {
        private static ExchangeAndDefaultValues instance;

        private readonly DataExchangeObject exchanger;

        private ExchangeAndDefaultValues()
        {
            exchanger = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>()?.ExchangeObject;
        }

        public static ExchangeAndDefaultValues Instance => instance ?? (instance = new ExchangeAndDefaultValues());

        /// <summary>
        /// Assigns the family (a clone), partnership, year and canton of the exchange object to the variant.
        /// </summary>
        public void LoadDefaultValues(BoOasiNonGainful variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger == null)
            {
                return;
            }

            variant.Family = exchanger.Family != null ? Repository.Instance.FamilyHelper.CloneFamily(exchanger.Family) : null;
            variant.FamilyId = variant.Family?.Id;
            variant.Partnership = exchanger.CurrentPartnership;
            variant.Year = BusinessRules.GetValidCalculationYear(exchanger.CurrentYear);
            variant.CantonLeading = exchanger.CurrentCanton;
        }

        /// <summary>
        /// Writes the values of the variant into the exchange object, after clearing it.
        /// </summary>
        public void WriteExchangeObject(BoOasiNonGainful variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (exchanger == null)
            {
                return;
            }

            exchanger.ClearValues();
            exchanger.Family = variant.Family;
            exchanger.CurrentPartnership = variant.Partnership;
            exchanger.CurrentYear = variant.Year;
            if (variant.CantonLeading != null)
            {
                exchanger.CurrentCanton = variant.CantonLeading.Value;
            }
        }
    }
}
