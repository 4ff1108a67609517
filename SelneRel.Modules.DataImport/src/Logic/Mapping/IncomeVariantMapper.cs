/*
 * Copies an income variant's partnership, year and description between the import data model and
 * the business object, in both directions. Partnership is nullable and goes through
 * PartnershipTypeConverter only when set; Year and Description are copied directly. A null
 * argument throws ArgumentNullException before any property is written.
 */
using System;

using LorroTia.SelneRel.BusinessObjects;

using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System.Threading;

    internal class IncomeVariantMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<IncomeVariantMapper> LazyInstance = new Lazy<IncomeVariantMapper>(() => { return new IncomeVariantMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private IncomeVariantMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static IncomeVariantMapper Instance
        {
            // With PublicationOnly, callers racing on first access may each build an instance, but
            // all of them get the one that was stored. The class has no fields, so the instances
            // are interchangeable.
            get { return LazyInstance.Value; }
        }

        public void Map(DataModel.IncomeVariant source, BusinessObjects.IncomeVariant target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // An empty partnership stays null instead of being converted. The explicit nullable
            // cast lets the conditional combine the converter result with null.
            target.Partnership = source.Partnership.HasValue
                                     ? (BusinessObjects.PartnershipType?)PartnershipTypeConverter.Instance.Convert(source.Partnership.Value)
                                     : null;
            target.Year = source.Year;
            target.Description = source.Description;
        }

        public void Map(BusinessObjects.IncomeVariant source, DataModel.IncomeVariant target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // For a nullable value, != null is the same test as HasValue in the import overload,
            // so both directions treat an empty partnership alike.
            target.Partnership = source.Partnership != null
                                     ? (LorroTia.SelneRel.Modules.DataImport.DataModel.PartnershipType?)
                                       PartnershipTypeConverter.Instance.Convert(source.Partnership.Value)
                                     : null;
            target.Year = source.Year;
            target.Description = source.Description;
        }
    }
}
