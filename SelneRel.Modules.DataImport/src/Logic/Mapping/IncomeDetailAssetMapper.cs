/*
 * Copies an income-detail asset field by field between the import data model and the
 * business-object model, with one Map overload per direction. Both overloads write the same seven
 * properties, and AssetType is the only one passed through AssetTypeConverter. Each overload
 * throws ArgumentNullException for a null source or target before writing anything, so a rejected
 * call leaves target unchanged.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailAssetMapper
    {
        /// <summary>
        /// PublicationOnly lets racing threads each run the factory but publishes only the first
        /// result. The class holds no instance fields, so a discarded extra instance does no harm.
        /// </summary>
        private static readonly Lazy<IncomeDetailAssetMapper> LazyInstance =
          new(() => new IncomeDetailAssetMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailAssetMapper Instance => LazyInstance.Value;

        private IncomeDetailAssetMapper()
        {
        }

        public void Map(IncomeDetailAsset source, LorroTia.SelneRel.BusinessObjects.IncomeDetailAsset target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            
            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The Convert overload is chosen by the type of the source property, so the same call
            // text serves both directions.
            target.AssetType = AssetTypeConverter.Instance.Convert(source.AssetType);
            target.Description = source.Description;
            target.Value = source.Value;
            target.Income = source.Income;
            target.Costs = source.Costs;
            target.ParticipationPart = source.ParticipationPart;
            target.IsBusinessAsset = source.IsBusinessAsset;
        }

        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailAsset source, IncomeDetailAsset target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.AssetType = AssetTypeConverter.Instance.Convert(source.AssetType);
            target.Description = source.Description;
            target.Value = source.Value;
            target.Income = source.Income;
            target.Costs = source.Costs;
            target.ParticipationPart = source.ParticipationPart;
            target.IsBusinessAsset = source.IsBusinessAsset;
        }
    }
}
