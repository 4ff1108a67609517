/*
 * Copies an income-detail real-estate record between the import data model and the business-object
 * model, with one Map overload per direction. Both overloads write the same twenty properties:
 * dates, property values, canton and federal expenses with their lump-sum counterparts, mortgage
 * figures, notional rental values and the owner-occupied share. Nineteen are assigned directly,
 * and RealEstateType alone passes through RealEstateTypeConverter. Each overload checks source and
 * target for null first and throws ArgumentNullException, so a rejected call writes nothing.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    internal class IncomeDetailRealEstateMapper
    {
        /// <summary>
        /// PublicationOnly allows duplicate construction under a race but publishes one instance.
        /// The class has no fields, so the duplicates are harmless.
        /// </summary>
        private static readonly Lazy<IncomeDetailRealEstateMapper> LazyInstance =
          new(() => new IncomeDetailRealEstateMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailRealEstateMapper Instance => LazyInstance.Value;

        private IncomeDetailRealEstateMapper()
        {
        }

        /// <summary>
        /// Import direction. Canton and federal values are copied separately and never derived from
        /// each other, so a canton expense of 3000 and a federal expense of 2500 stay 3000 and
        /// 2500.
        /// </summary>
        public void Map(IncomeDetailRealEstate source, LorroTia.SelneRel.BusinessObjects.IncomeDetailRealEstate target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.BuyDate = source.BuyDate;
            target.CommercialPropertyValue = source.CommercialPropertyValue;
            target.ConstructionYear = source.ConstructionYear;
            target.Description = source.Description;
            target.ExpensesCanton = source.ExpensesCanton;
            target.ExpensesCantonLumpsum = source.ExpensesCantonLumpsum;
            target.ExpensesFederal = source.ExpensesFederal;
            target.ExpensesFederalLumpsum = source.ExpensesFederalLumpsum;
            target.IsBusiness = source.IsBusiness;
            target.GroundRent = source.GroundRent;
            target.Mortgage = source.Mortgage;
            target.MortgageInterests = source.MortgageInterests;
            target.NotionalRentalValueCanton = source.NotionalRentalValueCanton;
            target.NotionalRentalValueFederal = source.NotionalRentalValueFederal;
            // Overload resolution on the source property's type selects which conversion runs, and
            // the export overload below uses the same call.
            target.RealEstateType = RealEstateTypeConverter.Instance.Convert(source.RealEstateType);
            target.RentalIncome = source.RentalIncome;
            target.SellDate = source.SellDate;
            target.TaxablePropertyValue = source.TaxablePropertyValue;
            target.IncreaseInPropertyValueGain = source.IncreaseInPropertyValueGain;
            target.ShareOfPropertyOccupiedByOwner = source.ShareOfPropertyOccupiedByOwner;
        }
        
        /// <summary>
        /// Export direction. The property list and order match the import overload exactly, so a
        /// round trip is symmetrical apart from what RealEstateTypeConverter does.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailRealEstate source, IncomeDetailRealEstate target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.BuyDate = source.BuyDate;
            target.CommercialPropertyValue = source.CommercialPropertyValue;
            target.ConstructionYear = source.ConstructionYear;
            target.Description = source.Description;
            target.ExpensesCanton = source.ExpensesCanton;
            target.ExpensesCantonLumpsum = source.ExpensesCantonLumpsum;
            target.ExpensesFederal = source.ExpensesFederal;
            target.ExpensesFederalLumpsum = source.ExpensesFederalLumpsum;
            target.IsBusiness = source.IsBusiness;
            target.GroundRent = source.GroundRent;
            target.Mortgage = source.Mortgage;
            target.MortgageInterests = source.MortgageInterests;
            target.NotionalRentalValueCanton = source.NotionalRentalValueCanton;
            target.NotionalRentalValueFederal = source.NotionalRentalValueFederal;
            target.RealEstateType = RealEstateTypeConverter.Instance.Convert(source.RealEstateType);
            target.RentalIncome = source.RentalIncome;
            target.SellDate = source.SellDate;
            target.TaxablePropertyValue = source.TaxablePropertyValue;
            target.IncreaseInPropertyValueGain = source.IncreaseInPropertyValueGain;
            target.ShareOfPropertyOccupiedByOwner = source.ShareOfPropertyOccupiedByOwner;
        }
    }
}
