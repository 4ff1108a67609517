using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Text;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using Xunit;

// The dossier database is one in-memory database per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelneRel.DataAccess.DataBase.Tests
{
    /// <summary>
    /// Drives the database as 014 does, through UnitOfWorkFactory; each test starts from a cleared,
    /// initialized database.
    /// </summary>
    public class DossierDatabaseTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from a database cleared
        /// and then initialized. Initialize must come after Clear.
        /// </summary>
        public DossierDatabaseTests()
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
            {
                unitOfWork.GetDbTaskManager().Clear();
                unitOfWork.GetDbTaskManager().Initialize();
            }
        }

        [Fact]
        public void SavedFamilyPersonsAndIncomeVariantAreReadBackById()
        {
            int variantId;
            int familyId = SaveFamilyWithIncomeVariant(out variantId);

            AssertFamilyIsStored(familyId, variantId);
        }

        [Fact]
        public void RestoringABackupAfterClearingBringsTheRowsBack()
        {
            int variantId;
            int familyId = SaveFamilyWithIncomeVariant(out variantId);
            // The backup is taken before Clear, so restoring it can only bring back the rows saved
            // above.
            byte[] backup = WithTaskManager(tasks => tasks.Backup());
            // The lambda returns 0 only because WithTaskManager needs a result.
            WithTaskManager(tasks => { tasks.Clear(); return 0; });

            WithTaskManager(tasks => { tasks.Restore(backup); return 0; });

            AssertFamilyIsStored(familyId, variantId);
        }

        [Fact]
        public void RestoringADatabaseOfAnOlderVersionMigratesItToTheNewest()
        {
            int variantId;
            int familyId = SaveFamilyWithIncomeVariant(out variantId);
            int newest = CurrentVersion();
            // The backup is a UTF-8 text dump, and the version row is found and rewritten as text.
            string dump = Encoding.UTF8.GetString(WithTaskManager(tasks => tasks.Backup()));
            string stamp = "INSERT INTO \"Versions\" VALUES(" + newest + ",";
            // If the dump writes the version row differently, the Replace below would change
            // nothing. This check makes the test fail instead of passing without a migration.
            Assert.Contains(stamp, dump);
            // The restored dump now claims version 199, so Restore must migrate it back to the
            // newest version.
            byte[] oldDump = Encoding.UTF8.GetBytes(dump.Replace(stamp, "INSERT INTO \"Versions\" VALUES(199,"));

            WithTaskManager(tasks => { tasks.Restore(oldDump); return 0; });

            Assert.Equal(newest, CurrentVersion());
            // The saved rows must survive the migration unchanged.
            AssertFamilyIsStored(familyId, variantId);
        }

        [Fact]
        public void PersonOfAMissingFamilyIsRefusedByTheForeignKey()
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                // The constructor cleared the database and this test saves no family, so FamilyId
                // 4711 refers to no row.
                var person = new Person { FamilyId = 4711, FirstName = "Nobody" };

                var exception = Assert.Throws<DbUpdateException>(() => unitOfWork.GetPersonDao().SaveItem(person));

                // The SQLite error sits two levels under the DbUpdateException. Its type shows the
                // refusal came from the database's foreign key.
                Assert.IsType<Devart.Data.SQLite.SQLiteException>(exception.InnerException.InnerException);
            }
        }

        private static int SaveFamilyWithIncomeVariant(out int variantId)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                var dossier = new Dossier { Name = "Dossier" };
                unitOfWork.GetDossierDao().SaveItem(dossier);
                var family = new Family { Name = "Muster", PartnershipSince = new DateTime(2010, 5, 1) };
                // Each Id is read after SaveItem and before Commit, so SaveItem must assign it.
                // The persons and the variant reference those ids.
                unitOfWork.GetFamilyDao().SaveItem(family);
                unitOfWork.GetPersonDao().SaveItems(new[]
                {
                    new Person { FamilyId = family.Id, LeadingPerson = true, FirstName = "Anna", DateOfBirth = new DateTime(1970, 1, 2) },
                    new Person { FamilyId = family.Id, FirstName = "Beat" }
                });
                var variant = new IncomeVariant { DossierId = dossier.Id, FamilyId = family.Id, Year = 2024, Description = "Base", Sequence = 1 };
                unitOfWork.GetIncomeVariantDao().SaveItem(variant);
                unitOfWork.Commit();
                variantId = variant.Id;
                return family.Id;
            }
        }

        private static void AssertFamilyIsStored(int familyId, int variantId)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                Family family = unitOfWork.GetFamilyDao().GetItem(familyId);
                Assert.Equal("Muster", family.Name);
                Assert.Equal(new DateTime(2010, 5, 1), family.PartnershipSince);
                // The read order is not relied on. Sorting by first name makes persons[0] the one
                // saved with a birth date.
                var persons = unitOfWork.GetPersonDao().GetItemsByFamilyId(familyId).OrderBy(p => p.FirstName).ToList();
                Assert.Equal(new[] { "Anna", "Beat" }, persons.Select(p => p.FirstName));
                Assert.Equal(new DateTime(1970, 1, 2), persons[0].DateOfBirth);
                IncomeVariant variant = unitOfWork.GetIncomeVariantDao().GetItem(variantId);
                Assert.Equal(familyId, variant.FamilyId);
                Assert.Equal(2024, variant.Year);
            }
        }

        private static int CurrentVersion()
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                return unitOfWork.GetVersionDao().GetCurrentItem().VersionNumber;
            }
        }

        /// <summary>
        /// Each call gets its own unit of work, opened like the constructor's. The result is taken
        /// before the unit is disposed.
        /// </summary>
        private static T WithTaskManager<T>(Func<IDbTaskManager, T> task)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
            {
                return task(unitOfWork.GetDbTaskManager());
            }
        }
    }
}
