/*
 * Reads and writes Child records via inherited DaoBase operations and offers three lookups that
 * differ only in the column they filter on: FamilyId, ParentLeadingId or ParentSecondId.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ChildDbDao : DaoBase<Child, ChildEntity>, IChildDao
    {
        public ChildDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<Child> GetItemsByFamilyId(int familyId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.Children.Where(p => p.FamilyId == familyId));
            }
        }

        /// <summary>
        /// Matches only ParentLeadingId, so children that list this id as ParentSecondId are not
        /// returned.
        /// </summary>
        public IEnumerable<Child> GetItemsByFamilyParentLeadingId(int parentLeadingId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.Children.Where(p => p.ParentLeadingId == parentLeadingId));
            }
        }

        /// <summary>
        /// This is the ParentSecondId counterpart, so finding a parent in either role needs both
        /// calls, and a child that holds the same id in both columns appears in each result.
        /// </summary>
        public IEnumerable<Child> GetItemsByFamilyParentSecondId(int parentSecondId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.Children.Where(p => p.ParentSecondId == parentSecondId));
            }
        }
    }
}
