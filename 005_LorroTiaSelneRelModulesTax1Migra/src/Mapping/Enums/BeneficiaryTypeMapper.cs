using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    /// <summary>
    /// Unknown relation codes, including null, map to BeneficiaryType.Unknown and never throw; only
    /// a whole code string matches, so "01" is not "1".
    /// </summary>
    internal static class BeneficiaryTypeMapper
    {
        /// <summary>
        /// The codes are compared as exact strings, so leading zeros or whitespace fall through to
        /// Unknown. There is no reverse mapping here, so beneficiary types cannot be written back.
        /// </summary>
        public static BeneficiaryType Map(string relationId)
        {
            switch (relationId)
            {
                case "1":
                    return BeneficiaryType.KinderOhneEigeneAnspruechePersonenzaehlungBVG;
                case "100":
                    return BeneficiaryType.Lebenspartner;
                case "9":
                    return BeneficiaryType.NachgewieseneUnterstuetzung;
                case "11":
                    return BeneficiaryType.Witwe;
                case "12":
                    return BeneficiaryType.WitweMitKinderrente;
                case "13":
                    return BeneficiaryType.Witwer;
                case "21":
                    return BeneficiaryType.Wit_erTeilerwerbsunfaehig;
                case "22":
                    return BeneficiaryType.Wit_erTeilerwerbsunfaehigMitKinderrente;
                case "23":
                    return BeneficiaryType.Geschiedener;
                case "24":
                    return BeneficiaryType.Geschiedene;
                case "31":
                    return BeneficiaryType.AlterWit_erGeschiedenerMitEinemKind;
                case "32":
                    return BeneficiaryType.AlterWit_erGeschiedenerMitMehrerenKindern;
                case "33":
                    return BeneficiaryType.Kinder_oderGeschiedenenrenteBeiWiederverheiratung;
                case "41":
                    return BeneficiaryType.InvaliderWitwerWitwe;
                case "42":
                    return BeneficiaryType.InvaliderWitwerWitweMitKindern;
                case "43":
                    return BeneficiaryType.InvalideGeschiedene;
                case "2":
                    return BeneficiaryType.Ausbildungskinder;
                case "3":
                    return BeneficiaryType.InvalideKinder;
                case "4":
                    return BeneficiaryType.Scheidungskinder;
                case "61":
                    return BeneficiaryType.AltrenteBetagte;
                case "62":
                    return BeneficiaryType.AltrenteWitwenWitwer;
                case "63":
                    return BeneficiaryType.AltrenteInvaliditaet;
                case "64":
                    return BeneficiaryType.AltrenteGeschiedene;
                case "65":
                    return BeneficiaryType.Jahresrente_Kinderrente;
                case "66":
                    return BeneficiaryType.Jahresrente_BasisKinderrente;
                case "69":
                    return BeneficiaryType.Jahresrente_KinderOhneEigeneAnspruechePersonenzaehlungBVG;
                case "71":
                    return BeneficiaryType.AeltererWit_er;
                case "72":
                    return BeneficiaryType.AeltereGeschiedene;
                case "91":
                    return BeneficiaryType.LeistungDer_Us;
                default:
                    return BeneficiaryType.Unknown;
            }
        }
    }
}
