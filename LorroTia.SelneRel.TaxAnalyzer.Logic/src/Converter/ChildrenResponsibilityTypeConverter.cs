/*
 * Translates in both directions between the business-object ChildrenResponsibilityType and the
 * VelbeVik EnmChildrensRespons enum, through one shared ConverterBase instance. Each direction is
 * a switch over three members: PartnerWho pairs with PartnerWithChildren, Partner with Partner,
 * and WhoWithout with WithoutChildren. Any other value throws.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    public class ChildrenResponsibilityTypeConverter : ConverterBase<ChildrenResponsibilityType, EnmChildrensRespons>
    {
        private static ChildrenResponsibilityTypeConverter instance;
        /// <summary>
        /// The first read that finds the field null creates the converter, and later reads return
        /// that stored object, so ConverterFactory and the persisters share it.
        /// </summary>
        public static ChildrenResponsibilityTypeConverter Instance
        {
            get
            {
                if (instance == null)
                    instance = new ChildrenResponsibilityTypeConverter();

                return instance;
            }
        }

        protected override ChildrenResponsibilityType Convert(EnmChildrensRespons value)
        {
            switch (value)
            {
                case EnmChildrensRespons.PartnerWho:
                    return LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.PartnerWithChildren;
                case EnmChildrensRespons.Partner:
                    return LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Partner;
                case EnmChildrensRespons.WhoWithout:
                    return LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.WithoutChildren;
                // Any value other than the three above ends up here, such as an integer cast to
                // the enum, and throws an ArgumentException that names the target type and the raw
                // value.
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(ChildrenResponsibilityType)}' for value '{value}'");
            }
        }

        protected override EnmChildrensRespons Convert(ChildrenResponsibilityType value)
        {
            // This switch mirrors the one above, so for the three mapped members a value converted
            // one way and back comes out unchanged.
            switch (value)
            {
                case LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.PartnerWithChildren:
                    return EnmChildrensRespons.PartnerWho;
                case LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Partner:
                    return EnmChildrensRespons.Partner;
                case LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.WithoutChildren:
                    return EnmChildrensRespons.WhoWithout;
                default:
                    throw new ArgumentException($@"Cannot find '{nameof(EnmChildrensRespons)}' for value '{value}'");
            }
        }
    }
}
