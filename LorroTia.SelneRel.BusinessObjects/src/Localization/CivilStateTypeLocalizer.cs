/*
 * Returns display text for CivilStateType values to the EnumLocalizer base. Each of Married,
 * Regpartnership, Single, Divorced and Widowed reads the matching CivilStateEnum property of
 * Resources.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using System;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    public class CivilStateTypeLocalizer : EnumLocalizer<CivilStateType> {

        protected override string GetLocalizedEnumString(CivilStateType value) {
            switch (value) {
                case CivilStateType.Married:
                    return Resources.CivilStateEnumMarried;
                case CivilStateType.Regpartnership:
                    return Resources.CivilStateEnumRegpartnership;
                case CivilStateType.Single:
                    return Resources.CivilStateEnumSingle;
                case CivilStateType.Divorced:
                    return Resources.CivilStateEnumDivorced;
                case CivilStateType.Widowed:
                    return Resources.CivilStateEnumWidowed;
                // Values outside these five cases return null, so a member added to CivilStateType
                // has no text until a case is added here.
                default:
                    return null;
            }
        }
    }
}
