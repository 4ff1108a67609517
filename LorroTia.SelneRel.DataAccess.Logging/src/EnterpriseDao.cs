using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IEnterpriseDao"/> that has logging applied whilst dealing with <see cref="Enterprise"/>
    /// </summary>
    public class EnterpriseDao : DaoBase<Enterprise>, IEnterpriseDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterpriseDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public EnterpriseDao(IEnterpriseDao wrappedDao) : base(wrappedDao)
        {
        }
    }
}
