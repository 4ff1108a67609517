/*
 * Copies domicile data between the import data model and the business object, in both directions.
 * The foreign-country flag is turned into a nullable country and back, the canton goes through
 * CantonTypeConverter, and a missing zip code becomes 0. The mapper holds no state and is reached
 * through a lazily built single instance.
 */
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

    internal class IncomeDomicileDataMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<IncomeDomicileDataMapper> LazyInstance =
            new Lazy<IncomeDomicileDataMapper>(() => { return new IncomeDomicileDataMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private IncomeDomicileDataMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static IncomeDomicileDataMapper Instance => LazyInstance.Value;

        public void Map(DataModel.DomicileData source, BusinessObjects.DomicileData target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A true IsForeignCountry becomes CountryType.Che and false becomes null, so the
            // business object carries a country only when the flag is set.
            target.Country = source.IsForeignCountry ? BusinessObjects.CountryType.Che : (BusinessObjects.CountryType?)null;
            // Canton and Municipality are written only when a canton is present. With a null
            // canton, both target properties keep their earlier values.
            if (source.Canton != null)
            {
                target.Canton = CantonTypeConverter.Instance.Convert(source.Canton.Value);
                target.Municipality = source.Municipality;
            }

            target.ZipCode = source.ZipCode ?? 0;
            target.City = source.City;

            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
        }

        public void Map(BusinessObjects.DomicileData source, DataModel.DomicileData target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Any non-null Country, not only Che, sets the flag. A set flag therefore round-trips
            // as Che and then back to true.
            target.IsForeignCountry = (source.Country != null);
            // In this direction the canton is passed to the converter as it stands, without the
            // presence check used by the import overload.
            target.Canton = CantonTypeConverter.Instance.Convert(source.Canton);
            target.Municipality = source.Municipality;
            target.ZipCode = source.ZipCode;
            target.City = source.City;

            target.ParishLeading = source.ParishLeading;
            target.ParishSecond = source.ParishSecond;
        }
    }
}
