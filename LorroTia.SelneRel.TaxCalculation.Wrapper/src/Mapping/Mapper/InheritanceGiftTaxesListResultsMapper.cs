/*
 * Builds the business-object result for one municipality's inheritance, gift and real-estate
 * transfer taxes from the VelbeVik TaxesGiftHeritageRealEstateResults. The two nested results are
 * delegated to their own mappers, each writing into a freshly created target object. The canton
 * short name is then turned into the business canton value by CantonMapper, and the location and
 * total figures are copied directly.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using VelbeVik.Interface;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The first type argument is the business list result and the second is the VelbeVik source.
    /// </summary>
    internal class InheritanceGiftTaxesListResultsMapper : Mapper <InheritanceGiftTaxesListResult, TaxesGiftHeritageRealEstateResults>
    {
        #region Singleton

        private static InheritanceGiftTaxesListResultsMapper _instance;

        private InheritanceGiftTaxesListResultsMapper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static InheritanceGiftTaxesListResultsMapper Instance
        {
            get { return _instance ?? (_instance = new InheritanceGiftTaxesListResultsMapper()); }
        }

        #endregion

        /// <summary>
        /// Performs mapping from <see cref="TaxesGiftHeritageRealEstateResults" /> to <see cref="InheritanceGiftTaxesListResult" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.ArgumentNullException">source
        /// or
        /// target</exception>
        protected override void Perform(TaxesGiftHeritageRealEstateResults source, InheritanceGiftTaxesListResult target)
        {
            // A null source or target throws ArgumentNullException before any nested mapping
            // starts.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            
            // A new result object is assigned before mapping, so a previous nested result on the
            // target is replaced. The nested mapper, which rejects a null target, therefore always
            // receives one.
            target.InheritanceGiftTaxes = new InheritanceGiftTaxesResult();
            InheritanceGiftTaxesResultsMapper.Instance.Map(source.TaxesGiftHeritage, target.InheritanceGiftTaxes);

            // The same pattern applies to the real-estate sale transfer taxes, which are handed to
            // RealestateSaleTransferTaxesResultsMapper.
            target.RealestateSaleTransferTaxes = new BusinessObjects.RealestateGain.RealestateSaleTransferTaxesResult();
            RealestateSaleTransferTaxesResultsMapper.Instance.Map(source.TaxesRealEstateTransfer, target.RealestateSaleTransferTaxes);

            // CantonMapper parses the short name case-insensitively into a CantonType. A name it
            // cannot parse is logged and thrown as UndefinedCantonException, by which point the
            // nested results are already set.
            target.Canton = CantonMapper.Instance.Map(source.ShortnameCanton);
            // The municipality name, FsoNumber and capital flag identify the entry; the totals
            // after them are copied, not summed from the nested results.
            target.Municipality = source.NameMunicipality;
            target.FsoNumber = source.FsoNumber;
            target.IsCapital = source.IsCapital;
            target.DiffTaxes = source.DiffTaxes;
            target.TotalTaxes = source.TotalTaxes;
            target.TotalTaxesCanton = source.TotalTaxesCanton;
            target.TotalTaxesMunicipality = source.TotalTaxesMunicipality;
        }

        /// <summary>
        /// Performs mapping from <see cref="InheritanceGiftTaxesListResult" /> to <see cref="TaxesGiftHeritageRealEstateResults" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(InheritanceGiftTaxesListResult source, TaxesGiftHeritageRealEstateResults target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException("public overrride TaxesGiftHeritageResults Map(InheritanceGiftTaxesResult item)");
        }
    }
}
