/*
 * Copies personal provision settings, linked to a provision through ProvisionId, between the
 * business object and its database entity in both directions. The retirement age, needs rates,
 * Need fields and until-age limits are copied as they are. The two gap calculation types are enums
 * on the business side and int columns on the entity. Each Perform overload throws
 * ArgumentNullException on a null source or target before writing to the target.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class ProvisionPersonalSettingsMapper : Mapper<ProvisionPersonalSettings, ProvisionPersonalSettingsEntity>
    {
        protected override void Perform(ProvisionPersonalSettingsEntity source, ProvisionPersonalSettings target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if(target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
            target.RetirementAge = source.RetirementAge;
            target.RetirementNeedsRate = source.RetirementNeedsRate;
            target.NeedRetirement = source.NeedRetirement;
            target.DisabilityNeedsRate = source.DisabilityNeedsRate;
            target.DisabilityShortTermNeedsRate = source.DisabilityShortTermNeedsRate;
            target.NeedDisabilityShortTerm = source.NeedDisabilityShortTerm;
            target.NeedDisability = source.NeedDisability;
            target.DeathNeedsRate = source.DeathNeedsRate;
            target.NeedDeath = source.NeedDeath;
            // The int-to-enum casts do not validate. A stored number outside the defined members
            // still loads as a GapCalculationTypeDisability or GapCalculationTypeDeath value
            // rather than failing.
            target.GapCalculationTypeDisability = (GapCalculationTypeDisability)source.GapCalculationTypeDisability;
            // The until-age fields are copied unchanged, and nothing here checks them against
            // RetirementAge or against each other.
            target.GapCalculationDisabilityUntilAge = source.GapCalculationDisabilityUntilAge;
            target.GapCalculationTypeDeath = (GapCalculationTypeDeath)source.GapCalculationTypeDeath;
            target.GapCalculationDeathUntilAgeSpouse = source.GapCalculationDeathUntilAgeSpouse;
        }
        protected override void Perform(ProvisionPersonalSettings source, ProvisionPersonalSettingsEntity target)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.ProvisionId = source.ProvisionId;
            target.RetirementAge = source.RetirementAge;
            target.RetirementNeedsRate = source.RetirementNeedsRate;
            target.NeedRetirement = source.NeedRetirement;
            target.DisabilityNeedsRate = source.DisabilityNeedsRate;
            target.DisabilityShortTermNeedsRate = source.DisabilityShortTermNeedsRate;
            // NeedDisability and NeedDisabilityShortTerm are assigned in the opposite order to the
            // read overload. Each writes its own property, so the order does not matter.
            target.NeedDisability = source.NeedDisability;
            target.NeedDisabilityShortTerm = source.NeedDisabilityShortTerm;
            target.DeathNeedsRate = source.DeathNeedsRate;
            target.NeedDeath = source.NeedDeath;
            // Writing stores the enum's underlying int, which the read overload casts back to the
            // same member.
            target.GapCalculationTypeDisability = (int)source.GapCalculationTypeDisability;
            target.GapCalculationDisabilityUntilAge = source.GapCalculationDisabilityUntilAge;
            target.GapCalculationTypeDeath = (int)source.GapCalculationTypeDeath;
            target.GapCalculationDeathUntilAgeSpouse = source.GapCalculationDeathUntilAgeSpouse;
        }
    }
}
