/*
 * Counts the children who still count for a parent on a given date and sorts them into age bands.
 * GetChildrenCountAndResponsibility first passes the input through FilterChildren, which drops
 * children past their education age or with no parent share. It then asks
 * ChildrenResponsibilityTypeOf for the combined share of what is left and tallies every count from
 * that same filtered collection. The calculator holds no state, so one lazily built instance is
 * shared through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Interface.Enum;

internal class ChildrenCountCalculator {
    private ChildrenCountCalculator() { }

    public static ChildrenCountCalculator Instance {
        get {
            return instance.Value;
        }
    }

    public ChildrenCountAndResponsibility GetChildrenCountAndResponsibility(IEnumerable<Child> originalChildren, DateTime dateOrSpan) {


        // A null list yields a result object with default values instead of throwing.
        if (originalChildren == null) {
            return new ChildrenCountAndResponsibility();
        }

        var children = this.FilterChildren(originalChildren, dateOrSpan);

        var info = new ChildrenCountAndResponsibility();

        info.ChildrenResponsibility = this.ChildrenResponsibilityTypeOf(children);


        // Half-share children count whole in ChildrenCount and ChildrenHalfCount but as one half
        // in the age bands; a full child aged 10, a half child aged 10 and a half child aged 20
        // give ChildrenCount 3, ChildrenHalfCount 2, ChildrenUntil18Count 1.5 and
        // ChildrenUntil25Count 0.5.
        info.ChildrenCount = children.Count;
        info.ChildrenHalfCount = children.Count(c => c.ParentPart == ChildrenResponsibilityType.Half);
        // Bands are up to 18, 19 to 25 and over 25; a child whose age comes back null fails every
        // lifted comparison, so it counts in ChildrenCount but in no band.
        info.ChildrenUntil18Count = children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) <= 18 && c.ParentPart == ChildrenResponsibilityType.Full);
        info.ChildrenUntil18Count += children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) <= 18 && c.ParentPart == ChildrenResponsibilityType.Half) / 2m;
        info.ChildrenUntil25Count = children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) > 18 && DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) <= 25 && c.ParentPart == ChildrenResponsibilityType.Full);
        info.ChildrenUntil25Count += children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) > 18 && DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) <= 25 && c.ParentPart == ChildrenResponsibilityType.Half) / 2m;
        info.ChildrenUntil99Count = children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) > 25 && c.ParentPart == ChildrenResponsibilityType.Full);
        info.ChildrenUntil99Count += children.Count(c => DateMath.AgeInYears(c.DateOfBirth, dateOrSpan) > 25 && c.ParentPart == ChildrenResponsibilityType.Half) / 2m;




        return info;
    }


    /// <summary>
    /// Keeps the children that are younger than the age at which their education ends
    /// and for whom this parent carries a responsibility
    /// </summary>
    private ICollection<Child> FilterChildren(IEnumerable<Child> children, DateTime dateOfCalculation) {
        ICollection<Child> validChildren = new Collection<Child>();

        foreach (var child in children) {

            // An unknown age is taken as one below EducationUntilAge, so such a child passes the
            // age test whenever EducationUntilAge is at least 1.
            var age = DateMath.AgeInYears(child.DateOfBirth, dateOfCalculation) ?? child.EducationUntilAge - 1;


            if (age < child.EducationUntilAge && age >= 0) {
                if (child.ParentPart != ChildrenResponsibilityType.None) {
                    validChildren.Add(child);

                }
            }
        }

        return validChildren;
    }


    /// <summary>
    /// Child responsibility for this parent
    /// Mixed if the responsibility is varies
    /// </summary>
    private ChildrenResponsibilityType ChildrenResponsibilityTypeOf(IEnumerable<Child> children) {
        // Starts at None and adopts the first non-None share; a later, different share makes it
        // Mixed and ends the loop, while an empty input stays None.
        var responsibility = ChildrenResponsibilityType.None;

        foreach (var child in children) {

            if (child.ParentPart == ChildrenResponsibilityType.None) {
                continue;
            } else if (responsibility != child.ParentPart) {
                if (responsibility == ChildrenResponsibilityType.None) {
                    responsibility = child.ParentPart;

                } else {
                    responsibility = ChildrenResponsibilityType.Mixed;
                    break;
                }
            }
        }
        return responsibility;
    }

    /// <summary>
    /// ExecutionAndPublication runs the constructor once even when several threads read Instance at
    /// the same time.
    /// </summary>
    private static readonly Lazy<ChildrenCountCalculator> instance = new Lazy<ChildrenCountCalculator>(() => new ChildrenCountCalculator(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
}
