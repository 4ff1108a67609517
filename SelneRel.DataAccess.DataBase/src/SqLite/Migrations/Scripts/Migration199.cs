/*
 * Raises every AccidentInsurance value of
 * DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary below 3 to 3. A stored 1 becomes 3,
 * while 5 and NULL stay unchanged, because NULL < 3 is never true.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	[MigrationVersion(199)]
	internal class Migration199 : IDbMigration
	{
		public void Up(ICommandFactory commandFactory)
		{
			using (DbCommand command = commandFactory.CreateCommand())
			{
				command.CommandText = @"
                UPDATE AccidentInsurance
                SET DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary = 3
                WHERE DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary < 3";
				command.ExecuteNonQuery();
			}
		}

		public void Down(ICommandFactory commandFactory)
		{
			throw new NotImplementedException();
		}
	}
}
