/*
 * Supplies the default value text for a tax function parameter, chosen by its name.
 * GetDefaultValue lowercases Name and switches on it: most names map to fixed strings such as "",
 * "0", "1" or "12", while year, canton, municipality and similar names are resolved from the given
 * variant. Those lookups go through GetControlName and GetControl, which fetch the control of a
 * given ControlKind from the variant and return its CellName. Each lookup tries the Migration kind
 * first, then any LegalBody kinds, then the plain kind, and some end with a hard-coded fallback.
 * Names that are not listed return Resources.TaxParamNotFound.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions
{
using System;
using System.Globalization;

using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

/// <summary>
/// Name is the only state and must be set before GetDefaultValue is called, since it is lowercased
/// without a null check.
/// </summary>
public class Parameter
{
    public string Name { get; set; }

    /// <summary>
    /// Example: Name "Beitragsdauer" matches "beitragsdauer" and returns "12"; Name "Kanton" goes
    /// to GetCanton. A null variant is allowed: the control-based getters then return their
    /// fallbacks or an empty string.
    /// </summary>
    public string GetDefaultValue(VariantBase variant)
    {
        // All case labels are lowercase, including those with umlauts, so Name matches in any
        // casing.
        string name = this.Name.ToLower(System.Threading.Thread.CurrentThread.CurrentCulture);

        switch (name)
        {
            // These names have no default and produce an empty string.
            case "laendercode":
            case "satzbestkap":
            case "einkommennetto":
            case "satzbestgewreg":
            case "satzbestgewbund":
            case "satzbestkapital":
            case "vermögensertrag":
            case "dividendequalifiziert":
            case "sozialabzügeeinkommen":
            case "satzbestgewktgde":
            case "einkommensteuern":
            case "reserveparameter":
            case "einkommensatzbestimmend":
            case "einkommensteuerbar":
            case "steuerwertendejahr":
            case "wertliegenschaften":
            case "steuerwertanfangjahr":
                return string.Empty;
            // These names default to "12".
            case "beitragsdauer":
            case "beitragsdauermonatepartner":
            case "beitragsdauermonate":
                return "12";
            // These names default to "1".
            case "berechnunglig":
            case "ahvrente":
            case "bereich":
            case "ahvrentefaktor":
                return "1";
            case "geburtsdatum":
            case "bezeichnung":
            case "gruppe":
            case "verkaufsdatum":
            case "kaufdatum":
            case "bfsnr":
            case "geburtsdatumpartner":
            case "n":
                return string.Empty;
            // This is the largest group, and every name in it defaults to "0".
            case "betragbrutto":
            case "satzbestbund":
            case "qualbetktgde":
            case "satzgewktgde":
            case "betabzugbund":
            case "fraisdegarde":
            case "gewinngesamt":
            case "ohnezuschlag":
            case "betragbund":
            case "nettolohn1":
            case "nettolohn2":
            case "satzgewreg":
            case "gewinnbund":
            case "vorsteuern":
            case "berechnung":
            case "demicharge":
            case "diffbetrag":
            case "betragktgde":
            case "gewinnktgde":
            case "betragnetto":
            case "grossincome":
            case "bruttolohn1":
            case "bruttolohn2":
            case "qualbetbund":
            case "betabzugkap":
            case "gewregulaer":
            case "satzgewbund":
            case "satzkapital":
            case "nettogewinn":
            case "includeoasi":
            case "grenzgänger":
            case "nebenerwerb":
            case "vereinfacht":
            case "nutzungsart":
            case "betrag":
            case "renten":
            case "charge":
            case "gewreg":
            case "nachlasstotal":
            case "satzbestktgde":
            case "betabzugktgde":
            case "beitragauserw":
            case "kapitalgesamt":
            case "steuersubjekt":
            case "einkommenrein":
            case "gewsondersatz":
            case "kapitalw1":
            case "kapitalw2":
            case "gewinnreg":
            case "betbetrag":
            case "vermoegen":
            case "kaufpreis":
            case "geschaeft":
            case "reduziert":
            case "betanteil":
            case "netincome":
            case "uebreink":
            case "satzbest":
            case "abzugart":
            case "wertverm":
            case "gewktgde":
            case "qualbet":
            case "kapital":
            case "spezial":
            case "gewbund":
            case "jp":
            case "zweitverdiener":
            case "beitragauserw2":
            case "withtentatives":
            case "gewinnregulaer":
            case "einkommentotal":
            case "hauptverdiener":
            case "landwirtschaft":
            case "vollerwerbstaetig":
            case "vollerwerbstaetigpartner":
            case "beteiligungsabzugkapital":
            case "occupationalaccidentrate":
            case "prov":
            case "diff":
            case "kapitalweitere1":
            case "kapitalweitere2":
            case "anzahvivrentner":
            case "doppelverdiener":
            case "betabzugkapital":
            case "beteiligungsabzugbund":
            case "investedequitycapital":
            case "beteiligungsabzugktgde":
            case "beitragauserwerb":
            case "uebrigeeinkommen":
            case "vermoegenssteuer":
            case "beitragauserwerbpartner":
            case "administrationcostsrate":
            case "tarif":
            case "vermoegensteuerbar":
            case "dailyallowancerate":
            case "includedisabilityinsurance":
            case "includeincomecompensation":
            case "includelossofaquisitioninsurance":
            case "familyallowancescompensationfundrate":
            case "nonoccupationalaccidentrate":
            case "additionalaccidentinsurancerate":
            case "beforeoasireduction":
                return "0";
            // Both period names have no default.
            case "periodebund":
            case "periode":
                return string.Empty;
            case "steuerart":
                return "3";
            case "auszahlalter1":
            case "auszahlalter2":
                return "65";
            // These names all take the year resolved by GetYear.
            case "steuerjahr":
            case "sourceyear":
            case "yearofbirth":
            case "jahr":
            case "year":
            case "yearofreference":
                return this.GetYear(variant);
            case "targetyear":
                // The offset is returned as expression text rather than a computed number, e.g. a
                // year control on cell "C3" gives "C3 + 1".
                string year = this.GetYear(variant);
                if (!string.IsNullOrEmpty(year))
                {
                    return year + " + 1";
                }

                return year;
            case "steuernehmer":
                return "15";
            // All four canton names share one lookup that ends in a "BE" fallback.
            case "sourcecanton":
            case "kanton":
            case "canton":
            case "kanton2":
                return this.GetCanton(variant);
            case "gemeinde":
            case "sourcemunicipality":
                return this.GetMunicipality(variant);
            case "zivilstand":
                return this.GetPartnership(variant);
            case "anzkinder":
                return this.GetChildrenCount(variant);
            case "konfession1":
                return this.GetDenominationLeading(variant);
            case "konfession2":
                return this.GetDenominationSecond(variant);
            case "beitraeges23":
                return this.GetWithSecondPillar(variant);
            case "kirchgde1":
                return this.GetParishLeading(variant);
            case "kirchgde2":
                return this.GetParishSecond(variant);
            case "geschlecht":
            case "geschlecht1":
                return this.GetGenderLeading(variant);
            case "geschlecht2":
            case "geschlechtpartner":
                return this.GetGenderSecond(variant);
            case "empfaenger":
                return this.GetDegreeOfRelationship(variant);
            case "gesform":
                return this.GetLegalForm(variant);
            // Unknown names return the resource text rather than null or an empty string.
            default:
                return Resources.TaxParamNotFound;
        }
    }

    /// <summary>
    /// Tries YearMigration, then YearLegalBody, then Year, and finally today's year as digits, so
    /// the result is never empty.
    /// </summary>
    private string GetYear(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.YearMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.YearLegalBody);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.Year);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = DateTime.Today.Year.ToString(new DateTimeFormatInfo());
        }

        return paramString;
    }

    /// <summary>
    /// Tries CantonMigration, then CantonLegalBodyMigration, then Canton.
    /// </summary>
    private string GetCanton(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.CantonMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.CantonLegalBodyMigration);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.Canton);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            // The fallback carries its own double quotes, unlike the numeric defaults.
            paramString = "\"BE\"";
        }

        return paramString;
    }

    /// <summary>
    /// Checks four kinds in order, from MunicipalityMigration to plain Municipality, before using
    /// the quoted "Bern" fallback.
    /// </summary>
    private string GetMunicipality(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.MunicipalityMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.MunicipalityLegalBodyMigration);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.MunicipalityLegalBody);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.Municipality);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = "\"Bern\"";
        }

        return paramString;
    }

    /// <summary>
    /// This getter has no hard-coded fallback and returns an empty string when neither control
    /// yields a cell name. The same holds for the two-step getters below that end without a
    /// literal.
    /// </summary>
    private string GetPartnership(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.PartnershipTypeMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.PartnershipType);
        }

        return paramString;
    }

    private string GetDenominationLeading(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.DenominationTypeLeadingMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.DenominationTypeLeading);
        }

        return paramString;
    }

    private string GetDenominationSecond(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.DenominationTypeSecondMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.DenominationTypeSecond);
        }

        return paramString;
    }

    private string GetParishLeading(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.ParishLeadingMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.ParishLeading);
        }

        return paramString;
    }

    private string GetParishSecond(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.ParishSecondMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.ParishSecond);
        }

        return paramString;
    }

    private string GetChildrenCount(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.ChildrenCountMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.ChildrenCount);
        }

        return paramString;
    }

    /// <summary>
    /// Falls back to "1" when neither gender control yields a cell name; GetGenderSecond uses "2"
    /// instead.
    /// </summary>
    private string GetGenderLeading(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.GenderLeadingMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.GenderLeading);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = "1";
        }

        return paramString;
    }

    private string GetGenderSecond(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.GenderSecondMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.GenderSecond);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = "2";
        }

        return paramString;
    }

    private string GetDegreeOfRelationship(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.DegreeOfRelationshipMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.DegreeOfRelationship);
        }

        return paramString;
    }

    private string GetWithSecondPillar(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.WithSecondPillarMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.WithSecondPillar);
        }

        return paramString;
    }

    /// <summary>
    /// Falls back to "1" when neither legal form control yields a cell name.
    /// </summary>
    private string GetLegalForm(VariantBase variant)
    {
        string paramString = this.GetControlName(variant, ControlKind.LegalFormMigration);

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = this.GetControlName(variant, ControlKind.LegalForm);
        }

        if (string.IsNullOrEmpty(paramString))
        {
            paramString = "1";
        }

        return paramString;
    }

    /// <summary>
    /// Returns an empty string when the variant or the control is missing or the control has no
    /// CellName. Callers rely on that empty value to move on to their next fallback.
    /// </summary>
    private string GetControlName(VariantBase variant, ControlKind controlKind)
    {
        ControlBase control = this.GetControl(variant, controlKind);

        if (control == null)
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(control.CellName))
        {
            return string.Empty;
        }

        // CellName is read while the creator's culture is active; the switcher is disposed as the
        // method returns, after the value has been read.
        using (new LorroTia.EvriVia.UtilitiesStandard.Localization.TemporaryLanguageSwitcher(LanguageHandler.Instance.CreatorCultureInfo))
        {
            return control.CellName;
        }
    }

    /// <summary>
    /// Returns null for a null variant; otherwise it returns whatever the variant gives for this
    /// kind, which may also be null.
    /// </summary>
    private ControlBase GetControl(VariantBase variant, ControlKind controlKind)
    {
        if (variant == null)
        {
            return null;
        }

        ControlBase control = variant.GetControl(controlKind);
        if (control == null)
        {
            return null;
        }
        else
        {
            return control;
        }
    }
}
}
