/*
 * Copies a loss carried forward between the business LossCarriedForward and the database
 * LossesCarriedForwardEntity. The class name and the entity use the plural form and the business
 * type uses the singular. The business-to-entity override comes first here, the reverse of the
 * order in the neighbouring mappers. Both overrides check for null and then copy the same five
 * values.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LossesCarriedForwardMapper : Mapper<LossCarriedForward, LossesCarriedForwardEntity>
    {
        protected override void Perform(LossCarriedForward source, LossesCarriedForwardEntity target)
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
            // The canton and federal annual losses are kept as two separate values. Neither is
            // derived from the other, and Year is copied without any range check.
            target.AnnualLossCanton = source.AnnualLossCanton;
            target.AnnualLossFederation = source.AnnualLossFederation;
            target.Year = source.Year;
            target.ProfitCapitalDetailsId = source.ProfitCapitalDetailsId;
        }


        protected override void Perform(LossesCarriedForwardEntity source, LossCarriedForward target)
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
            target.AnnualLossCanton = source.AnnualLossCanton;
            target.AnnualLossFederation = source.AnnualLossFederation;
            target.Year = source.Year;
            target.ProfitCapitalDetailsId = source.ProfitCapitalDetailsId;
        }
    }
}
