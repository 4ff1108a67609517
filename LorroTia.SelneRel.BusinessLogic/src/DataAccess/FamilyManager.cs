/*
 * Reads, saves and deletes a family with its children and its two persons, through DAOs from a
 * shared unit of work. Saving writes the family first. It then synchronises the children against
 * those stored under the family id, and finally writes the leading and second person with the
 * family id and leading flags set. Loading reads children and persons back and fills both person
 * slots, even when stored persons are missing. UpdateFamily builds on Get, Save and Delete to
 * replace or remove the family given by an earlier id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  internal class FamilyManager : ManagerBase
  {
    public FamilyManager(IUnitOfWork unitOfWork)
      : base(unitOfWork)
    {
    }

    #region public methods

    public Family GetFamily(int id)
    {
      Family family = UnitOfWork.GetFamilyDao().GetItem(id);

      if (family == null)
        return null;

      LoadFamilyValues(family);

      return family;
    }

    public void DeleteFamily(Family family)
    {
      UnitOfWork.GetFamilyDao().DeleteItem(family);
    }

    public (Family Family, List<(int oldId, int newId)> childIdRemapping) SaveFamily(Family family)
    {
      if (family == null)
      {
        throw new ArgumentNullException(nameof(family));
      }

      var childIdRemapping = new List<(int oldId, int newId)>();

      //Familie
      UnitOfWork.GetFamilyDao().SaveItem(family);

      //Kinder
      IChildDao childDao = UnitOfWork.GetChildDao();
      // Children stored now, keyed by id. Each child in the family's list is removed from this
      // map, so what is left are the children to delete.
      Dictionary<int, Child> oldChildren = childDao.GetItemsByFamilyId(family.Id).ToDictionary(p => p.Id);

      if (family.Children != null)
      {
        foreach (Child child in family.Children)
        {
          // The id before saving is paired with the id after saving, so callers can map child
          // references. Example: if saving turns id 0 into 12, the pair is (0, 12).
          int oldChildId = child.Id;

          oldChildren.Remove(child.Id);
          child.FamilyId = family.Id;
          childDao.SaveItem(child);
          childIdRemapping.Add((oldChildId, child.Id));
        }
      }

      //remove deleted children
      foreach (Child child in oldChildren.Values)
      {
        childDao.DeleteItem(child);
      }

      //Personen
      IPersonDao personDao = UnitOfWork.GetPersonDao();

      // Both persons get the family id and opposite LeadingPerson flags, which LoadFamilyValues
      // uses to tell them apart on reading.
      family.PersonLeading.FamilyId = family.Id;
      family.PersonSecond.LeadingPerson = false;
      family.PersonLeading.LeadingPerson = true;

      family.PersonSecond.FamilyId = family.Id;

      personDao.SaveItem(family.PersonLeading);
      personDao.SaveItem(family.PersonSecond);

      return (family, childIdRemapping);
    }
    #endregion

    #region internal methods
    /// <summary>
    /// Returns the family id the caller should keep, plus the child id pairs. Example: old id 5
    /// with a family of id 7 deletes family 5, saves 7 and returns 7. A null family with old id 5
    /// deletes 5 and returns null. The remapping list stays empty unless SaveFamily ran.
    /// </summary>
    internal (int? newFamilyId, List<(int oldId, int newId)> childIdRemapping) UpdateFamily(Family family, int? oldFamilyId)
    {
      var (oldFamily, childIdRemapping) = (null as Family, new List<(int oldId, int newId)>());

      if (oldFamilyId.HasValue)
      {
        (oldFamily, childIdRemapping) = (this.GetFamily(oldFamilyId.Value), new List<(int oldId, int newId)>());
      }

      if (family != null)
      {
        //save / and delete insurances/immovables/childs
        if (oldFamily != null && oldFamily.Id != family.Id)
        {
          this.DeleteFamily(oldFamily);
        }

        (family, childIdRemapping) = this.SaveFamily(family);
        oldFamilyId = family.Id;
      }
      else
      {
        if (oldFamily != null)
        {
          this.DeleteFamily(oldFamily);
        }

        oldFamilyId = null;
      }

      return (oldFamilyId, childIdRemapping);
    }

    #endregion

    #region private methods

    private void LoadFamilyValues(Family family)
    {
      //read children
      IEnumerable<Child> childs = UnitOfWork.GetChildDao().GetItemsByFamilyId(family.Id);
      family.Children.Clear();
      family.Children.AddRange(childs);

      //read persons
      var persons = new List<Person>(UnitOfWork.GetPersonDao().GetItemsByFamilyId(family.Id));
      // FirstOrDefault picks the first match. With two leading persons A and B, A leads and B is
      // ignored, so the second slot gets a new Person below.
      Person personLeading = persons.FirstOrDefault(p => p.LeadingPerson);
      Person personSecond = persons.FirstOrDefault(p => !p.LeadingPerson);

      //update person if missing, swapped or doubled
      family.PersonLeading = personLeading;

      // No stored persons, so a fresh leading person and a fresh second person are created.
      if (personLeading == null && personSecond == null)
      {
        family.PersonLeading = new Person { LeadingPerson = true };
        family.PersonSecond = new Person();
      }
      else if (personLeading != null && personSecond != null)
      {
        family.PersonLeading = personLeading;
        family.PersonSecond = personSecond;
      }
      else
      {
        family.PersonLeading = personLeading;
        family.PersonSecond = personSecond;

        // A lone non-leading person is flagged as leading and placed in the leading slot.
        if (personLeading == null)
        {
          personSecond.LeadingPerson = true;
          family.PersonLeading = personSecond;
        }

        if (personSecond == null)
        {
          family.PersonSecond = new Person();
        }
      }
    }
    #endregion
  }
}
