using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic
{
    /// <summary>
    /// Acts as interface between the real estate sale variant and the values of the data exchange object
    /// (family, partnership, denominations and the place of the first domicile), both ways.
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
        /// Assigns the default values of the exchange object to a new real estate sale variant.
        /// </summary>
        public void LoadDefaultValues(RealestateSaleVariant variant)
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
            if (exchanger.CurrentPartnership != null)
            {
                variant.RealEstatePartnership = RGLogic.ConvertPartnership(exchanger.CurrentPartnership.Value);
            }

            var taxPayerLeading = variant.TaxPayerLeading;
            if (taxPayerLeading == null)
            {
                return;
            }

            taxPayerLeading.DenominationLeading = exchanger.CurrentDenominationLeading;
            var leadingDomicile = taxPayerLeading.Domiciles?.FirstOrDefault();
            if (leadingDomicile != null)
            {
                leadingDomicile.DomicileData.Canton = exchanger.CurrentCanton;
                leadingDomicile.DomicileData.Municipality = exchanger.CurrentMunicipality;
                leadingDomicile.DomicileData.ParishLeading = exchanger.CurrentParishLeading;
                leadingDomicile.DomicileData.ParishSecond = exchanger.CurrentParishSecond;
            }
        }

        /// <summary>
        /// Resets the exchange object to the given family.
        /// </summary>
        public void ResetExchangeObject(Family family, bool setIfNull)
        {
            module?.ResetExchangeObject(family, setIfNull);
        }

        /// <summary>
        /// Writes the values of the variant into the exchange object, after clearing it.
        /// </summary>
        public void WriteExchangeObject(RealestateSaleVariant variant)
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
            if (variant.RealEstatePartnership != null)
            {
                exchanger.CurrentPartnership = RGLogic.ConvertRealEstatePartnership(variant.RealEstatePartnership.Value);
            }

            var taxPayerLeading = variant.TaxPayerLeading;
            if (taxPayerLeading == null)
            {
                return;
            }

            exchanger.CurrentDenominationLeading = taxPayerLeading.DenominationLeading;
            exchanger.CurrentDenominationSecond = variant.TaxPayerSecond?.DenominationLeading;
            var leadingDomicile = taxPayerLeading.Domiciles?.FirstOrDefault();
            if (leadingDomicile == null)
            {
                return;
            }

            exchanger.CurrentCanton = leadingDomicile.DomicileData.Canton;
            exchanger.CurrentMunicipality = leadingDomicile.DomicileData.Municipality;
            exchanger.CurrentParishLeading = leadingDomicile.DomicileData.ParishLeading;
            exchanger.CurrentParishSecond = leadingDomicile.DomicileData.ParishSecond;
        }
    }
}
