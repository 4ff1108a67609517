/*
 * Copies pension and annuity amounts for the leading and second person between the import data
 * model and the business-object model. Each direction writes ten properties, five pension kinds
 * for each of two persons, all by direct assignment with no converter or arithmetic. Each overload
 * throws ArgumentNullException for a null source or target before touching target. Both overloads
 * are used through the lazily created Instance.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailPensionMapper
    {
        /// <summary>
        /// With PublicationOnly, concurrent first callers may each create an instance, yet all of
        /// them receive the same published one. The empty constructor makes the extra construction
        /// cheap.
        /// </summary>
        private static readonly Lazy<IncomeDetailPensionMapper> LazyInstance =
          new(() => new IncomeDetailPensionMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailPensionMapper Instance => LazyInstance.Value;

        private IncomeDetailPensionMapper()
        {
        }

        public void Map(IncomeDetailPension source, LorroTia.SelneRel.BusinessObjects.IncomeDetailPension target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Leading and Second fields are paired line by line. A new pension kind needs both of
            // its fields added here and in the export overload.
            target.LifeAnnuitiesLeading = source.LifeAnnuitiesLeading;
            target.LifeAnnuitiesSecond = source.LifeAnnuitiesSecond;
            target.LobPension80Leading = source.LobPension80Leading;
            target.LobPension80Second = source.LobPension80Second;
            target.LobPensionLeading = source.LobPensionLeading;
            target.LobPensionSecond = source.LobPensionSecond;
            target.OasiPensionLeading = source.OasiPensionLeading;
            target.OasiPensionSecond = source.OasiPensionSecond;
            target.OtherPensionLeading = source.OtherPensionLeading;
            target.OtherPensionSecond = source.OtherPensionSecond;
        }

        /// <summary>
        /// Export direction, with the same ten assignments in the same order as the import
        /// overload.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailPension source, IncomeDetailPension target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.LifeAnnuitiesLeading = source.LifeAnnuitiesLeading;
            target.LifeAnnuitiesSecond = source.LifeAnnuitiesSecond;
            target.LobPension80Leading = source.LobPension80Leading;
            target.LobPension80Second = source.LobPension80Second;
            target.LobPensionLeading = source.LobPensionLeading;
            target.LobPensionSecond = source.LobPensionSecond;
            target.OasiPensionLeading = source.OasiPensionLeading;
            target.OasiPensionSecond = source.OasiPensionSecond;
            target.OtherPensionLeading = source.OtherPensionLeading;
            target.OtherPensionSecond = source.OtherPensionSecond;
        }
    }
}
