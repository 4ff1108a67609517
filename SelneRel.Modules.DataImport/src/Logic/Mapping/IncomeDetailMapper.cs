/*
 * Provides the paired Map entry points between the import data model IncomeDetail and the
 * business-object IncomeDetail through a lazily created shared Instance. Each overload throws
 * ArgumentNullException when source or target is null.
 */
using System;
using System.Threading;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailMapper
    {
        /// <summary>
        /// PublicationOnly may build more than one instance under contention, but Instance returns
        /// only the published one.
        /// </summary>
        private static readonly Lazy<IncomeDetailMapper> LazyInstance =
            new(() => new IncomeDetailMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailMapper Instance => LazyInstance.Value;

        private IncomeDetailMapper()
        {
        }

        public void Map(IncomeDetail source, LorroTia.SelneRel.BusinessObjects.IncomeDetail target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }
        }

        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetail source, IncomeDetail target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
        }
    }
}
