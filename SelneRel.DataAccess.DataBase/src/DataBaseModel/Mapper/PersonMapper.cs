/*
 * Copies a person's identity, family link, contact and employer details between PersonEntity and
 * Person, with one Perform override per direction. Most properties keep their names, but three
 * enumerations change both name and type. The entity holds GenderValue, CivilStateValue and
 * DenominationValue as nullable integers, while Person holds Gender, CivilState and Denomination
 * as nullable enums. Null checks on both arguments come before any property is written.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects;

    class PersonMapper : Mapper<Person, PersonEntity>
    {
        protected override void Perform(PersonEntity source, Person target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.FamilyId = source.FamilyId;
            // LeadingPerson and FamilyId are copied as plain values. This mapper does not look
            // them up or check them against other rows.
            target.LeadingPerson = source.LeadingPerson;
            target.FirstName = source.FirstName;
            target.LastName = source.LastName;
            target.DateOfBirth = source.DateOfBirth;
            // Each integer is cast to its enum, and null stays null. Any other number becomes an
            // enum value even if no member carries it, since C# enum casts do not check the range;
            // for example, CivilStateValue 2 becomes (CivilStateType)2.
            target.Gender = (GenderType?)source.GenderValue;
            target.CivilState = (CivilStateType?)source.CivilStateValue;
            target.Denomination = (DenominationType?)source.DenominationValue; 
            target.Employer = source.Employer;
            target.EmployerCity = source.EmployerCity;
            target.EmployerZip = source.EmployerZip;
            target.Street = source.Street;
            target.Zip = source.Zip;
            target.City = source.City;
            target.PhonePrivate = source.PhonePrivate;
            target.PhoneBusiness = source.PhoneBusiness;
            target.FaxPrivate = source.FaxPrivate;
            target.FaxBusiness = source.FaxBusiness;
            target.PhoneMobile = source.PhoneMobile;
            target.OasiNumber = source.OasiNumber;
            target.YearOfFirstTimePropertyPurchase = source.YearOfFirstTimePropertyPurchase;
        }

        protected override void Perform(Person source, PersonEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;
            target.FamilyId = source.FamilyId;
            target.LeadingPerson = source.LeadingPerson;
            target.FirstName = source.FirstName;
            target.LastName = source.LastName;
            target.DateOfBirth = source.DateOfBirth;
            // Casting back stores each enum's underlying number, so (CivilStateType)2 is written
            // as 2 and null as null. This mirrors the reads in the other override.
            target.GenderValue = (int?)source.Gender;
            target.CivilStateValue = (int?)source.CivilState;
            target.DenominationValue = (int?)source.Denomination;
            target.Employer = source.Employer;
            target.EmployerCity = source.EmployerCity;
            target.EmployerZip = source.EmployerZip;
            target.Street = source.Street;
            target.Zip = source.Zip;
            target.City = source.City;
            target.PhonePrivate = source.PhonePrivate;
            target.PhoneBusiness = source.PhoneBusiness;
            target.FaxPrivate = source.FaxPrivate;
            target.FaxBusiness = source.FaxBusiness;
            target.PhoneMobile = source.PhoneMobile;
            target.OasiNumber = source.OasiNumber;
            target.YearOfFirstTimePropertyPurchase = source.YearOfFirstTimePropertyPurchase;
        }
    }
}
