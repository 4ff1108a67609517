/*
 * Maps GenderType to and from the VelbeVik EnmGender enum through a single shared converter object
 * derived from ConverterBase. The two switches are exact mirrors over four members: B pairs with
 * Undefined, and Man, Other and Woman pair with their same-named counterparts. Anything else
 * throws an ArgumentException.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    public class GenderTypeConverter : ConverterBase<GenderType, EnmGender>
    {
        private static GenderTypeConverter instance;

        /// <summary>
        /// Created on the first read that sees a null field and returned on each later read;
        /// ConverterFactory hands this object out for GenderType.
        /// </summary>
        public static GenderTypeConverter Instance
        {
            get
            {
                if (instance == null)
                    instance = new GenderTypeConverter();

                return instance;
            }
        }

        protected override GenderType Convert(EnmGender value)
        {
            switch (value)
            {
                // B is the only member whose name differs between the two sides, and converting
                // Undefined back yields B again.
                case EnmGender.B:
                    return LorroTia.SelneRel.BusinessObjects.GenderType.Undefined;
                case EnmGender.Man:
                    return LorroTia.SelneRel.BusinessObjects.GenderType.Man;
                case EnmGender.Other:
                    return LorroTia.SelneRel.BusinessObjects.GenderType.Other;
                case EnmGender.Woman:
                    return LorroTia.SelneRel.BusinessObjects.GenderType.Woman;
                // Unlisted values, such as an integer cast to EnmGender, end here, and the message
                // names GenderType and the raw value.
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(GenderType)}' for value '{value}'");
            }
        }

        protected override EnmGender Convert(GenderType value)
        {
            switch (value)
            {
                case LorroTia.SelneRel.BusinessObjects.GenderType.Undefined:
                    return EnmGender.B;
                case LorroTia.SelneRel.BusinessObjects.GenderType.Man:
                    return EnmGender.Man;
                case LorroTia.SelneRel.BusinessObjects.GenderType.Other:
                    return EnmGender.Other;
                case LorroTia.SelneRel.BusinessObjects.GenderType.Woman:
                    return EnmGender.Woman;
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(EnmGender)}' for value '{value}'");
            }
        }
    }
}
