/*
 * Fills the wrapper's TaxCoefficient from the VelbeVik interface coefficient. The factor and the
 * percent flag are copied unchanged, and the status is translated by
 * CoefficientStatusTypeConverter.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class TaxCoefficientMapper : Mapper<TaxCoefficient, VelbeVik.Interface.TaxCoefficient>
    {
        #region Fields

        private static TaxCoefficientMapper instance;

        #endregion

        #region Constructors

        private TaxCoefficientMapper()
        {
        }

        #endregion

        #region Properties

        public static TaxCoefficientMapper Instance
        {
            // Creates the mapper on first use and hands out that same object afterwards.
            get { return instance ?? (instance = new TaxCoefficientMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Engine-to-business direction.
        /// </summary>
        protected override void Perform(VelbeVik.Interface.TaxCoefficient source, TaxCoefficient target)
        {
            // Both arguments are required, and a null one throws ArgumentNullException.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Factor = source.Factor;
            target.IsPercent = source.IsPercent;
            // Status is passed through the shared CoefficientStatusTypeConverter instance, and
            // whatever that returns is stored on the target.
            target.Status = CoefficientStatusTypeConverter.Instance.Convert(source.Status);
        }

        protected override void Perform(TaxCoefficient source, VelbeVik.Interface.TaxCoefficient target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            throw new NotImplementedException(" Perform(TaxCoefficient source, VelbeVik.Interface.TaxCoefficient target) ");
        }

        #endregion
    }
}
