using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiBenefitCalculatorIndividualAccountDbDao : DaoBase<OasiBenefitCalculatorIndividualAccount, OasiBenefitCalculatorIndividualAccountEntity>, IOasiBenefitCalculatorIndividualAccountDao
    {
        public OasiBenefitCalculatorIndividualAccountDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on OasiBenefitCalculatorDefinitionId only, so it returns the accounts of one
        /// definition, not of a whole calculator. An unknown id gives no rows.
        /// </summary>
        public IEnumerable<OasiBenefitCalculatorIndividualAccount> GetItemsByOasiBenefitCalculatorDefinitionId(int definitionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.OasiIndividualAccounts.Where(e => e.OasiBenefitCalculatorDefinitionId == definitionId));
            }
        }
    }
}
