/*
 * Converts TariffType to and from the VelbeVik EnmRateTable enum through one shared ConverterBase
 * instance. Only GGL and SGGL are mapped, each to the same-named member on the other side. Any
 * other value raises an ArgumentException.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    public class TariffTypeConverter : ConverterBase<TariffType, EnmRateTable>
    {
        private static TariffTypeConverter instance;
        /// <summary>
        /// Created on the first access that finds the field null, then reused for every later
        /// access.
        /// </summary>
        public static TariffTypeConverter Instance
        {
            get
            {
                if (instance == null)
                    instance = new TariffTypeConverter();

                return instance;
            }
        }

        protected override TariffType Convert(EnmRateTable value)
        {
            switch (value)
            {
                case EnmRateTable.GGL:
                    return LorroTia.SelneRel.BusinessObjects.TariffType.GGL;
                case EnmRateTable.SGGL:
                    return LorroTia.SelneRel.BusinessObjects.TariffType.SGGL;
                // An integer cast to the enum that matches neither listed member falls through
                // here, and its value appears in the message after the target type name.
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(TariffType)}' for value '{value}'");
            }
        }

        protected override EnmRateTable Convert(TariffType value)
        {
            switch (value)
            {
                case LorroTia.SelneRel.BusinessObjects.TariffType.GGL:
                    return EnmRateTable.GGL;
                case LorroTia.SelneRel.BusinessObjects.TariffType.SGGL:
                    return EnmRateTable.SGGL;
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(EnmRateTable)}' for value '{value}'");
            }
        }
    }
}
