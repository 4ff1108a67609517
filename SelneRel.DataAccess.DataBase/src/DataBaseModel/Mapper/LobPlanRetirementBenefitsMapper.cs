/*
 * Copies one set of LOB plan retirement benefit figures between the business object and its
 * database entity, with one Perform override for each direction. Both overrides check their
 * arguments and then copy an Id, the owning plan's LobPlanId, a benefits type enum stored as an
 * int, and twelve amounts. No value is derived or recomputed on either side.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobPlanRetirementBenefitsMapper : Mapper<LobPlanRetirementBenefits,
        LobPlanRetirementBenefitsEntity>
    {
        /// <summary>
        /// Entity-to-business direction: fills an existing LobPlanRetirementBenefits instance in
        /// place.
        /// </summary>
        protected override void Perform(LobPlanRetirementBenefitsEntity source, LobPlanRetirementBenefits target)
        {
            // A null source or target throws before anything is assigned.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            // The int is cast to the enum without validation, so an undefined stored number passes
            // through as an undefined enum value.
            target.LobPlanRetirementBenefitsType = (LobPlanRetirementBenefitsType)source.LobPlanRetirementBenefitsType;

            // The twelve amounts form a grid of capital, pension and children's pension, each
            // split into mandatory or total and without or with interests. Each cell is copied
            // alone; for example, a total is not checked against or rebuilt from its mandatory
            // part.
            target.RetirementCapitalMandatoryWithoutInterests = source.RetirementCapitalMandatoryWithoutInterests;
            target.RetirementCapitalMandatoryWithInterests = source.RetirementCapitalMandatoryWithInterests;
            target.RetirementCapitalTotalWithoutInterests = source.RetirementCapitalTotalWithoutInterests;
            target.RetirementCapitalTotalWithInterests = source.RetirementCapitalTotalWithInterests;

            target.RetirementPensionMandatoryWithoutInterests = source.RetirementPensionMandatoryWithoutInterests;
            target.RetirementPensionMandatoryWithInterests = source.RetirementPensionMandatoryWithInterests;
            target.RetirementPensionTotalWithoutInterests = source.RetirementPensionTotalWithoutInterests;
            target.RetirementPensionTotalWithInterests = source.RetirementPensionTotalWithInterests;

            target.RetirementChildrenPensionMandatoryWithoutInterests = source.RetirementChildrenPensionMandatoryWithoutInterests;
            target.RetirementChildrenPensionMandatoryWithInterests = source.RetirementChildrenPensionMandatoryWithInterests;
            target.RetirementChildrenPensionTotalWithoutInterests = source.RetirementChildrenPensionTotalWithoutInterests;
            target.RetirementChildrenPensionTotalWithInterests = source.RetirementChildrenPensionTotalWithInterests;
        }


        /// <summary>
        /// Business-to-entity direction, the mirror of the override above, including the same
        /// argument checks.
        /// </summary>
        protected override void Perform(LobPlanRetirementBenefits source, LobPlanRetirementBenefitsEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            // The enum's underlying number is what gets stored, so renumbering enum members
            // changes the meaning of existing rows.
            target.LobPlanRetirementBenefitsType = (int)source.LobPlanRetirementBenefitsType;

            target.RetirementCapitalMandatoryWithoutInterests = source.RetirementCapitalMandatoryWithoutInterests;
            target.RetirementCapitalMandatoryWithInterests = source.RetirementCapitalMandatoryWithInterests;
            target.RetirementCapitalTotalWithoutInterests = source.RetirementCapitalTotalWithoutInterests;
            target.RetirementCapitalTotalWithInterests = source.RetirementCapitalTotalWithInterests;

            target.RetirementPensionMandatoryWithoutInterests = source.RetirementPensionMandatoryWithoutInterests;
            target.RetirementPensionMandatoryWithInterests = source.RetirementPensionMandatoryWithInterests;
            target.RetirementPensionTotalWithoutInterests = source.RetirementPensionTotalWithoutInterests;
            target.RetirementPensionTotalWithInterests = source.RetirementPensionTotalWithInterests;

            target.RetirementChildrenPensionMandatoryWithoutInterests = source.RetirementChildrenPensionMandatoryWithoutInterests;
            target.RetirementChildrenPensionMandatoryWithInterests = source.RetirementChildrenPensionMandatoryWithInterests;
            target.RetirementChildrenPensionTotalWithoutInterests = source.RetirementChildrenPensionTotalWithoutInterests;
            target.RetirementChildrenPensionTotalWithInterests = source.RetirementChildrenPensionTotalWithInterests;
        }
    }
}
