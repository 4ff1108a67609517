/*
 * Copies a miscellaneous asset record between the business object and its database entity, in both
 * directions. There is one Perform override per direction, and it fills an existing target in
 * place instead of creating one. Both overrides assign the same properties one to one, with no
 * conversion or validation, so a load followed by a save writes back the values that were read. A
 * property added to only one method is lost on load or on save. The benefit fields fall into
 * disability and death blocks, each split into accident and illness cases, followed by a
 * retirement block.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class AssetMiscellaneousMapper : Mapper<AssetMiscellaneous, AssetMiscellaneousEntity> {
        /// <summary>
        /// Load direction, which fills the business object from the entity row. Both arguments are
        /// checked before the first assignment, so a null argument throws before the target is
        /// changed.
        /// </summary>
        protected override void Perform(AssetMiscellaneousEntity source, AssetMiscellaneous target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            // Keys are copied verbatim, so the business object keeps the same Id and
            // AssetsDetailId as the row it was read from.
            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;

            /* Invalid­itäts­kapital als Folge eines Unfalles */
            target.DisablilityCapitalAccident = source.DisablilityCapitalAccident;

            /* Invalid­itäts­rente als Folge eines Unfalles */
            target.DisablilityPensionAccident = source.DisablilityPensionAccident;
            // The pension period is carried as two independent values. Nothing here requires the
            // from date to precede the until date; whatever pair the entity holds is passed on.
            target.DisablilityPensionFromDateAccident = source.DisablilityPensionFromDateAccident;
            target.DisablilityPensionUntilDateAccident = source.DisablilityPensionUntilDateAccident;

            /* Invalid­itäts­kapital als Folge einer Krankheit*/
            target.DisablilityCapitaIllness = source.DisablilityCapitaIllness;

            /* Invalid­itäts­rente als Folge einer Krankheit */
            target.DisablilityPensionIllness = source.DisablilityPensionIllness;
            // Same from/until pattern as the accident pension, kept as a separate pair so that the
            // illness and accident periods can differ.
            target.DisablilityPensionFromDateIllness = source.DisablilityPensionFromDateIllness;
            target.DisablilityPensionUntilDateIllness = source.DisablilityPensionUntilDateIllness;

            /* Todesfallkapital als Folge eines Unfalls */
            target.DeathCapitalAccident = source.DeathCapitalAccident;

            /* Todesfallrente als Folge eines Unfalls */
            target.DeathPensionAccident = source.DeathPensionAccident;
            // The death pension dates follow the same independent two-value pattern as the
            // disability pensions above.
            target.DeathPensionFromDateAccident = source.DeathPensionFromDateAccident;
            target.DeathPensionUntilDateAccident = source.DeathPensionUntilDateAccident;

            /* Todesfallkapital als Folge einer Krankheit */
            target.DeathCapitalIllness = source.DeathCapitalIllness;

            /* Todesfallrente als Folge einer Krankheit */
            target.DeathPensionIllness = source.DeathPensionIllness;
            target.DeathPensionFromDateIllness = source.DeathPensionFromDateIllness;
            target.DeathPensionUntilDateIllness = source.DeathPensionUntilDateIllness;

            /* Altersleistung */
            target.RetirementCapital = source.RetirementCapital;
            // Retirement has one capital, one pension and one date range, with no accident or
            // illness split.
            target.RetirementPension = source.RetirementPension;
            target.RetirementPensionFromDate = source.RetirementPensionFromDate;
            target.RetirementPensionUntilDate = source.RetirementPensionUntilDate;

            // This flag sits outside the grouped benefit blocks but is mapped the same way, as a
            // direct copy.
            target.RetirementBenefitsAvailableInCaseOfDisability =
                source.RetirementBenefitsAvailableInCaseOfDisability;
        }

        /// <summary>
        /// Save direction, which writes the business object into the entity. It copies the same
        /// property list in the same order as the load method, and the two methods must be kept in
        /// step.
        /// </summary>
        protected override void Perform(AssetMiscellaneous source, AssetMiscellaneousEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            // Copying Id onto the entity means the entity takes the business object's key, so the
            // object's Id decides which row the entity stands for.
            target.Id = source.Id;
            target.AssetsDetailId = source.AssetsDetailId;
            target.Description = source.Description;

            /* Invalid­itäts­kapital als Folge eines Unfalles */
            target.DisablilityCapitalAccident = source.DisablilityCapitalAccident;

            /* Invalid­itäts­rente als Folge eines Unfalles */
            target.DisablilityPensionAccident = source.DisablilityPensionAccident;
            target.DisablilityPensionFromDateAccident = source.DisablilityPensionFromDateAccident;
            target.DisablilityPensionUntilDateAccident = source.DisablilityPensionUntilDateAccident;

            /* Invalid­itäts­kapital als Folge einer Krankheit*/
            target.DisablilityCapitaIllness = source.DisablilityCapitaIllness;

            /* Invalid­itäts­rente als Folge einer Krankheit */
            target.DisablilityPensionIllness = source.DisablilityPensionIllness;
            target.DisablilityPensionFromDateIllness = source.DisablilityPensionFromDateIllness;
            target.DisablilityPensionUntilDateIllness = source.DisablilityPensionUntilDateIllness;

            /* Todesfallkapital als Folge eines Unfalls */
            target.DeathCapitalAccident = source.DeathCapitalAccident;

            /* Todesfallrente als Folge eines Unfalls */
            target.DeathPensionAccident = source.DeathPensionAccident;
            target.DeathPensionFromDateAccident = source.DeathPensionFromDateAccident;
            target.DeathPensionUntilDateAccident = source.DeathPensionUntilDateAccident;

            /* Todesfallkapital als Folge einer Krankheit */
            target.DeathCapitalIllness = source.DeathCapitalIllness;

            /* Todesfallrente als Folge einer Krankheit */
            target.DeathPensionIllness = source.DeathPensionIllness;
            target.DeathPensionFromDateIllness = source.DeathPensionFromDateIllness;
            target.DeathPensionUntilDateIllness = source.DeathPensionUntilDateIllness;

            /* Altersleistung */
            target.RetirementCapital = source.RetirementCapital;
            target.RetirementPension = source.RetirementPension;
            target.RetirementPensionFromDate = source.RetirementPensionFromDate;
            target.RetirementPensionUntilDate = source.RetirementPensionUntilDate;

            // Last assignment in the save direction. Any new benefit field also needs a matching
            // line in the load method above.
            target.RetirementBenefitsAvailableInCaseOfDisability =
                source.RetirementBenefitsAvailableInCaseOfDisability;
        }
    }
}
