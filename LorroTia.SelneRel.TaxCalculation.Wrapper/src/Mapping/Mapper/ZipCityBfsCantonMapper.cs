/*
 * Fills a ZipCityBfsCanton business object from a VelbeVik ZipCity entry. Perform rejects a null
 * source or target, copies Zip, City and Bfs, and resolves the canton short name through the
 * shared CantonMapper. The mapper itself is created on first access and reused.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;

    internal class ZipCityBfsCantonMapper : Mapper<BusinessObjects.Common.ZipCityBfsCanton, VelbeVik.Interface.BusinessObjects.ZipCity>
    {
        private static ZipCityBfsCantonMapper _instance;

        private ZipCityBfsCantonMapper()
        {
        }

        public static ZipCityBfsCantonMapper Instance
        {
            // Lazily creates the single mapper; the private constructor leaves this getter as the
            // only source of instances.
            get { return _instance ?? (_instance = new ZipCityBfsCantonMapper()); }
        }

        protected override void Perform(VelbeVik.Interface.BusinessObjects.ZipCity source, BusinessObjects.Common.ZipCityBfsCanton target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Zip = source.Zip;
            target.City = source.City;
            target.Bfs = source.Bfs;
            // The canton is the only field that needs conversion; the others are copied unchanged.
            target.Canton = CantonMapper.Instance.Map(source.CantonShortName);
        }

        protected override void Perform(BusinessObjects.Common.ZipCityBfsCanton source, VelbeVik.Interface.BusinessObjects.ZipCity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(@" public override IZipCity Map(ZipCityBfsCanton item) ");
        }
    }
}
