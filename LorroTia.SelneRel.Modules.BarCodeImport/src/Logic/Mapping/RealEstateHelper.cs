namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// Values of a real estate that the tax return does not state.
    /// </summary>
    internal static class RealEstateHelper
    {
        /// <summary>
        /// A property without rental income is taken as wholly occupied by its owner (1), a rented
        /// one as not occupied by its owner (0), as the income calculation assumes when no share is
        /// given.
        /// </summary>
        public static decimal GetShareOfPropertyOccupiedByOwner(decimal rentalIncome)
        {
            return rentalIncome == decimal.Zero ? decimal.One : decimal.Zero;
        }
    }
}
