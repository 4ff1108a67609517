using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiBenefitCalculatorDefinitionsDbDao : DaoBase<OasiBenefitCalculatorDefinition, OasiBenefitCalculatorDefinitionEntity>, IOasiBenefitCalculatorDefinitionsDao
    {
        public OasiBenefitCalculatorDefinitionsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// benefitsId is compared against OasiBenefitCalculatorId, so it must be a calculator id.
        /// The returned ids key the individual account loader.
        /// </summary>
        public IEnumerable<OasiBenefitCalculatorDefinition> GetItemsByOasiBenefitsId(int benefitsId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The rows must be read in GetItems before the using block disposes the context.
                return GetItems(context.OasiDefinitions.Where(e => e.OasiBenefitCalculatorId == benefitsId));
            }
        }
    }
}
