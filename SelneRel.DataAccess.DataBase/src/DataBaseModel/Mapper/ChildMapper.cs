/*
 * Maps a child between the business object and its database entity, in both directions. Personal
 * data and the two parent keys are copied directly. Enum properties become integer columns, and
 * two of them change name on the way (Gender to GenderValue, Denomination to ConfessionValue).
 * Gender and denomination use nullable casts, so an unset value is stored and read back as null,
 * while the habitation and parent-share fields use plain casts and always carry a number.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    /// <summary>
    ///     Represents the mapper between a BusinessObject and a DataEntity
    /// </summary>
    /// <seealso cref="Mapper{Child, ChildEntity}" />
    internal class ChildMapper : Mapper<LorroTia.SelneRel.BusinessObjects.Child, ChildEntity> {
        /// <summary>
        /// Save direction, business object to entity, placed first in this file.
        /// </summary>
        protected override void Perform(LorroTia.SelneRel.BusinessObjects.Child source, ChildEntity target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.FamilyId = source.FamilyId;
            // Each child links to up to two parents by key, a leading one and a second one. Their
            // shares are mapped further down.
            target.ParentLeadingId = source.ParentLeadingId;
            target.ParentSecondId = source.ParentSecondId;
            target.Firstname = source.Firstname;
            target.Lastname = source.Lastname;
            // The cast to int? keeps an unset gender as null instead of turning it into a number.
            target.GenderValue = (int?)source.Gender;
            target.DateOfBirth = source.DateOfBirth;
            // The names differ between the two sides: the business object's Denomination is stored
            // in the entity's ConfessionValue column.
            target.ConfessionValue = (int?)source.Denomination;
            target.EducationUntilAge = source.EducationUntilAge;

            // Plain int casts mean these three fields always get a number. Each number is the enum
            // member's underlying value, so renumbering a member changes the meaning of saved
            // rows.
            target.HabitationTypeValue = (int)source.HabitationType;
            target.ParentLeadingPartValue = (int)source.ParentLeadingPart;
            target.ParentSecondPartValue = (int)source.ParentSecondPart;
        }

        /// <summary>
        /// Load direction, which reverses each cast above.
        /// </summary>
        protected override void Perform(ChildEntity source, LorroTia.SelneRel.BusinessObjects.Child target) {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            target.FamilyId = source.FamilyId;
            target.ParentLeadingId = source.ParentLeadingId;
            target.ParentSecondId = source.ParentSecondId;
            target.Firstname = source.Firstname;
            target.Lastname = source.Lastname;
            // A null GenderValue stays null after the cast to GenderType?. Any other integer is
            // cast without a range check.
            target.Gender = (LorroTia.SelneRel.BusinessObjects.GenderType?)source.GenderValue;
            target.DateOfBirth = source.DateOfBirth;
            target.Denomination = (LorroTia.SelneRel.BusinessObjects.DenominationType?)source.ConfessionValue;
            target.EducationUntilAge = source.EducationUntilAge;

            // The integers are cast back without validation, so a number with no matching member
            // still loads as an unnamed enum value.
            target.HabitationType = (LorroTia.SelneRel.BusinessObjects.ChildrenHabitationType)source.HabitationTypeValue;
            target.ParentLeadingPart = (LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType)source.ParentLeadingPartValue;
            target.ParentSecondPart = (LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType)source.ParentSecondPartValue;
        }
    }
}
