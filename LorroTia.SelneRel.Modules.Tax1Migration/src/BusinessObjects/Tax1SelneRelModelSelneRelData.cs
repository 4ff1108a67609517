/*
 * Holds migrated tax data as plain, serializable records that store every value as text. Each
 * public property reads or writes exactly one private backing field, and none of the classes
 * parse, compute or validate anything, so a value leaves exactly as it was assigned and stays null
 * until then. SelneRelDataSteuererklaerung is the only class that links to others: its
 * Beteiligungen collection holds SelneRelDataSteuererklaerungBeteiligungenBeteiligung items and
 * its Korrekturen collection holds SelneRelDataSteuererklaerungKorrekturenKorrektur items. Both
 * collections are created on first read and have no setter, so children are added through the
 * returned instances. SelneRelDataImmobilien and SelneRelDataUnternehmenSteuerUnternehmenDetails
 * stand alone, and no other class in this file refers to them.
 */
namespace LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects
{
    using System.Collections.ObjectModel;

    using LorroTia.SelneRel.Modules.Tax1Migration.Attributes;

    /// <summary>
    /// One participation entry, used in this file only as the item type of the declaration's
    /// Beteiligungen collection. Runtime formatters that honor the Serializable attribute write the
    /// private fields rather than the properties, so for them the field names make up the stored
    /// shape. Renaming a field can stop earlier stored data from reading back into the new shape.
    /// </summary>
    [System.Serializable()]
    public class SelneRelDataSteuererklaerungBeteiligungenBeteiligung {
        /// <summary>
        /// Backing fields start as null and stay null until their setter runs. The class applies no
        /// default, trimming or format check, so a caller that needs a number has to parse the text
        /// and handle null, empty or non-numeric values itself.
        /// </summary>
        private string textField;

        /// <summary>
        /// Kept as text like the others, so '12.5' and '12,5' are both stored exactly as given;
        /// which decimal separator is expected is up to the code that fills and reads it.
        /// </summary>
        private string anteilField;

        /// <summary>
        /// VerkWert accepts any string. Assigning '1000' and then '' leaves an empty string, not
        /// zero, so a reader must decide how an empty value converts.
        /// </summary>
        private string verkWertField;

        private string auslandField;

        private string dividendeField;

        private string geschaeftsVermoegenField;

        /// <summary>
        /// EinkKanton and EinkKantonRedSatz are independent fields. Setting one never derives,
        /// checks or clears the other, so any relation between the two has to be kept by the code
        /// that assigns them.
        /// </summary>
        private string einkKantonField;

        private string einkKantonRedSatzField;

        private string einkBundField;

        /// <summary>
        /// Vermoegen and VermoegenRedSatz follow the same pattern as the EinkKanton pair: two
        /// separate strings, and the class never links them.
        /// </summary>
        private string vermoegenField;

        private string vermoegenRedSatzField;

        /// <summary>
        /// The identifier is an ordinary string like the rest. Nothing here checks uniqueness, so
        /// two items in the same Beteiligungen collection may carry the same id, or none at all.
        /// </summary>
        private string idField;

        /// <summary>
        /// Each property in this class is a direct pass-through. The getter returns the field, and
        /// the setter overwrites it without raising any notification, so a reader sees a new value
        /// only after it has been assigned.
        /// </summary>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }

        public string Anteil {
            get {
                return this.anteilField;
            }
            set {
                this.anteilField = value;
            }
        }

        public string VerkWert {
            get {
                return this.verkWertField;
            }
            set {
                this.verkWertField = value;
            }
        }

        public string Ausland {
            get {
                return this.auslandField;
            }
            set {
                this.auslandField = value;
            }
        }

        public string Dividende {
            get {
                return this.dividendeField;
            }
            set {
                this.dividendeField = value;
            }
        }

        public string GeschaeftsVermoegen {
            get {
                return this.geschaeftsVermoegenField;
            }
            set {
                this.geschaeftsVermoegenField = value;
            }
        }

        public string EinkKanton {
            get {
                return this.einkKantonField;
            }
            set {
                this.einkKantonField = value;
            }
        }

        public string EinkKantonRedSatz {
            get {
                return this.einkKantonRedSatzField;
            }
            set {
                this.einkKantonRedSatzField = value;
            }
        }

        public string EinkBund {
            get {
                return this.einkBundField;
            }
            set {
                this.einkBundField = value;
            }
        }

        public string Vermoegen {
            get {
                return this.vermoegenField;
            }
            set {
                this.vermoegenField = value;
            }
        }

        public string VermoegenRedSatz {
            get {
                return this.vermoegenRedSatzField;
            }
            set {
                this.vermoegenRedSatzField = value;
            }
        }

        /// <summary>
        /// This name is lowercase, unlike every other property in the class. Code that looks
        /// properties up by name with case-sensitive matching must use exactly 'id'.
        /// </summary>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// The main declaration record, made up of many string fields plus two child collections. Most
    /// fields fall into parallel blocks marked by name suffixes (P1, P2, Bund, Kanton, _Verm), and
    /// these blocks mirror each other by name. The class keeps no link between a value and its
    /// counterpart in another block, so copying, comparing or totalling across blocks is left to
    /// the code that uses the record.
    /// </summary>
    [System.Serializable()]
    public class SelneRelDataSteuererklaerung {
        /// <summary>
        /// The P1 block of eleven fields is matched name for name by the eleven-field P2 block
        /// further down, from EinkBruttoUnselbP2 to UebrigerErtragP2. Nothing here copies between
        /// the two blocks, so filling one block does not affect the other.
        /// </summary>
        private string einkBruttoUnselbP1Field;

        private string einkBruttoSelbP1Field;

        private string abzugAHVP1Field;

        private string abzugBVGP1Field;

        private string abzug3aP1Field;

        private string berufsauslagenP1Field;

        private string renteAHVP1Field;

        private string renteBVGP1Field;

        private string leibrenteP1Field;

        private string uebrRenteP1Field;

        private string uebrigerErtragP1Field;

        /// <summary>
        /// These unsuffixed fields have counterparts later on with _Bund and _Kanton suffixes, such
        /// as Eigenmietwert_Bund and Eigenmietwert_Kanton. They are three separate stores, and the
        /// class never copies one into another.
        /// </summary>
        private string eigenmietwertField;

        private string mietzinsEinnahmenField;

        private string unterhaltskostenField;

        private string hypoZinsenField;

        /// <summary>
        /// LSSteuerwert, LSSchulden, Vermoegen and Schulden reappear below with a _Verm suffix as
        /// separate fields. Each of these names is therefore stored twice, and the two copies can
        /// hold different text.
        /// </summary>
        private string lSSteuerwertField;

        private string lSSchuldenField;

        private string vermoegenField;

        private string vermoegensertragField;

        private string schuldenField;

        private string schuldzinsenField;

        private string lSSteuerwert_VermField;

        private string lSSchulden_VermField;

        private string vermoegen_VermField;

        private string schulden_VermField;

        /// <summary>
        /// Unlike the other _Verm fields, SozAbzug_Verm has no unsuffixed partner in this class.
        /// </summary>
        private string sozAbzug_VermField;

        private string unterhaltsbeitraegeField;

        /// <summary>
        /// This starts the 23-field Bund block. The Kanton block that follows holds the same 23
        /// names with Kanton in place of Bund, although UebrigerErtrag_Kanton sits earlier in its
        /// block than UebrigerErtrag_Bund does here. These blocks spell 'Unselbst' where the P1 and
        /// P2 blocks spell 'Unselb', so name-based lookups must use each spelling as written.
        /// </summary>
        private string einkBruttoUnselbstBundField;

        private string einkBruttoSelbstBundField;

        private string abzugAHVBundField;

        private string abzugBVGBundField;

        private string abzug3aBundField;

        private string abzugBerufBundField;

        private string abzugZweitVerdBundField;

        private string renteAHVBundField;

        private string renteBVGBundField;

        private string leibrenteBundField;

        private string uebrigeRentenBundField;

        private string eigenmietwert_BundField;

        private string mietzinseinnahmen_BundField;

        private string unterhaltskosten_BundField;

        private string hypoZinsen_BundField;

        private string vermoegensertrag_BundField;

        private string schuldzinsen_BundField;

        private string uebrigerErtrag_BundField;

        private string versicherungspraemien_BundField;

        private string abzugKinder_BundField;

        private string abzugUnterhalt_BundField;

        private string abzugPers_BundField;

        private string abzugBescheiden_BundField;

        /// <summary>
        /// This is the Kanton block, which pairs field for field with the Bund block above. A value
        /// set in one block never appears in the other.
        /// </summary>
        private string einkBruttoUnselbstKantonField;

        private string einkBruttoSelbstKantonField;

        private string abzugAHVKantonField;

        private string abzugBVGKantonField;

        private string abzug3aKantonField;

        private string abzugBerufKantonField;

        private string abzugZweitVerdKantonField;

        private string renteAHVKantonField;

        private string renteBVGKantonField;

        private string leibrenteKantonField;

        private string uebrigeRentenKantonField;

        private string uebrigerErtrag_KantonField;

        private string eigenmietwert_KantonField;

        private string mietzinseinnahmen_KantonField;

        private string unterhaltskosten_KantonField;

        private string hypoZinsen_KantonField;

        private string vermoegensertrag_KantonField;

        private string schuldzinsen_KantonField;

        private string versicherungspraemien_KantonField;

        private string abzugKinder_KantonField;

        private string abzugUnterhalt_KantonField;

        private string abzugPers_KantonField;

        private string abzugBescheiden_KantonField;

        /// <summary>
        /// These two flags are strings and are not tied to the collections. Setting
        /// BeteiligungenVorhanden adds no items, and adding items does not update it, so the flag
        /// and Beteiligungen.Count can disagree.
        /// </summary>
        private string korrekturenVorhandenField;

        private string beteiligungenVorhandenField;

        /// <summary>
        /// BetBund, BetVermKanton, BetKanton and their Reduziert counterparts are stored apart from
        /// the Beteiligungen items. The class never sums item values into them, so they hold only
        /// what was last assigned.
        /// </summary>
        private string betBundField;

        private string betVermKantonField;

        private string betKantonField;

        private string betBundReduziertField;

        private string betVermReduziertField;

        private string betKantonReduziertField;

        /// <summary>
        /// SteuerbaresEinkommen_Kanton, SteuerbaresVermoegen and SteuerbaresEinkommen_Bund
        /// (declared near the end of the field list) are stored, not computed. Changing any input
        /// field leaves them as they were.
        /// </summary>
        private string steuerbaresEinkommen_KantonField;

        private string steuerbaresVermoegenField;

        /// <summary>
        /// This is the P2 block, which mirrors the P1 block name for name but is stored
        /// independently of it.
        /// </summary>
        private string einkBruttoUnselbP2Field;

        private string einkBruttoSelbP2Field;

        private string abzugAHVP2Field;

        private string abzugBVGP2Field;

        private string abzug3aP2Field;

        private string berufsauslagenP2Field;

        private string renteAHVP2Field;

        private string renteBVGP2Field;

        private string leibrenteP2Field;

        private string uebrRenteP2Field;

        private string uebrigerErtragP2Field;

        /// <summary>
        /// Steuertotal and VerfuegbaresNettoeinkommen are plain stored strings. For example,
        /// changing EinkBruttoUnselbP1 from '80000' to '90000' leaves both exactly as they were.
        /// </summary>
        private string steuertotalField;

        private string verfuegbaresNettoeinkommenField;

        private string steuerbaresEinkommen_BundField;

        /// <summary>
        /// This field is null until the Korrekturen getter first runs. It has no setter, so only
        /// that getter, or a formatter restoring fields, ever writes it.
        /// </summary>
        private Collection<SelneRelDataSteuererklaerungKorrekturenKorrektur> korrekturenField;

        /// <summary>
        /// Same lifecycle as korrekturenField: the field is null until the Beteiligungen getter
        /// first reads it.
        /// </summary>
        private Collection<SelneRelDataSteuererklaerungBeteiligungenBeteiligung> beteiligungenField;

        /// <summary>
        /// This is the declaration's own identifier, and like the others it is unchecked text.
        /// </summary>
        private string idField;

        /// <summary>
        /// Like every scalar property in this class, this one is a pass-through with no conversion.
        /// Assigning null stores null, and the getter returns it unchanged.
        /// </summary>
        public string EinkBruttoUnselbP1 {
            get {
                return this.einkBruttoUnselbP1Field;
            }
            set {
                this.einkBruttoUnselbP1Field = value;
            }
        }

        public string EinkBruttoSelbP1 {
            get {
                return this.einkBruttoSelbP1Field;
            }
            set {
                this.einkBruttoSelbP1Field = value;
            }
        }

        public string AbzugAHVP1 {
            get {
                return this.abzugAHVP1Field;
            }
            set {
                this.abzugAHVP1Field = value;
            }
        }

        public string AbzugBVGP1 {
            get {
                return this.abzugBVGP1Field;
            }
            set {
                this.abzugBVGP1Field = value;
            }
        }

        public string Abzug3aP1 {
            get {
                return this.abzug3aP1Field;
            }
            set {
                this.abzug3aP1Field = value;
            }
        }

        public string BerufsauslagenP1 {
            get {
                return this.berufsauslagenP1Field;
            }
            set {
                this.berufsauslagenP1Field = value;
            }
        }

        public string RenteAHVP1 {
            get {
                return this.renteAHVP1Field;
            }
            set {
                this.renteAHVP1Field = value;
            }
        }

        public string RenteBVGP1 {
            get {
                return this.renteBVGP1Field;
            }
            set {
                this.renteBVGP1Field = value;
            }
        }

        public string LeibrenteP1 {
            get {
                return this.leibrenteP1Field;
            }
            set {
                this.leibrenteP1Field = value;
            }
        }

        public string UebrRenteP1 {
            get {
                return this.uebrRenteP1Field;
            }
            set {
                this.uebrRenteP1Field = value;
            }
        }

        public string UebrigerErtragP1 {
            get {
                return this.uebrigerErtragP1Field;
            }
            set {
                this.uebrigerErtragP1Field = value;
            }
        }

        public string Eigenmietwert {
            get {
                return this.eigenmietwertField;
            }
            set {
                this.eigenmietwertField = value;
            }
        }

        public string MietzinsEinnahmen {
            get {
                return this.mietzinsEinnahmenField;
            }
            set {
                this.mietzinsEinnahmenField = value;
            }
        }

        public string Unterhaltskosten {
            get {
                return this.unterhaltskostenField;
            }
            set {
                this.unterhaltskostenField = value;
            }
        }

        public string HypoZinsen {
            get {
                return this.hypoZinsenField;
            }
            set {
                this.hypoZinsenField = value;
            }
        }

        public string LSSteuerwert {
            get {
                return this.lSSteuerwertField;
            }
            set {
                this.lSSteuerwertField = value;
            }
        }

        public string LSSchulden {
            get {
                return this.lSSchuldenField;
            }
            set {
                this.lSSchuldenField = value;
            }
        }

        public string Vermoegen {
            get {
                return this.vermoegenField;
            }
            set {
                this.vermoegenField = value;
            }
        }

        public string Vermoegensertrag {
            get {
                return this.vermoegensertragField;
            }
            set {
                this.vermoegensertragField = value;
            }
        }

        public string Schulden {
            get {
                return this.schuldenField;
            }
            set {
                this.schuldenField = value;
            }
        }

        public string Schuldzinsen {
            get {
                return this.schuldzinsenField;
            }
            set {
                this.schuldzinsenField = value;
            }
        }

        /// <summary>
        /// This property is separate from LSSteuerwert above. Writing '5000' here leaves
        /// LSSteuerwert as it was.
        /// </summary>
        public string LSSteuerwert_Verm {
            get {
                return this.lSSteuerwert_VermField;
            }
            set {
                this.lSSteuerwert_VermField = value;
            }
        }

        public string LSSchulden_Verm {
            get {
                return this.lSSchulden_VermField;
            }
            set {
                this.lSSchulden_VermField = value;
            }
        }

        public string Vermoegen_Verm {
            get {
                return this.vermoegen_VermField;
            }
            set {
                this.vermoegen_VermField = value;
            }
        }

        public string Schulden_Verm {
            get {
                return this.schulden_VermField;
            }
            set {
                this.schulden_VermField = value;
            }
        }

        public string SozAbzug_Verm {
            get {
                return this.sozAbzug_VermField;
            }
            set {
                this.sozAbzug_VermField = value;
            }
        }

        public string Unterhaltsbeitraege {
            get {
                return this.unterhaltsbeitraegeField;
            }
            set {
                this.unterhaltsbeitraegeField = value;
            }
        }

        /// <summary>
        /// These are the properties of the Bund block. Each one stores only into its own _Bund or
        /// Bund field.
        /// </summary>
        public string EinkBruttoUnselbstBund {
            get {
                return this.einkBruttoUnselbstBundField;
            }
            set {
                this.einkBruttoUnselbstBundField = value;
            }
        }

        public string EinkBruttoSelbstBund {
            get {
                return this.einkBruttoSelbstBundField;
            }
            set {
                this.einkBruttoSelbstBundField = value;
            }
        }

        public string AbzugAHVBund {
            get {
                return this.abzugAHVBundField;
            }
            set {
                this.abzugAHVBundField = value;
            }
        }

        public string AbzugBVGBund {
            get {
                return this.abzugBVGBundField;
            }
            set {
                this.abzugBVGBundField = value;
            }
        }

        public string Abzug3aBund {
            get {
                return this.abzug3aBundField;
            }
            set {
                this.abzug3aBundField = value;
            }
        }

        public string AbzugBerufBund {
            get {
                return this.abzugBerufBundField;
            }
            set {
                this.abzugBerufBundField = value;
            }
        }

        public string AbzugZweitVerdBund {
            get {
                return this.abzugZweitVerdBundField;
            }
            set {
                this.abzugZweitVerdBundField = value;
            }
        }

        public string RenteAHVBund {
            get {
                return this.renteAHVBundField;
            }
            set {
                this.renteAHVBundField = value;
            }
        }

        public string RenteBVGBund {
            get {
                return this.renteBVGBundField;
            }
            set {
                this.renteBVGBundField = value;
            }
        }

        public string LeibrenteBund {
            get {
                return this.leibrenteBundField;
            }
            set {
                this.leibrenteBundField = value;
            }
        }

        public string UebrigeRentenBund {
            get {
                return this.uebrigeRentenBundField;
            }
            set {
                this.uebrigeRentenBundField = value;
            }
        }

        public string Eigenmietwert_Bund {
            get {
                return this.eigenmietwert_BundField;
            }
            set {
                this.eigenmietwert_BundField = value;
            }
        }

        public string Mietzinseinnahmen_Bund {
            get {
                return this.mietzinseinnahmen_BundField;
            }
            set {
                this.mietzinseinnahmen_BundField = value;
            }
        }

        public string Unterhaltskosten_Bund {
            get {
                return this.unterhaltskosten_BundField;
            }
            set {
                this.unterhaltskosten_BundField = value;
            }
        }

        public string HypoZinsen_Bund {
            get {
                return this.hypoZinsen_BundField;
            }
            set {
                this.hypoZinsen_BundField = value;
            }
        }

        public string Vermoegensertrag_Bund {
            get {
                return this.vermoegensertrag_BundField;
            }
            set {
                this.vermoegensertrag_BundField = value;
            }
        }

        public string Schuldzinsen_Bund {
            get {
                return this.schuldzinsen_BundField;
            }
            set {
                this.schuldzinsen_BundField = value;
            }
        }

        public string UebrigerErtrag_Bund {
            get {
                return this.uebrigerErtrag_BundField;
            }
            set {
                this.uebrigerErtrag_BundField = value;
            }
        }

        public string Versicherungspraemien_Bund {
            get {
                return this.versicherungspraemien_BundField;
            }
            set {
                this.versicherungspraemien_BundField = value;
            }
        }

        public string AbzugKinder_Bund {
            get {
                return this.abzugKinder_BundField;
            }
            set {
                this.abzugKinder_BundField = value;
            }
        }

        public string AbzugUnterhalt_Bund {
            get {
                return this.abzugUnterhalt_BundField;
            }
            set {
                this.abzugUnterhalt_BundField = value;
            }
        }

        public string AbzugPers_Bund {
            get {
                return this.abzugPers_BundField;
            }
            set {
                this.abzugPers_BundField = value;
            }
        }

        public string AbzugBescheiden_Bund {
            get {
                return this.abzugBescheiden_BundField;
            }
            set {
                this.abzugBescheiden_BundField = value;
            }
        }

        /// <summary>
        /// These are the properties of the Kanton block. They mirror the Bund properties but write
        /// to separate fields.
        /// </summary>
        public string EinkBruttoUnselbstKanton {
            get {
                return this.einkBruttoUnselbstKantonField;
            }
            set {
                this.einkBruttoUnselbstKantonField = value;
            }
        }

        public string EinkBruttoSelbstKanton {
            get {
                return this.einkBruttoSelbstKantonField;
            }
            set {
                this.einkBruttoSelbstKantonField = value;
            }
        }

        public string AbzugAHVKanton {
            get {
                return this.abzugAHVKantonField;
            }
            set {
                this.abzugAHVKantonField = value;
            }
        }

        public string AbzugBVGKanton {
            get {
                return this.abzugBVGKantonField;
            }
            set {
                this.abzugBVGKantonField = value;
            }
        }

        public string Abzug3aKanton {
            get {
                return this.abzug3aKantonField;
            }
            set {
                this.abzug3aKantonField = value;
            }
        }

        public string AbzugBerufKanton {
            get {
                return this.abzugBerufKantonField;
            }
            set {
                this.abzugBerufKantonField = value;
            }
        }

        public string AbzugZweitVerdKanton {
            get {
                return this.abzugZweitVerdKantonField;
            }
            set {
                this.abzugZweitVerdKantonField = value;
            }
        }

        public string RenteAHVKanton {
            get {
                return this.renteAHVKantonField;
            }
            set {
                this.renteAHVKantonField = value;
            }
        }

        public string RenteBVGKanton {
            get {
                return this.renteBVGKantonField;
            }
            set {
                this.renteBVGKantonField = value;
            }
        }

        public string LeibrenteKanton {
            get {
                return this.leibrenteKantonField;
            }
            set {
                this.leibrenteKantonField = value;
            }
        }

        public string UebrigeRentenKanton {
            get {
                return this.uebrigeRentenKantonField;
            }
            set {
                this.uebrigeRentenKantonField = value;
            }
        }

        public string UebrigerErtrag_Kanton {
            get {
                return this.uebrigerErtrag_KantonField;
            }
            set {
                this.uebrigerErtrag_KantonField = value;
            }
        }

        public string Eigenmietwert_Kanton {
            get {
                return this.eigenmietwert_KantonField;
            }
            set {
                this.eigenmietwert_KantonField = value;
            }
        }

        public string Mietzinseinnahmen_Kanton {
            get {
                return this.mietzinseinnahmen_KantonField;
            }
            set {
                this.mietzinseinnahmen_KantonField = value;
            }
        }

        public string Unterhaltskosten_Kanton {
            get {
                return this.unterhaltskosten_KantonField;
            }
            set {
                this.unterhaltskosten_KantonField = value;
            }
        }

        public string HypoZinsen_Kanton {
            get {
                return this.hypoZinsen_KantonField;
            }
            set {
                this.hypoZinsen_KantonField = value;
            }
        }

        public string Vermoegensertrag_Kanton {
            get {
                return this.vermoegensertrag_KantonField;
            }
            set {
                this.vermoegensertrag_KantonField = value;
            }
        }

        public string Schuldzinsen_Kanton {
            get {
                return this.schuldzinsen_KantonField;
            }
            set {
                this.schuldzinsen_KantonField = value;
            }
        }

        public string Versicherungspraemien_Kanton {
            get {
                return this.versicherungspraemien_KantonField;
            }
            set {
                this.versicherungspraemien_KantonField = value;
            }
        }

        public string AbzugKinder_Kanton {
            get {
                return this.abzugKinder_KantonField;
            }
            set {
                this.abzugKinder_KantonField = value;
            }
        }

        public string AbzugUnterhalt_Kanton {
            get {
                return this.abzugUnterhalt_KantonField;
            }
            set {
                this.abzugUnterhalt_KantonField = value;
            }
        }

        public string AbzugPers_Kanton {
            get {
                return this.abzugPers_KantonField;
            }
            set {
                this.abzugPers_KantonField = value;
            }
        }

        public string AbzugBescheiden_Kanton {
            get {
                return this.abzugBescheiden_KantonField;
            }
            set {
                this.abzugBescheiden_KantonField = value;
            }
        }

        /// <summary>
        /// This flag is read and written as plain text. It is never derived from Korrekturen, so an
        /// empty collection can sit next to any flag value.
        /// </summary>
        public string KorrekturenVorhanden {
            get {
                return this.korrekturenVorhandenField;
            }
            set {
                this.korrekturenVorhandenField = value;
            }
        }

        public string BeteiligungenVorhanden {
            get {
                return this.beteiligungenVorhandenField;
            }
            set {
                this.beteiligungenVorhandenField = value;
            }
        }

        /// <summary>
        /// The getter returns whatever was last assigned; it does not add up values from the
        /// Beteiligungen items.
        /// </summary>
        public string BetBund {
            get {
                return this.betBundField;
            }
            set {
                this.betBundField = value;
            }
        }

        public string BetVermKanton {
            get {
                return this.betVermKantonField;
            }
            set {
                this.betVermKantonField = value;
            }
        }

        public string BetKanton {
            get {
                return this.betKantonField;
            }
            set {
                this.betKantonField = value;
            }
        }

        public string BetBundReduziert {
            get {
                return this.betBundReduziertField;
            }
            set {
                this.betBundReduziertField = value;
            }
        }

        public string BetVermReduziert {
            get {
                return this.betVermReduziertField;
            }
            set {
                this.betVermReduziertField = value;
            }
        }

        public string BetKantonReduziert {
            get {
                return this.betKantonReduziertField;
            }
            set {
                this.betKantonReduziertField = value;
            }
        }

        public string SteuerbaresEinkommen_Kanton {
            get {
                return this.steuerbaresEinkommen_KantonField;
            }
            set {
                this.steuerbaresEinkommen_KantonField = value;
            }
        }

        public string SteuerbaresVermoegen {
            get {
                return this.steuerbaresVermoegenField;
            }
            set {
                this.steuerbaresVermoegenField = value;
            }
        }

        /// <summary>
        /// These are the P2 properties. Setting one does not touch the matching P1 property.
        /// </summary>
        public string EinkBruttoUnselbP2 {
            get {
                return this.einkBruttoUnselbP2Field;
            }
            set {
                this.einkBruttoUnselbP2Field = value;
            }
        }

        public string EinkBruttoSelbP2 {
            get {
                return this.einkBruttoSelbP2Field;
            }
            set {
                this.einkBruttoSelbP2Field = value;
            }
        }

        public string AbzugAHVP2 {
            get {
                return this.abzugAHVP2Field;
            }
            set {
                this.abzugAHVP2Field = value;
            }
        }

        public string AbzugBVGP2 {
            get {
                return this.abzugBVGP2Field;
            }
            set {
                this.abzugBVGP2Field = value;
            }
        }

        public string Abzug3aP2 {
            get {
                return this.abzug3aP2Field;
            }
            set {
                this.abzug3aP2Field = value;
            }
        }

        public string BerufsauslagenP2 {
            get {
                return this.berufsauslagenP2Field;
            }
            set {
                this.berufsauslagenP2Field = value;
            }
        }

        public string RenteAHVP2 {
            get {
                return this.renteAHVP2Field;
            }
            set {
                this.renteAHVP2Field = value;
            }
        }

        public string RenteBVGP2 {
            get {
                return this.renteBVGP2Field;
            }
            set {
                this.renteBVGP2Field = value;
            }
        }

        public string LeibrenteP2 {
            get {
                return this.leibrenteP2Field;
            }
            set {
                this.leibrenteP2Field = value;
            }
        }

        public string UebrRenteP2 {
            get {
                return this.uebrRenteP2Field;
            }
            set {
                this.uebrRenteP2Field = value;
            }
        }

        public string UebrigerErtragP2 {
            get {
                return this.uebrigerErtragP2Field;
            }
            set {
                this.uebrigerErtragP2Field = value;
            }
        }

        /// <summary>
        /// The getter returns the stored string. For example, assigning '1200' yields '1200' even
        /// when every input field is null.
        /// </summary>
        public string Steuertotal {
            get {
                return this.steuertotalField;
            }
            set {
                this.steuertotalField = value;
            }
        }

        public string VerfuegbaresNettoeinkommen {
            get {
                return this.verfuegbaresNettoeinkommenField;
            }
            set {
                this.verfuegbaresNettoeinkommenField = value;
            }
        }

        public string SteuerbaresEinkommen_Bund {
            get {
                return this.steuerbaresEinkommen_BundField;
            }
            set {
                this.steuerbaresEinkommen_BundField = value;
            }
        }

        /// <summary>
        /// This property is getter-only and created on first read. The ?? operator returns the
        /// existing collection; if there is none, it assigns a new empty one to the field and
        /// returns it. As a result, a record whose field is null, for example after field-based
        /// deserialization, hands back an empty collection rather than null. Because the property
        /// cannot be replaced, callers fill it with Add on the returned instance. Merely reading it
        /// on a fresh record already allocates the list.
        /// </summary>
        [IsCollection]
        public Collection<SelneRelDataSteuererklaerungKorrekturenKorrektur> Korrekturen {
            get {
                return this.korrekturenField ?? (this.korrekturenField = new Collection<SelneRelDataSteuererklaerungKorrekturenKorrektur>());
            }
        }

        /// <summary>
        /// This has the same getter-only, lazily created shape as Korrekturen. It holds
        /// SelneRelDataSteuererklaerungBeteiligungenBeteiligung items, and every consumer has to add
        /// to the existing instance.
        /// </summary>
        [IsCollection]
        public Collection<SelneRelDataSteuererklaerungBeteiligungenBeteiligung> Beteiligungen {
            // On a fresh record Beteiligungen.Count is 0 rather than throwing, because this line
            // creates the list before returning it. Items added here never appear in Korrekturen.
            get {
                return this.beteiligungenField ?? (this.beteiligungenField = new Collection<SelneRelDataSteuererklaerungBeteiligungenBeteiligung>());
            }
        }

        /// <summary>
        /// This property is lowercase like the id in
        /// SelneRelDataSteuererklaerungBeteiligungenBeteiligung, so case-sensitive name lookups
        /// must use 'id'.
        /// </summary>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// A standalone record that no other class in this file refers to. Dates, prices, durations and
    /// amounts are all kept as text, and the class relates none of them to each other.
    /// </summary>
    [System.Serializable()]
    public class SelneRelDataImmobilien {
        /// <summary>
        /// Both dates are strings, so comparing Kaufdatum with Verkaufsdatum compares text, not
        /// dates. For example, '9.1.2020' sorts after '10.1.2020' as text, so a caller has to parse
        /// both values before ordering them.
        /// </summary>
        private string kaufdatumField;

        private string verkaufsdatumField;

        /// <summary>
        /// Prices are kept as text. Nettogewinn is not derived from them, so a caller who changes
        /// Verkaufspreis must update any dependent figure itself.
        /// </summary>
        private string kaufpreisField;

        private string verkaufspreisField;

        private string wertvermField;

        private string satzbestField;

        private string satzbestTagField;

        /// <summary>
        /// Nettogewinn is not computed from Verkaufspreis, Kaufpreis and Anlagekosten. With
        /// '500000', '400000' and '20000' assigned, it still returns whatever was last set, or
        /// null.
        /// </summary>
        private string anlagekostenField;

        private string nettogewinnField;

        /// <summary>
        /// NichtZuschlag and Dualistisch accept any string. The allowed values are fixed only by
        /// the code that writes and reads them.
        /// </summary>
        private string nichtZuschlagField;

        private string dualistischField;

        private string jpField;

        /// <summary>
        /// DauerJahr, DauerMonat and DauerTag are three separate fields. Nothing derives them from
        /// the two dates or keeps them in step, so they can contradict Kaufdatum and Verkaufsdatum.
        /// </summary>
        private string dauerJahrField;

        private string dauerMonatField;

        private string dauerTagField;

        /// <summary>
        /// These tax amounts are independent stores. Setting SteuerKanton to '100' and
        /// SteuerGemeinde to '50' leaves SteuerTotal unchanged, because no setter sums the parts.
        /// </summary>
        private string steuerKantonField;

        private string steuerGemeindeField;

        private string steuerKircheField;

        private string steuerTotalField;

        /// <summary>
        /// The rate is stored apart from the amounts. The class never checks SteuerTotal against
        /// any base multiplied by this rate.
        /// </summary>
        private string steuersatzField;

        private string idField;

        /// <summary>
        /// A Verkaufsdatum earlier than Kaufdatum is accepted, because neither setter looks at the
        /// other field.
        /// </summary>
        public string Kaufdatum {
            get {
                return this.kaufdatumField;
            }
            set {
                this.kaufdatumField = value;
            }
        }

        public string Verkaufsdatum {
            get {
                return this.verkaufsdatumField;
            }
            set {
                this.verkaufsdatumField = value;
            }
        }

        public string Kaufpreis {
            get {
                return this.kaufpreisField;
            }
            set {
                this.kaufpreisField = value;
            }
        }

        public string Verkaufspreis {
            get {
                return this.verkaufspreisField;
            }
            set {
                this.verkaufspreisField = value;
            }
        }

        public string Wertverm {
            get {
                return this.wertvermField;
            }
            set {
                this.wertvermField = value;
            }
        }

        public string Satzbest {
            get {
                return this.satzbestField;
            }
            set {
                this.satzbestField = value;
            }
        }

        public string SatzbestTag {
            get {
                return this.satzbestTagField;
            }
            set {
                this.satzbestTagField = value;
            }
        }

        public string Anlagekosten {
            get {
                return this.anlagekostenField;
            }
            set {
                this.anlagekostenField = value;
            }
        }

        public string Nettogewinn {
            get {
                return this.nettogewinnField;
            }
            set {
                this.nettogewinnField = value;
            }
        }

        public string NichtZuschlag {
            get {
                return this.nichtZuschlagField;
            }
            set {
                this.nichtZuschlagField = value;
            }
        }

        public string Dualistisch {
            get {
                return this.dualistischField;
            }
            set {
                this.dualistischField = value;
            }
        }

        public string JP {
            get {
                return this.jpField;
            }
            set {
                this.jpField = value;
            }
        }

        public string DauerJahr {
            get {
                return this.dauerJahrField;
            }
            set {
                this.dauerJahrField = value;
            }
        }

        public string DauerMonat {
            get {
                return this.dauerMonatField;
            }
            set {
                this.dauerMonatField = value;
            }
        }

        public string DauerTag {
            get {
                return this.dauerTagField;
            }
            set {
                this.dauerTagField = value;
            }
        }

        public string SteuerKanton {
            get {
                return this.steuerKantonField;
            }
            set {
                this.steuerKantonField = value;
            }
        }

        public string SteuerGemeinde {
            get {
                return this.steuerGemeindeField;
            }
            set {
                this.steuerGemeindeField = value;
            }
        }

        public string SteuerKirche {
            get {
                return this.steuerKircheField;
            }
            set {
                this.steuerKircheField = value;
            }
        }

        /// <summary>
        /// The getter returns only the assigned total. It is not recomputed from SteuerKanton,
        /// SteuerGemeinde or SteuerKirche.
        /// </summary>
        public string SteuerTotal {
            get {
                return this.steuerTotalField;
            }
            set {
                this.steuerTotalField = value;
            }
        }

        public string Steuersatz {
            get {
                return this.steuersatzField;
            }
            set {
                this.steuersatzField = value;
            }
        }

        /// <summary>
        /// This is the only identifier for a SelneRelDataImmobilien instance, and it is stored as
        /// unchecked text.
        /// </summary>
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// A standalone record of nine string settings. Unlike the other three classes it has no id
    /// field, so instances cannot be told apart by any value held here.
    /// </summary>
    [System.Serializable()]
    public class SelneRelDataUnternehmenSteuerUnternehmenDetails {
        /// <summary>
        /// Rates are strings, so '8.5' and '0.085' are both accepted as given. Their unit and scale
        /// depend entirely on the code that reads them.
        /// </summary>
        private string bundSatzField;

        private string kantonSatzGewinnField;

        private string kantonSatzKapitalField;

        /// <summary>
        /// KantonFuss, GemeindeFuss and KircheFuss are three independent strings. A change to one
        /// never touches the others.
        /// </summary>
        private string kantonFussField;

        private string gemeindeFussField;

        private string kircheFussField;

        /// <summary>
        /// Minimalsteuer is stored as given, and the class applies it to no other value.
        /// </summary>
        private string minimalsteuerField;

        private string anrechnungGewinnsteuerField;

        private string betAbzugKapitalField;

        /// <summary>
        /// These are pass-through properties like in the other classes, with no conversion and no
        /// notification.
        /// </summary>
        public string BundSatz {
            get {
                return this.bundSatzField;
            }
            set {
                this.bundSatzField = value;
            }
        }

        public string KantonSatzGewinn {
            get {
                return this.kantonSatzGewinnField;
            }
            set {
                this.kantonSatzGewinnField = value;
            }
        }

        public string KantonSatzKapital {
            get {
                return this.kantonSatzKapitalField;
            }
            set {
                this.kantonSatzKapitalField = value;
            }
        }

        public string KantonFuss {
            get {
                return this.kantonFussField;
            }
            set {
                this.kantonFussField = value;
            }
        }

        public string GemeindeFuss {
            get {
                return this.gemeindeFussField;
            }
            set {
                this.gemeindeFussField = value;
            }
        }

        public string KircheFuss {
            get {
                return this.kircheFussField;
            }
            set {
                this.kircheFussField = value;
            }
        }

        public string Minimalsteuer {
            get {
                return this.minimalsteuerField;
            }
            set {
                this.minimalsteuerField = value;
            }
        }

        public string AnrechnungGewinnsteuer {
            get {
                return this.anrechnungGewinnsteuerField;
            }
            set {
                this.anrechnungGewinnsteuerField = value;
            }
        }

        /// <summary>
        /// Like every other member of this class, this one stores exactly the text assigned,
        /// including null or an empty string.
        /// </summary>
        public string BetAbzugKapital {
            get {
                return this.betAbzugKapitalField;
            }
            set {
                this.betAbzugKapitalField = value;
            }
        }
    }
}
