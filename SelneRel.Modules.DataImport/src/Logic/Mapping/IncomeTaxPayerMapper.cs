/*
 * Copies tax payer details between the import data model and the business object, in both
 * directions. Each nullable enum goes through its own converter only when it has a value; an empty
 * one stays null in the target rather than taking a default. The data model's Tariff and the
 * business object's TariffFederation carry the same value under different names. Both overloads
 * reject null arguments before writing, and the singleton holds no state.
 */
using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System.Threading;

    internal class IncomeTaxPayerMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<IncomeTaxPayerMapper> LazyInstance =
            new Lazy<IncomeTaxPayerMapper>(() => { return new IncomeTaxPayerMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private IncomeTaxPayerMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static IncomeTaxPayerMapper Instance
        {
            get { return LazyInstance.Value; }
        }

        /// <summary>
        /// Import direction: every listed target property is overwritten, with null where the
        /// source is empty, so earlier target values are not kept.
        /// </summary>
        public void Map(DataModel.IncomeTaxPayer source, BusinessObjects.IncomeTaxPayer target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.ChildrenCount = source.ChildrenCount;
            // The cast to the nullable business enum gives the conditional expression a single
            // type, since its other branch is null.
            target.ChildrenResponsibility = source.ChildrenResponsibility.HasValue
                ? (BusinessObjects.ChildrenResponsibilityType?)ChildrenResponsibilityTypeConverter.Instance.Convert(source.ChildrenResponsibility.Value)
                : null;
            target.DenominationLeading = source.DenominationLeading.HasValue
                ? (BusinessObjects.DenominationType?)DenominationTypeConverter.Instance.Convert(source.DenominationLeading.Value)
                : null;
            target.DenominationSecond = source.DenominationSecond.HasValue
                ? (BusinessObjects.DenominationType?)DenominationTypeConverter.Instance.Convert(source.DenominationSecond.Value)
                : null;
            target.Description = source.Description;
            // Tariff is the only source for TariffFederation, and a Tariff of null clears
            // TariffFederation.
            target.TariffFederation = source.Tariff.HasValue ? (BusinessObjects.TariffType?)TariffTypeConverter.Instance.Convert(source.Tariff.Value) : null;
        }

        public void Map(BusinessObjects.IncomeTaxPayer source, DataModel.IncomeTaxPayer target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.ChildrenCount = source.ChildrenCount;
            target.ChildrenResponsibility = source.ChildrenResponsibility.HasValue
                ? (DataModel.ChildrenResponsibilityType?)ChildrenResponsibilityTypeConverter.Instance.Convert(source.ChildrenResponsibility.Value)
                : null;
            target.DenominationLeading = source.DenominationLeading.HasValue
                ? (DataModel.DenominationType?)DenominationTypeConverter.Instance.Convert(source.DenominationLeading.Value)
                : null;
            target.DenominationSecond = source.DenominationSecond.HasValue
                ? (DataModel.DenominationType?)DenominationTypeConverter.Instance.Convert(source.DenominationSecond.Value)
                : null;
            target.Description = source.Description;
            // Mirrors the tariff line of the import overload, with TariffFederation feeding the
            // data model's Tariff.
            target.Tariff = source.TariffFederation.HasValue ? (DataModel.TariffType?)TariffTypeConverter.Instance.Convert(source.TariffFederation.Value) : null;
        }
    }
}
