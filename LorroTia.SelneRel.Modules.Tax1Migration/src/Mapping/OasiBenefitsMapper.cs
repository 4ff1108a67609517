/*
 * Converts AHV benefit-calculator data for up to two persons between the SelneRel tax records and
 * the OasiBenefitCalculator model, in both directions. The forward Map pairs each person's
 * AHVRechner entry with the IKErfassung entry of the same id and parses their text fields into
 * numbers. The reverse Map formats the numbers back to text and returns both record kinds
 * together, one pair per person who is present. The two private MapOasiPerson overloads do the
 * per-person work for each direction, and the string constants are the only link between a
 * calculator entry and its accounts record.
 */
namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
    using LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums;

    internal class OasiBenefitsMapper
    {
        /// <summary>
        /// Person ids shared by both record kinds and both directions: "1" is always the leading
        /// person and "2" the second, so changing either value breaks the pairing of AHVRechner and
        /// IKErfassung entries.
        /// </summary>
        private const string ID_PERSON_LEADING = "1";
        private const string ID_PERSON_SECOND = "2";

        /// <summary>
        ///   Mapt die übergebene Objektinstanz auf ein <see cref="OasiBenefitCalculator" /> Objekt.
        /// </summary>
        public OasiBenefitCalculator Map(SelneRelData source, Family family)
        {
            // Only source is checked; family is stored on the result as given, including null.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var destination = new OasiBenefitCalculator { Family = family };

            // SingleOrDefault yields null when no entry has id "1", which leaves the leading
            // definition unset; two entries with that id make it throw InvalidOperationException.
            var leadingOasiBenefitCalculatorSource =
                source.AHVRechner.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_LEADING, StringComparison.Ordinal));
            if (leadingOasiBenefitCalculatorSource != null)
            {
                // The accounts record is found by the same id, not by position; when none exists,
                // null is passed on and the definition gets no individual accounts.
                var ikErfassung =
                    source.IKErfassung.SingleOrDefault(ik => string.Equals(ik.id, ID_PERSON_LEADING, StringComparison.Ordinal));

                destination.OasiBenefitCalculatorDefinitionLeading = MapOasiPerson(leadingOasiBenefitCalculatorSource, ikErfassung);
            }

            var secondOasiBenefitCalculatorSource =
                source.AHVRechner.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_SECOND, StringComparison.Ordinal));
            if (secondOasiBenefitCalculatorSource != null)
            {
                var ikErfassung =
                    source.IKErfassung.SingleOrDefault(ik => string.Equals(ik.id, ID_PERSON_SECOND, StringComparison.Ordinal));

                destination.OasiBenefitCalculatorDefinitionSecond = MapOasiPerson(secondOasiBenefitCalculatorSource, ikErfassung);
            }

            return destination;
        }

        /// <summary>
        /// Mapt vom <see cref="OasiBenefitCalculator"/> Objekt zu den Tax-Objekten.
        /// </summary>
        /// <param name="source">Das <see cref="OasiBenefitCalculator"/> Objekt.</param>
        /// <param name="ikErfassungen">Erhält die individuellen Konten der Personen.</param>
        /// <returns>Eine Liste mit den AHV-Berechnern der beiden Personen.</returns>
        public ICollection<SelneRelDataAHVRechner> Map(OasiBenefitCalculator source, out ICollection<SelneRelDataIKErfassung> ikErfassungen)
        {
            // Throws before the out parameter is assigned, so on a null source the caller gets no
            // collections.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var destination = new List<SelneRelDataAHVRechner>();
            // Assigned before any mapping, so even a calculator with neither definition set
            // returns two empty collections rather than nulls.
            ikErfassungen = new Collection<SelneRelDataIKErfassung>();

            // Both output lists grow in step, so index i of each belongs to the same person; with
            // only the second definition set, each list holds one element with id "2".
            if (source.OasiBenefitCalculatorDefinitionLeading != null)
            {
                SelneRelDataIKErfassung ikErfassung;
                var oasiPerson = MapOasiPerson(
                    source.OasiBenefitCalculatorDefinitionLeading,
                    ID_PERSON_LEADING,
                    out ikErfassung);

                destination.Add(oasiPerson);
                ikErfassungen.Add(ikErfassung);
            }

            if (source.OasiBenefitCalculatorDefinitionSecond != null)
            {
                SelneRelDataIKErfassung ikErfassung;
                var oasiPerson = MapOasiPerson(
                    source.OasiBenefitCalculatorDefinitionSecond,
                    ID_PERSON_SECOND,
                    out ikErfassung);

                destination.Add(oasiPerson);
                ikErfassungen.Add(ikErfassung);
            }

            return destination;
        }

        /// <summary>
        /// An empty or missing numeric field maps to zero, the value an unset field has; a malformed
        /// value throws InvalidOperationException.
        /// </summary>
        private static OasiBenefitCalculatorDefinition MapOasiPerson(
            SelneRelDataAHVRechner person,
            SelneRelDataIKErfassung ikErfassungen)
        {
            // GetValueOrDefault turns a null parse result into 0, so an absent RenteAbAlter and
            // one holding zero both give AgeOfRetirement 0 and cannot be told apart after a round
            // trip.
            var oasiDefinition = new OasiBenefitCalculatorDefinition
            {
                AdditionalCreditItems =
                    MappingHelper.ParseNullableDecimalValue(person.zusGutschrift).GetValueOrDefault(),
                AgeOfRetirement = MappingHelper.ParseNullableIntValue(person.RenteAbAlter).GetValueOrDefault(),
                ChildrenAnnuitiesUntilAge =
                    MappingHelper.ParseNullableIntValue(person.KindRenteBis).GetValueOrDefault(),
                IncomeBeforeMarriage =
                    MappingHelper.ParseNullableDecimalValue(person.BisHeuteAusserEhe).GetValueOrDefault(),
                IncomeDuringMarriage =
                    MappingHelper.ParseNullableDecimalValue(person.BisHeuteInEhe).GetValueOrDefault(),
                IncomeUntilRetirement =
                    MappingHelper.ParseNullableDecimalValue(person.BisPens).GetValueOrDefault(),
                MissingBefore1979 = MappingHelper.ParseNullableIntValue(person.FehlJahreVor).GetValueOrDefault(),
                MissingSince1979 =
                    MappingHelper.ParseNullableIntValue(person.FehlJahreNach).GetValueOrDefault(),
                OasiEntryYear = MappingHelper.ParseNullableIntValue(person.EintJahr).GetValueOrDefault(),
                OasiCalculation = OasiCalculationMethodTypeMapper.Map(person.AHVEinkErf),
            };

            // IndividualAccounts is assigned only when an accounts record with an entry list
            // exists; otherwise it is left as the new object has it, and an empty entry list gives
            // an empty collection.
            if (ikErfassungen != null && ikErfassungen.IKEintrag != null)
            {
                oasiDefinition.IndividualAccounts = new Collection<OasiBenefitCalculatorIndividualAccount>();
                foreach (var item in ikErfassungen.IKEintrag)
                {
                    var indiviualAccount = new OasiBenefitCalculatorIndividualAccount
                    {
                        AdditionalCredits =
                            MappingHelper.ParseNullableDecimalValue(item.ZusGutschrift).GetValueOrDefault(),
                        Amount = MappingHelper.ParseNullableDecimalValue(item.Betrag).GetValueOrDefault(),
                        Year = MappingHelper.ParseNullableIntValue(item.Jahr).GetValueOrDefault(),
                    };

                    oasiDefinition.IndividualAccounts.Add(indiviualAccount);
                }
            }

            return oasiDefinition;
        }

        /// <summary>
        /// Reverse of the overload above: returns the calculator entry and hands back the accounts
        /// record through the out parameter, both stamped with the same id so the forward Map can
        /// pair them again.
        /// </summary>
        private static SelneRelDataAHVRechner MapOasiPerson(
            OasiBenefitCalculatorDefinition oasiPerson, string id, out SelneRelDataIKErfassung ikErfassungen)
        {
            var person = new SelneRelDataAHVRechner
            {
                id = id,
                zusGutschrift = MappingHelper.DecimalToString(oasiPerson.AdditionalCreditItems),
                RenteAbAlter = MappingHelper.IntToString(oasiPerson.AgeOfRetirement),
                KindRenteBis = MappingHelper.IntToString(oasiPerson.ChildrenAnnuitiesUntilAge),
                BisHeuteAusserEhe = MappingHelper.DecimalToString(oasiPerson.IncomeBeforeMarriage),
                BisHeuteInEhe = MappingHelper.DecimalToString(oasiPerson.IncomeDuringMarriage),
                BisPens = MappingHelper.DecimalToString(oasiPerson.IncomeUntilRetirement),
                FehlJahreVor = MappingHelper.IntToString(oasiPerson.MissingBefore1979),
                FehlJahreNach = MappingHelper.IntToString(oasiPerson.MissingSince1979),
                EintJahr = MappingHelper.IntToString(oasiPerson.OasiEntryYear),
                AHVEinkErf = OasiCalculationMethodTypeMapper.Map(oasiPerson.OasiCalculation),
            };

            // The accounts record is created even when there are no accounts, so the caller always
            // gets one per present person, carrying the id.
            ikErfassungen = new SelneRelDataIKErfassung { id = id };
            if (oasiPerson.IndividualAccounts != null)
            {
                foreach (var item in oasiPerson.IndividualAccounts)
                {
                    var indiviualAccount = new SelneRelDataIKErfassungIKEintrag()
                    {
                        ZusGutschrift =
                            MappingHelper.DecimalToString(item.AdditionalCredits),
                        Betrag = MappingHelper.DecimalToString(item.Amount),
                        Jahr = MappingHelper.IntToString(item.Year),
                    };

                    // The new record must already expose an IKEintrag collection, because entries
                    // are added here without creating one.
                    ikErfassungen.IKEintrag.Add(indiviualAccount);
                }
            }

            return person;
        }
    }
}
