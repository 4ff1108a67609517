/*
 * Copies an income-detail correction's description and its canton and federal income values
 * between the import data model and the business-object model. The two Map overloads mirror each
 * other with no conversion or arithmetic, so a canton value of -120 arrives as -120. Each overload
 * throws ArgumentNullException for a null source or target before writing, and both are reached
 * through the lazily built Instance.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailCorrectionMapper
    {
        private static readonly Lazy<IncomeDetailCorrectionMapper> LazyInstance =
          new(() => new IncomeDetailCorrectionMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailCorrectionMapper Instance => LazyInstance.Value;

        private IncomeDetailCorrectionMapper()
        {
        }

        /// <summary>
        /// Import direction. The `is null` test on target checks the reference itself and bypasses
        /// any == operator the business type might overload.
        /// </summary>
        public void Map(IncomeDetailCorrection source, LorroTia.SelneRel.BusinessObjects.IncomeDetailCorrection target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Description = source.Description;
            target.ValueIncomeCanton = source.ValueIncomeCanton;
            target.ValueIncomeFederal = source.ValueIncomeFederal;
        }

        /// <summary>
        /// Export direction, with the same three assignments as the import overload.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailCorrection source, IncomeDetailCorrection target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Description = source.Description;
            target.ValueIncomeCanton = source.ValueIncomeCanton;
            target.ValueIncomeFederal = source.ValueIncomeFederal;
        }
    }
}
