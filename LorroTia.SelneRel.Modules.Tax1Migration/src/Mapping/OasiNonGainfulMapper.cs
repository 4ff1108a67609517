/*
 * Converts the AHV data for persons without gainful employment between the SelneRel AHVnichtErwerb
 * record and the OasiNonGainful model, in both directions. Person-level fields are kept flat on
 * the model as Leading and Second pairs, found in or written to the Person list by id "1" or "2".
 * Asset and pension-income rows are copied one for one, in order. Reading keeps a missing total as
 * null while other amounts fall back to zero; writing always emits both persons and numbers the
 * rows from zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping
{
    internal class OasiNonGainfulMapper
    {
        /// <summary>
        /// Ids of the two persons in the Person list; the asset and pension rows use their own
        /// separate numbering.
        /// </summary>
        private const string ID_PERSON_LEADING = "1";
        private const string ID_PERSON_SECOND = "2";

        /// <summary>
        /// Mapt von den Tax-Objekten zum <see cref="OasiNonGainful"/> Objekt.
        /// </summary>
        /// <param name="source">Das SelneRel-Objekt.</param>
        /// <param name="family">Die Familie.</param>
        /// <returns>Ein <see cref="OasiNonGainful"/> Objekt.</returns>
        public OasiNonGainful Map(SelneRelData source, Family family)
        {
            // source.AHVnichtErwerb is read without a check, so it must be non-null or a
            // NullReferenceException follows.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var destination = new OasiNonGainful { Year = MappingHelper.ParseIntValue(source.AHVnichtErwerb.Berechnungsjahr, default(int?)), Family = family };

            // No entry with id "1" leaves the Leading fields as OasiNonGainful initializes them;
            // duplicate ids make SingleOrDefault throw InvalidOperationException.
            var selneRelDataAhvPersonSource = source.AHVnichtErwerb.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_LEADING, StringComparison.Ordinal));
            if (selneRelDataAhvPersonSource != null)
            {
                destination.ArrivalChLeading = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSource.Zuzug);
                destination.DeceaseDateLeading = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSource.Verstorben);
                destination.DepartureChLeading = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSource.Wegzug);
                // Only gross income is flattened to 0 by GetValueOrDefault; the date and flag
                // results are assigned as returned by their parse calls.
                destination.GrossIncomeLeading = MappingHelper.ParseNullableDecimalValue(selneRelDataAhvPersonSource.Bruttoeinkommen).GetValueOrDefault();
                destination.IsFullyEmployedLeading = MappingHelper.ParseBool(selneRelDataAhvPersonSource.VollErwerbstaetig, default(bool?));
                // Only the first entry of the list is read and any further ones are ignored; an
                // empty list gives null to ParseBool.
                var hasDomicilieOutsideCh = selneRelDataAhvPersonSource.WohnsitzAusserhalbCH.FirstOrDefault();
                destination.HasDomicileOutsideChLeading = MappingHelper.ParseBool(hasDomicilieOutsideCh, default(bool?));
            }

            // Same steps as for the leading person, applied to id "2" and the Second fields.
            var selneRelDataAhvPersonSourceSecond = source.AHVnichtErwerb.Person.SingleOrDefault(p => string.Equals(p.id, ID_PERSON_SECOND, StringComparison.Ordinal));
            if (selneRelDataAhvPersonSourceSecond != null)
            {
                destination.ArrivalChSecond = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSourceSecond.Zuzug);
                destination.DeceaseDateSecond = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSourceSecond.Verstorben);
                destination.DepartureChSecond = MappingHelper.ParseNullableDateTime(selneRelDataAhvPersonSourceSecond.Wegzug);
                destination.GrossIncomeSecond = MappingHelper.ParseNullableDecimalValue(selneRelDataAhvPersonSourceSecond.Bruttoeinkommen).GetValueOrDefault();
                destination.IsFullyEmployedSecond = MappingHelper.ParseBool(selneRelDataAhvPersonSourceSecond.VollErwerbstaetig, default(bool?));
                var hasDomicilieOutsideCh = selneRelDataAhvPersonSourceSecond.WohnsitzAusserhalbCH.FirstOrDefault();
                destination.HasDomicileOutsideChSecond = MappingHelper.ParseBool(hasDomicilieOutsideCh, default(bool?));
            }


            // New collections are always assigned, so the result has empty lists rather than nulls
            // when the source has no rows; row ids from the source are not read.
            destination.Assets = new Collection<OasiNonGainfulAsset>();
            foreach (var item in source.AHVnichtErwerb.Vermoegen)
            {
                var asset = new OasiNonGainfulAsset
                {
                    AssetsWithUsufruct = MappingHelper.ParseNullableDecimalValue(item.VermoegenValue).GetValueOrDefault(),
                    RealEstateNetAssets = MappingHelper.ParseNullableDecimalValue(item.Liegenschaften).GetValueOrDefault(),
                    SavingsAccounts = MappingHelper.ParseNullableDecimalValue(item.Sparkonti).GetValueOrDefault(),
                    Securities = MappingHelper.ParseNullableDecimalValue(item.Wertpapiere).GetValueOrDefault(),
                    Total = MappingHelper.ParseNullableDecimalValue(item.Betrag),
                };

                destination.Assets.Add(asset);
            }

            // Pension rows follow the asset pattern: components default to 0 and Total stays
            // nullable.
            destination.Pensions = new Collection<OasiNonGainfulPension>();
            foreach (var item in source.AHVnichtErwerb.Renteneinkommen)
            {
                var pension = new OasiNonGainfulPension
                {
                    Alimonies = MappingHelper.ParseNullableDecimalValue(item.Unterhalt).GetValueOrDefault(),
                    BusinessIncomeOutsideCh = MappingHelper.ParseNullableDecimalValue(item.ErwerbseinkommenAusland).GetValueOrDefault(),
                    DailyAllowancesSichnessAccident = MappingHelper.ParseNullableDecimalValue(item.Taggelder).GetValueOrDefault(),
                    Pensions = MappingHelper.ParseNullableDecimalValue(item.Renten).GetValueOrDefault(),
                    PensionsDependentChildren = MappingHelper.ParseNullableDecimalValue(item.Kinderrenten).GetValueOrDefault(),
                    RegularAllocation = MappingHelper.ParseNullableDecimalValue(item.Zuwendung).GetValueOrDefault(),
                    RentValueApptFreeOfCharge = MappingHelper.ParseNullableDecimalValue(item.Mietwert).GetValueOrDefault(),
                    Scholarships = MappingHelper.ParseNullableDecimalValue(item.Stipendien).GetValueOrDefault(),
                    StopGapAnnuity = MappingHelper.ParseNullableDecimalValue(item.Ueberbrueckungsrente).GetValueOrDefault(),
                    UnemploymentBenefits = MappingHelper.ParseNullableDecimalValue(item.ArbeitlosenUnterstuetzung).GetValueOrDefault(),
                    Total = MappingHelper.ParseNullableDecimalValue(item.Betrag),
                };

                destination.Pensions.Add(pension);
            }

            return destination;
        }

        /// <summary>
        /// Mapt vom <see cref="OasiNonGainful"/> Objekt zu dem Tax-Objekt.
        /// </summary>
        /// <param name="source">Enthält die Quelldaten, welche auf das Tax-Objekt gemappt werden.</param>
        /// <returns>Ein <see cref="SelneRelDataAHVnichtErwerb"/> Objekt mit den Daten aus der Quelle.</returns>
        public SelneRelDataAHVnichtErwerb Map(OasiNonGainful source)
        {
            // Assets and Pensions on source must also be non-null, since the loops below enumerate
            // them without a check.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            var destination = new SelneRelDataAHVnichtErwerb { Berechnungsjahr = MappingHelper.IntToString(source.Year) };

            // The leading person is always written, even when none of its fields were ever set.
            var personLeading = new SelneRelDataAHVnichtErwerbPersonAhv
            {
                id = ID_PERSON_LEADING,
                Zuzug = MappingHelper.DateTimeToString(source.ArrivalChLeading),
                Verstorben = MappingHelper.DateTimeToString(source.DeceaseDateLeading),
                Wegzug = MappingHelper.DateTimeToString(source.DepartureChLeading),
                Bruttoeinkommen = MappingHelper.DecimalToString(source.GrossIncomeLeading),
                VollErwerbstaetig = MappingHelper.BoolToString(source.IsFullyEmployedLeading),
            };
            // The flag is wrapped in a one-element list, which matches the forward Map reading
            // only its first entry.
            var domicilieOutsideChLeading = MappingHelper.BoolToString(source.HasDomicileOutsideChLeading);
            personLeading.WohnsitzAusserhalbCH.Add(domicilieOutsideChLeading);

            destination.Person.Add(personLeading);

            // The second person is written unconditionally too, so the output always holds exactly
            // two Person entries, unlike the forward Map, which tolerates either one being absent.
            var personSecond = new SelneRelDataAHVnichtErwerbPersonAhv
            {
                id = ID_PERSON_SECOND,
                Zuzug = MappingHelper.DateTimeToString(source.ArrivalChSecond),
                Verstorben = MappingHelper.DateTimeToString(source.DeceaseDateSecond),
                Wegzug = MappingHelper.DateTimeToString(source.DepartureChSecond),
                Bruttoeinkommen = MappingHelper.DecimalToString(source.GrossIncomeSecond),
                VollErwerbstaetig = MappingHelper.BoolToString(source.IsFullyEmployedSecond),
            };
            var domicilieOutsideChSecond = MappingHelper.BoolToString(source.HasDomicileOutsideChSecond);
            personSecond.WohnsitzAusserhalbCH.Add(domicilieOutsideChSecond);

            destination.Person.Add(personSecond);

            // Row ids are positions counted from 0 within each list: three assets get ids from 0,
            // 1 and 2 in source order.
            int id = 0;
            foreach (var item in source.Assets)
            {
                var vermoegen = new Vermoegen
                {
                    id = MappingHelper.IntToString(id),
                    VermoegenValue = MappingHelper.DecimalToString(item.AssetsWithUsufruct),
                    Liegenschaften = MappingHelper.DecimalToString(item.RealEstateNetAssets),
                    Sparkonti = MappingHelper.DecimalToString(item.SavingsAccounts),
                    Wertpapiere = MappingHelper.DecimalToString(item.Securities),
                    Betrag = MappingHelper.DecimalToString(item.Total),
                };

                destination.Vermoegen.Add(vermoegen);

                id++;
            }

            // Reset so that pension rows are numbered from 0 independently of how many asset rows
            // were written.
            id = 0;
            foreach (var item in source.Pensions)
            {
                var renteneinkommen = new SelneRelDataAHVnichtErwerbRenteneinkommen
                {
                    id = MappingHelper.IntToString(id),
                    Unterhalt = MappingHelper.DecimalToString(item.Alimonies),
                    ErwerbseinkommenAusland = MappingHelper.DecimalToString(item.BusinessIncomeOutsideCh),
                    Taggelder = MappingHelper.DecimalToString(item.DailyAllowancesSichnessAccident),
                    Renten = MappingHelper.DecimalToString(item.Pensions),
                    Kinderrenten = MappingHelper.DecimalToString(item.PensionsDependentChildren),
                    Zuwendung = MappingHelper.DecimalToString(item.RegularAllocation),
                    Mietwert = MappingHelper.DecimalToString(item.RentValueApptFreeOfCharge),
                    Stipendien = MappingHelper.DecimalToString(item.Scholarships),
                    Ueberbrueckungsrente = MappingHelper.DecimalToString(item.StopGapAnnuity),
                    ArbeitlosenUnterstuetzung = MappingHelper.DecimalToString(item.UnemploymentBenefits),
                    Betrag = MappingHelper.DecimalToString(item.Total),
                };

                destination.Renteneinkommen.Add(renteneinkommen);

                // Incremented after the row is added, so the first row keeps id 0.
                id++;
            }

            return destination;
        }
    }
}
