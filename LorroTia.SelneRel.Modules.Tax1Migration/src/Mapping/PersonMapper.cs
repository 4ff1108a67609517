/*
 * Copies personal data between the tax-data person record SelneRelDataPersonalienPerson and the
 * Person business object in both directions, using MappingHelper for date and number conversions
 * and GenderTypeMapper for the gender code. Civil state is supplied by the caller when reading and
 * is not written back.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Logic;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping
{
    internal static class PersonMapper
    {
        /// <summary>
        /// The logger is created for Tax1DataReader's type, so these debug entries appear under
        /// that logger's name.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Tax1DataReader));

        /// <summary>
        /// Builds a new Person field by field; the civil state comes from the caller rather than
        /// from the source record.
        /// </summary>
        public static Person MapPerson(SelneRelDataPersonalienPerson source, CivilStateType? zivilstand)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Person person = new Person();
            Logger.Debug("map tax1 person to person object");

            person.City = source.Ort;
            person.CivilState = zivilstand;
            person.DateOfBirth = MappingHelper.ParseNullableDateTime(source.Geburtsdatum);
            person.Employer = source.Firma;
            person.FaxBusiness = source.FaxGesch;
            person.FaxPrivate = source.FaxPrivat;
            person.FirstName = source.Vorname;
            // Only "m" and "f" yield a gender; other codes leave it null.
            person.Gender = Enums.GenderTypeMapper.Map(source.Geschlecht);
            person.LastName = source.Name;
            person.OasiNumber = source.AHVNr;
            person.PhoneBusiness = source.TelGesch;
            person.PhonePrivate = source.TelPrivat;
            person.PhoneMobile = source.Mobile;
            person.Street = source.Adresse;
            // The parsed postal code is cast to short?, which keeps null as null; only values
            // within the short range survive the cast unchanged.
            person.Zip = (short?)MappingHelper.ParseNullableIntValue(source.PLZ);

            return person;
        }

        /// <summary>
        /// Maps a person back to the tax1 person type
        /// </summary>
        /// <param name="source">The source.</param>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public static SelneRelDataPersonalienPerson MapPersonBack(Person source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A fresh record is filled here, so properties not assigned below keep their default
            // values.
            SelneRelDataPersonalienPerson personalientransfer = new SelneRelDataPersonalienPerson();
            Logger.Debug("map  person totax1  person object");

            personalientransfer.Ort = source.City;


            personalientransfer.Geburtsdatum = MappingHelper.DateTimeToString(source.DateOfBirth);

            personalientransfer.Firma = source.Employer;
            personalientransfer.FaxGesch = source.FaxBusiness;
            personalientransfer.FaxPrivat = source.FaxPrivate;
            personalientransfer.Vorname = source.FirstName;
            // A gender other than Male or Female, or none, writes a null code.
            personalientransfer.Geschlecht = Enums.GenderTypeMapper.Map(source.Gender);
            personalientransfer.Name = source.LastName;
            personalientransfer.AHVNr = source.OasiNumber;
            personalientransfer.TelGesch = source.PhoneBusiness;
            personalientransfer.TelPrivat = source.PhonePrivate;
            personalientransfer.Mobile = source.PhoneMobile;
            personalientransfer.Adresse = source.Street;
            personalientransfer.PLZ = MappingHelper.IntToString(source.Zip);

            return personalientransfer;
        }

    }
}
