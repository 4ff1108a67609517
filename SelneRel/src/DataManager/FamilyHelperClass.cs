/*
 * Sets up families and children: new instances get fresh ids from IdGenerator, and clones get
 * fresh ids with their links to the source family cleared to 0. ResetFamilyIds returns each
 * child's old and new id, which IncomeVariantRepository uses to remap child references after
 * cloning.
 */
using System;
using System.Resources;
using System.Collections.Generic;

using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.DataManager
{
	public class FamilyHelperClass
	{
		internal FamilyHelperClass()
		{}

		/// <summary>
		/// Works on a clone so the source keeps its ids; the old-to-new child id pairs from
		/// ResetFamilyIds are dropped here.
		/// </summary>
		public Family CloneFamily(Family family)
		{
			if (family == null) throw new ArgumentNullException("family");
			Family newItem = family.Clone();
			ResetFamilyIds(newItem);
			return newItem;
		}

		public Family CreateFamily()
		{
			// Each of the two persons gets its own new id, and only the first is flagged as
			// leading.
			return new Family
			{
				Id = IdGenerator.Instance.GetNewId(),
				PersonLeading = new Person
				{
					Id = IdGenerator.Instance.GetNewId(),
					LeadingPerson = true
				},
				PersonSecond = new Person
				{
					Id = IdGenerator.Instance.GetNewId()
				}
			};
		}

        /// <summary>
        /// creates a new Id for the family and its children and returns a list with old and new ids of the children;
        /// </summary>
		internal IEnumerable<(int id_old, int id_new)> ResetFamilyIds(Family family)
		{
            // One pair per child, for example a child with Id 7 that gets the new id 42 adds (7,
            // 42).
            List<(int, int)> ids_of_children = new List<(int, int)>();

			family.Id = IdGenerator.Instance.GetNewId();
			if (family.PersonLeading != null)
			{
				family.PersonLeading.Id = IdGenerator.Instance.GetNewId();
				// Setting the link to 0 stops the copy from still pointing at the source family.
				family.PersonLeading.FamilyId = 0;
			}
			if (family.PersonSecond != null)
			{
				family.PersonSecond.Id = IdGenerator.Instance.GetNewId();
				family.PersonSecond.FamilyId = 0;
			}
			foreach (var item in family.Children)
			{
                int new_id = IdGenerator.Instance.GetNewId();
                // The old id has to be stored before the next line overwrites it, or the pair
                // cannot be built.
                ids_of_children.Add((item.Id, new_id));
                item.Id = new_id;

                item.FamilyId = 0;
				item.ParentLeadingId = 0;
				item.ParentSecondId = 0;
			}

            return ids_of_children;

		}

		public Child CloneChild(Child child)
		{
			if (child == null) throw new ArgumentNullException("child");
			Child newChild = child.Clone();
			ResetChildIds(newChild);
			return newChild;
		}

		public Child CreateChild()
		{
			return new Child
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		public void AddChildToFamily(Family family, Child child)
		{
			if (family == null) throw new ArgumentNullException("family");
			if (child == null) throw new ArgumentNullException("child");

			family.Children.Add(child);
		}
		public void RemoveChildFromFamily(Family family, Child child)
		{
			if (family == null) throw new ArgumentNullException("family");
			if (child == null) throw new ArgumentNullException("child");

			family.Children.Remove(child);
		}

		/// <summary>
		/// Performs the same per-child steps as ResetFamilyIds, but it does not record the old id.
		/// </summary>
		private void ResetChildIds(Child child)
		{
			if (child == null) throw new ArgumentNullException("child");
			child.Id = IdGenerator.Instance.GetNewId();
			child.FamilyId = 0;
			child.ParentLeadingId = 0;
			child.ParentSecondId = 0;
		}
	}
}
