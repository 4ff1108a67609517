/*
 * Copies third-party child care costs and the responsibility between the import data model and the
 * business object. Effective costs pass through directly. The responsibility goes through
 * ChildrenResponsibilityTypeConverter, and a null value is replaced by a default before
 * conversion; the two directions use different defaults.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System;
    using System.Threading;

    using DataModel;
    using EnumConverter;

    internal class ThirdPartyChildCareMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<ThirdPartyChildCareMapper> lazyInstance = new Lazy<ThirdPartyChildCareMapper>(() => { return new ThirdPartyChildCareMapper(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private ThirdPartyChildCareMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static ThirdPartyChildCareMapper Instance
        {
            get { return lazyInstance.Value; }
        }

        public void Map(DataModel.ThirdPartyChildCare source, BusinessObjects.IncomeDetailThirdPartyChildCare target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.EffectiveCosts = source.EffectiveCosts;
            // Unqualified ChildrenResponsibilityType resolves to the data model enum, because the
            // namespace-level using of DataModel is searched before the file-level using of
            // BusinessObjects. A null responsibility becomes None before conversion.
            target.Responsibility = ChildrenResponsibilityTypeConverter.Instance.Convert(source.Responsibility == null ? ChildrenResponsibilityType.None : (ChildrenResponsibilityType)source.Responsibility);
        }

        public void Map(BusinessObjects.IncomeDetailThirdPartyChildCare source, DataModel.ThirdPartyChildCare target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.EffectiveCosts = source.EffectiveCosts;
            // In this direction a null responsibility becomes Full rather than None, so an empty
            // value reaches the data model as the converted Full value.
            target.Responsibility = ChildrenResponsibilityTypeConverter.Instance.Convert(source.Responsibility == null ? BusinessObjects.ChildrenResponsibilityType.Full : source.Responsibility.Value);
        }
    }
}
