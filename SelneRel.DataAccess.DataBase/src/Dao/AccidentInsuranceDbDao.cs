/*
 * Fetches the accident insurance rows that belong to one details id and passes them to the
 * inherited GetItems, which produces the business objects that the IAccidentInsuranceDao contract
 * returns.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
  /// <inheritdoc />
  public class AccidentInsuranceDbDao : DaoBase<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance, DataBaseModel.AccidentInsuranceEntity>, IAccidentInsuranceDao
  {
    /// <summary>
    ///     Initializes a new instance of the <see cref="AccidentInsuranceDbDao" /> class.
    /// </summary>
    /// <param name="dbConnection">
    ///     Database connection
    /// </param>
    public AccidentInsuranceDbDao(DbConnection dbConnection) : base(dbConnection)
    {
    }
    /// <inheritdoc />
    public IEnumerable<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance> GetItemsByAccidentInsuranceDetailsId(int accidentInsuranceDetailsId)
    {
        // Each call opens its own context on the connection given to the constructor and disposes
        // of it when the block ends.
        using (var context = DbContextFactory.CreateContext(DbConnection))
        {
           // GetItems is called inside the using block, so it receives the filtered query while
           // the context is still open.
           return GetItems(context.AccidentInsurance.Where(ei=>ei.AccidentInsuranceDetailsId == accidentInsuranceDetailsId));
        }
    }
  }
}
