/*
 * Rewrites LegalForm 11 to 0 in every ProfitCapitalTaxPayer row with a single UPDATE. Rows holding
 * other values are left as they are, and a second run changes nothing because no 11 remains.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Reset legal form 11 of profit capital tax payers
    /// </summary>
    [MigrationVersion(115)]
    internal class Migration115 : IDbMigration
    {

        #region Methods

        /// <inheritdoc />
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                cmd.CommandText = $@"
                    ---------------------------------------------------------------------------------------------------------
                    -- Update Legalform
                    --------------------------------------------------------------------------------------------------------
                    UPDATE ProfitCapitalTaxPayer set LegalForm = 0 where LegalForm = 11 ";
                // ExecuteNonQuery returns the number of updated rows, which is ignored; zero
                // matching rows is not an error.
                cmd.ExecuteNonQuery();
            }
        }

        /// <inheritdoc />
        public void Down(ICommandFactory commandFactory)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
