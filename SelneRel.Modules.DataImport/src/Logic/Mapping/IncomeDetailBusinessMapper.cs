/*
 * Copies an income-detail business record between the business-object model and the import data
 * model, with one Map overload per direction writing the same fourteen properties. Thirteen of
 * them are assigned directly, and BusinessType alone passes through BusinessTypeConverter. Both
 * overloads throw ArgumentNullException for a null source or target before any property is
 * written. The mapper is used only through the lazily created Instance.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailBusinessMapper
    {
        private static readonly Lazy<IncomeDetailBusinessMapper> LazyInstance =
          new(() => new IncomeDetailBusinessMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailBusinessMapper Instance => LazyInstance.Value;

        private IncomeDetailBusinessMapper()
        {
        }

        /// <summary>
        /// Export direction, from business object into data model. The target type is qualified as
        /// DataModel.IncomeDetailBusiness, while the first parameter of the import overload below
        /// resolves through the using directive.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness source, DataModel.IncomeDetailBusiness target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Assets = source.Assets;
            target.Description = source.Description;
            target.EndDate = source.EndDate;
            target.IsLeading = source.IsLeading;
            target.IsMain = source.IsMain;
            target.OutsideCapital = source.OutsideCapital;
            target.Profit = source.Profit;
            target.StartDate = source.StartDate;
            target.HasLob = source.HasLob;
            // Overload resolution on the source property's type picks the conversion direction.
            // StartDate and EndDate are copied as they are.
            target.BusinessType = BusinessTypeConverter.Instance.Convert(source.BusinessType);
            target.RateOfReturnOnEquity = source.RateOfReturnOnEquity;
            target.InterestsOnDebts = source.InterestsOnDebts;
            target.OpeningBalance = source.OpeningBalance;
            target.LiquidationBalance = source.LiquidationBalance;
        }

        /// <summary>
        /// Import direction, from data model into business object. The property order matches the
        /// export overload, so it is easy to check that both cover the same fields.
        /// </summary>
        public void Map(IncomeDetailBusiness source, LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Assets = source.Assets;
            target.Description = source.Description;
            target.EndDate = source.EndDate;
            target.IsLeading = source.IsLeading;
            target.IsMain = source.IsMain;
            target.OutsideCapital = source.OutsideCapital;
            target.Profit = source.Profit;
            target.StartDate = source.StartDate;
            target.HasLob = source.HasLob;
            target.BusinessType = BusinessTypeConverter.Instance.Convert(source.BusinessType);
            target.RateOfReturnOnEquity = source.RateOfReturnOnEquity;
            target.InterestsOnDebts = source.InterestsOnDebts;
            target.OpeningBalance = source.OpeningBalance;
            target.LiquidationBalance = source.LiquidationBalance;
        }
    }
}
