using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IFamilyDao"/> that has logging applied whilst dealing with <see cref="Family"/>
    /// </summary>
    public class FamilyDao : DaoBase<Family>, IFamilyDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FamilyDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public FamilyDao(IFamilyDao wrappedDao) : base(wrappedDao)
        {
        }
    }
}
