/*
 * Fetches the accident insurance details rows that belong to one provision id and passes them to
 * the inherited GetItems, which produces the business objects returned through
 * IAccidentInsuranceDetailsDao.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
  /// <inheritdoc />
  public class AccidentInsuranceDetailsDbDao : DaoBase<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsuranceDetails, DataBaseModel.AccidentInsuranceDetailsEntity >, IAccidentInsuranceDetailsDao
  {
    /// <summary>
    ///     Initializes a new instance of the <see cref="AccidentInsuranceDetailsDbDao" /> class.
    /// </summary>
    /// <param name="dbConnection">
    ///     Database connection
    /// </param>
    public AccidentInsuranceDetailsDbDao(DbConnection dbConnection) : base(dbConnection)
    {
    }
    /// <inheritdoc />
    public IEnumerable<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsuranceDetails> GetItemsByProvisionId(int provisionId)
    {
        // Each call opens a fresh context on the constructor's connection and disposes of it when
        // the block is left.
        using (var context = DbContextFactory.CreateContext(DbConnection))
        {
           // The filter on ProvisionId is handed to GetItems while the context is still open.
           return GetItems(context.AccidentInsuranceDetails.Where(ei=>ei.ProvisionId == provisionId));
        }
    }
  }
}
