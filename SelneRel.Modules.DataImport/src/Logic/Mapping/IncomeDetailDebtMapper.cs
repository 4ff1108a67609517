/*
 * Copies an income-detail debt between the import data model and the business-object model in
 * either direction, writing the same four properties each way. Only DebtType passes through
 * DebtTypeConverter, and description, amount and interests are assigned directly. Null arguments
 * raise ArgumentNullException before any write.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailDebtMapper
    {
        private static readonly Lazy<IncomeDetailDebtMapper> LazyInstance =
          new(() => new IncomeDetailDebtMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailDebtMapper Instance => LazyInstance.Value;

        private IncomeDetailDebtMapper()
        {
        }

        public void Map(IncomeDetailDebt source, LorroTia.SelneRel.BusinessObjects.IncomeDetailDebt target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Converted first, but the order carries no dependency, because each assignment reads
            // only from source.
            target.DebtType = DebtTypeConverter.Instance.Convert(source.DebtType);
            target.Description = source.Description;
            target.Amount = source.Amount;
            target.Interests = source.Interests;
        }

        /// <summary>
        /// Export direction, symmetrical with the overload above, so data mapped in and back out
        /// keeps the same four fields.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailDebt source, IncomeDetailDebt target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.DebtType = DebtTypeConverter.Instance.Convert(source.DebtType);
            target.Description = source.Description;
            target.Amount = source.Amount;
            target.Interests = source.Interests;
        }
    }
}
