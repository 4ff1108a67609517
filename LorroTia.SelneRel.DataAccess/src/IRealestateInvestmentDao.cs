using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateInvestmentDao : IDao<RealestateInvestment>
    {
        /// <summary>
        /// Investments are listed per realestate taxable values id.
        /// </summary>
        IEnumerable<RealestateInvestment> GetItemsByRealestateTaxableValues(int realestateTaxableValuesId);
    }
}
