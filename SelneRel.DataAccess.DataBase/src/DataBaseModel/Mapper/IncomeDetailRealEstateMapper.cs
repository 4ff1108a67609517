/*
 * Maps the real-estate holdings of an income detail between the entity and the business object in
 * both directions. Most properties are copied directly, with separate canton and federal figures
 * for expenses, their lump-sum variants and the notional rental value. RealEstateType alone is
 * converted, between the integer RealEstateTypeValue on the entity and the enum on the business
 * object. Both overloads copy the same twenty-three properties.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailRealEstateMapper : Mapper<IncomeDetailRealEstate, IncomeDetailRealEstateEntity>
{
    protected override void Perform(IncomeDetailRealEstateEntity source, IncomeDetailRealEstate target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // BuyDate and SellDate are copied as they are, and their order is not checked here, so a
        // sell date earlier than the buy date round-trips unchanged.
        target.BuyDate = source.BuyDate;
        target.CommercialPropertyValue = source.CommercialPropertyValue;
        target.ConstructionYear = source.ConstructionYear;
        target.Description = source.Description;
        target.ExpensesCanton = source.ExpensesCanton;
        // The lump-sum properties are copied alongside the actual expense figures rather than
        // replacing them, so both values survive a round trip.
        target.ExpensesCantonLumpsum = source.ExpensesCantonLumpsum;
        target.ExpensesFederal = source.ExpensesFederal;
        target.ExpensesFederalLumpsum = source.ExpensesFederalLumpsum;
        target.IsBusiness = source.IsBusiness;
        target.GroundRent = source.GroundRent;
        target.Mortgage = source.Mortgage;
        target.MortgageInterests = source.MortgageInterests;
        target.NotionalRentalValueCanton = source.NotionalRentalValueCanton;
        target.NotionalRentalValueFederal = source.NotionalRentalValueFederal;
        // The enum cast is unchecked: any stored integer becomes a RealEstateType value, whether
        // or not it names a member, and the reverse overload writes the same integer back.
        target.RealEstateType = (RealEstateType)source.RealEstateTypeValue;
        target.RentalIncome = source.RentalIncome;
        target.SellDate = source.SellDate;
        target.TaxablePropertyValue = source.TaxablePropertyValue;
        target.IncreaseInPropertyValueGain = source.IncreaseInPropertyValueGain;
        // The share properties are copied with no range check, so shares outside the range callers
        // expect pass through both directions as they are.
        target.ShareOfPropertyOccupiedByOwner = source.ShareOfPropertyOccupiedByOwner;
        target.ShareOfPropertyPerson1 = source.ShareOfPropertyPerson1;
    }

    protected override void Perform(IncomeDetailRealEstate source, IncomeDetailRealEstateEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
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
        target.RealEstateTypeValue = (int)source.RealEstateType;
        target.RentalIncome = source.RentalIncome;
        target.SellDate = source.SellDate;
        target.TaxablePropertyValue = source.TaxablePropertyValue;
        target.IncreaseInPropertyValueGain = source.IncreaseInPropertyValueGain;
        target.ShareOfPropertyOccupiedByOwner = source.ShareOfPropertyOccupiedByOwner;
        target.ShareOfPropertyPerson1 = source.ShareOfPropertyPerson1;
    }
}
