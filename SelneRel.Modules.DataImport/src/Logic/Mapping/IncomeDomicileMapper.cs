/*
 * Copies income domicile records between the import data model and the business object, in both
 * directions. The domicile type passes through IncomeDomicileTypeConverter, while the dates, the
 * main-domicile flag and the description are copied as they are. Both overloads throw
 * ArgumentNullException before writing anything if either argument is null. The mapper holds no
 * state and is reached through a lazily built single instance.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System;
    using System.Threading;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

    internal class IncomeDomicileMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<IncomeDomicileMapper> LazyInstance =
            new Lazy<IncomeDomicileMapper>(() => { return new IncomeDomicileMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private IncomeDomicileMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static IncomeDomicileMapper Instance => LazyInstance.Value;

        public void Map(DataModel.IncomeDomicile source, BusinessObjects.IncomeDomicile target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // StartDate and EndDate are copied without comparing them, so an end date before the
            // start date passes through unchanged in either direction.
            target.DomicileType = IncomeDomicileTypeConverter.Instance.Convert(source.DomicileType);
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.IsMainTaxDomicile = source.IsMainTaxDomicile;
            target.Description = source.Description;
        }

        public void Map(BusinessObjects.IncomeDomicile source, DataModel.IncomeDomicile target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.DomicileType = IncomeDomicileTypeConverter.Instance.Convert(source.DomicileType);
            target.StartDate = source.StartDate;
            target.EndDate = source.EndDate;
            target.IsMainTaxDomicile = source.IsMainTaxDomicile;
            target.Description = source.Description;
        }
    }
}
