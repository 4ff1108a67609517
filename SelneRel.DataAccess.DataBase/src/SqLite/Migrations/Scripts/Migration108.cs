/*
 * Renumbers the RelationshipType codes stored in InheritanceGiftTaxPayers. Each old value from 0
 * to 31 is mapped to a new code by its own UPDATE. Rows holding values outside 0 to 31 match no
 * statement and are left as they are. The whole mapping runs as one script through a single
 * command, and Down is not supported. A new code can equal an old one, so the order of the
 * statements carries meaning.
 */
using LorroTia.EvriVia.Logging;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(108)]
    class Migration108 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // The statements must stay in this descending order. Every target value is larger
                // than its source, and each statement runs after all statements with larger source
                // values, so a row changed once can never match a later WHERE. For example, a row
                // holding 14 becomes 31 only after the 31-to-99 statement has run, so it stays 31.
                // Likewise, a row holding 0 becomes 1 after 1-to-51 has run. Running the script a
                // second time would remap converted values again (that 31 would become 99), so it
                // must be applied only once.
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Update Enum Values for BeneficiaryType
                    --------------------------------------------------------------------------------------------------------

                    update InheritanceGiftTaxPayers set RelationshipType = 99 where RelationshipType = 31;
                    update InheritanceGiftTaxPayers set RelationshipType = 91 where RelationshipType = 30;
                    update InheritanceGiftTaxPayers set RelationshipType = 72 where RelationshipType = 29;
                    update InheritanceGiftTaxPayers set RelationshipType = 71 where RelationshipType = 28;
                    update InheritanceGiftTaxPayers set RelationshipType = 69 where RelationshipType = 27;
                    update InheritanceGiftTaxPayers set RelationshipType = 66 where RelationshipType = 26;
                    update InheritanceGiftTaxPayers set RelationshipType = 65 where RelationshipType = 25;
                    update InheritanceGiftTaxPayers set RelationshipType = 64 where RelationshipType = 24;
                    update InheritanceGiftTaxPayers set RelationshipType = 63 where RelationshipType = 23;
                    update InheritanceGiftTaxPayers set RelationshipType = 62 where RelationshipType = 22;
                    update InheritanceGiftTaxPayers set RelationshipType = 61 where RelationshipType = 21;
                    update InheritanceGiftTaxPayers set RelationshipType = 43 where RelationshipType = 20;
                    update InheritanceGiftTaxPayers set RelationshipType = 42 where RelationshipType = 19;
                    update InheritanceGiftTaxPayers set RelationshipType = 41 where RelationshipType = 18;
                    update InheritanceGiftTaxPayers set RelationshipType = 34 where RelationshipType = 17;
                    update InheritanceGiftTaxPayers set RelationshipType = 33 where RelationshipType = 16;
                    update InheritanceGiftTaxPayers set RelationshipType = 32 where RelationshipType = 15;
                    update InheritanceGiftTaxPayers set RelationshipType = 31 where RelationshipType = 14;
                    update InheritanceGiftTaxPayers set RelationshipType = 25 where RelationshipType = 13;
                    update InheritanceGiftTaxPayers set RelationshipType = 24 where RelationshipType = 12;
                    update InheritanceGiftTaxPayers set RelationshipType = 23 where RelationshipType = 11;
                    update InheritanceGiftTaxPayers set RelationshipType = 22 where RelationshipType = 10;
                    update InheritanceGiftTaxPayers set RelationshipType = 21 where RelationshipType = 9;
                    update InheritanceGiftTaxPayers set RelationshipType = 13 where RelationshipType = 8;
                    update InheritanceGiftTaxPayers set RelationshipType = 12 where RelationshipType = 7;
                    update InheritanceGiftTaxPayers set RelationshipType = 11 where RelationshipType = 6;
                    update InheritanceGiftTaxPayers set RelationshipType = 9 where RelationshipType = 5;
                    update InheritanceGiftTaxPayers set RelationshipType = 8 where RelationshipType = 4;
                    update InheritanceGiftTaxPayers set RelationshipType = 53 where RelationshipType = 3;
                    update InheritanceGiftTaxPayers set RelationshipType = 52 where RelationshipType = 2;
                    update InheritanceGiftTaxPayers set RelationshipType = 51 where RelationshipType = 1;
                    update InheritanceGiftTaxPayers set RelationshipType = 1 where RelationshipType = 0;


                    ";

                // The returned scalar is not used; the call only executes the script.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Throws NotSupportedException, so the renumbering is one-way through this class.
            throw new System.NotSupportedException();
        }
    }
}
