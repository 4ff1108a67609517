/*
 * Copies a person's name, birth date, gender, civil state, denomination, employer, address, phone
 * and fax numbers and OasiNumber between the import data model and the business object, in both
 * directions. The alias DataModel stands for the import data model namespace, so unqualified
 * Person and enum names refer to the business objects. Gender, civil state and denomination are
 * converted only when set; every other property is copied as it is. Each overload checks both
 * arguments before writing and then overwrites every listed target property.
 */
using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using DataModel = LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    /// <summary>
    /// The class has no instance fields, so the single instance can be shared by all callers
    /// without any setup.
    /// </summary>
    internal class PersonMapper
    {
        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        private static readonly Lazy<PersonMapper> LazyInstance = new Lazy<PersonMapper>(() => { return new PersonMapper(); }, System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summaryr>
        ///     Avoid interference from others.
        /// </summaryr>
        private PersonMapper()
        {
        }

        /// <summaryr>
        ///     Singleton instance.
        /// </summaryr>
        public static PersonMapper Instance
        {
            get { return LazyInstance.Value; }
        }

        /// <summaryr>
        ///     Maps a person data model onto a person business object.
        /// </summaryr>
        /// <param name="source">The person data model.</param>
        /// <param name="target">The person business object.</param>
        public void Map(DataModel.Person source, Person target)
        {
            // Both checks run before any assignment, so a null argument never leaves the other
            // object partly written.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.FirstName = source.FirstName;
            target.LastName = source.LastName;
            target.DateOfBirth = source.DateOfBirth;
            // Each value is first cast to the data model enum, so the converter call reads as a
            // data model to business conversion. An empty value stays null, and the outer cast
            // gives the conditional a nullable type.
            target.Gender = source.Gender.HasValue ? (GenderType?)GenderTypeConverter.Instance.Convert((DataModel.GenderType)source.Gender.Value) : null;
            target.CivilState = source.CivilState.HasValue ? (CivilStateType?)CivilTypeConverter.Instance.Convert((DataModel.CivilStateType)source.CivilState.Value) : null;
            target.Denomination = source.Denomination.HasValue
                                      ? (DenominationType?)DenominationTypeConverter.Instance.Convert((DataModel.DenominationType)source.Denomination.Value)
                                      : null;
            // Employer, address and contact fields are plain copies. Null or empty strings pass
            // through unchanged, with no trimming or format checks.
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
        }

        /// <summaryr>
        ///     Maps a person business object onto a person data model.
        /// </summaryr>
        /// <param name="source">The person business object.</param>
        /// <param name="target">The person data model</param>
        public void Map(Person source, DataModel.Person target)
        {
            // The export direction mirrors the import field for field, so the two overloads have
            // to be changed together when a property is added.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.FirstName = source.FirstName;
            target.LastName = source.LastName;
            target.DateOfBirth = source.DateOfBirth;
            // No cast is needed on the argument here, because source.Gender.Value is already the
            // business enum. The converter result is cast to the nullable data model enum.
            target.Gender = source.Gender.HasValue
                                ? (LorroTia.SelneRel.Modules.DataImport.DataModel.GenderType?)GenderTypeConverter.Instance.Convert(source.Gender.Value)
                                : null;
            target.CivilState = source.CivilState.HasValue
                                    ? (LorroTia.SelneRel.Modules.DataImport.DataModel.CivilStateType?)CivilTypeConverter.Instance.Convert(source.CivilState.Value)
                                    : null;
            target.Denomination = source.Denomination.HasValue
                                      ? (LorroTia.SelneRel.Modules.DataImport.DataModel.DenominationType?)
                                        DenominationTypeConverter.Instance.Convert(source.Denomination.Value)
                                      : null;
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
        }
    }
}
