/*
 * Singleton mapper for provision variants between the import data model and the business object.
 * Both overloads only check that neither argument is null, throwing ArgumentNullException
 * otherwise, and copy no properties.
 */
using System;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System.Threading;

    using LorroTia.SelneRel.BusinessObjects.Provision;

    internal class ProvisionVariantMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<ProvisionVariantMapper> LazyInstance = new Lazy<ProvisionVariantMapper>(() => { return new ProvisionVariantMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private ProvisionVariantMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static ProvisionVariantMapper Instance
        {
            get { return LazyInstance.Value; }
        }

        /// <summary>
        /// After the checks pass, the target is left exactly as it was passed in.
        /// </summary>
        public void Map(DataModel.ProvisionVariant source, ProvisionVariant target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
        }

        /// <summary>
        /// Same as the import direction: a call that passes the checks changes nothing on the data
        /// model target.
        /// </summary>
        public void Map(ProvisionVariant source, DataModel.ProvisionVariant target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
        }
    }
}
