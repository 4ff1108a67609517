/*
 * Holds one SelneRelData record in memory: company tax figures, company contact data, pension and
 * AHV calculator inputs, annuity plans and income records. Every leaf value is a string, so
 * numbers, dates and flags pass through unparsed, and any property nobody sets stays null.
 * SelneRelData is the root. It reaches single child objects through settable properties, which
 * stay null until assigned, and lists through getter-only Collection properties, which are created
 * on first read and are never null. The properties carry IsChildObject and IsCollection markers
 * whose flags differ per property, and some carry System.Xml.Serialization attributes that make a
 * value an XML attribute instead of an element.
 */
using LorroTia.SelneRel.Modules.Tax1Migration.Attributes;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects
{
    /// <summary>
    /// Holds one company tax calculation as flat text values plus one nested details object. Each
    /// private field backs exactly one property with a plain get and set. There is no validation,
    /// conversion or cross-field logic, so whatever string a caller assigns, including null or
    /// empty, is returned unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    public class SelneRelDataUnternehmen
    {
        /// <summary>
        /// Every field starts as null and stays null until its property setter runs, so a reader of
        /// this object must treat null as "not supplied".
        /// </summary>
        private string jahrField;

        private string kantonField;

        private string gemeindeField;

        private string steuersatzKantonField;

        private string steuersatzGemeindeField;

        private string steuersatzKircheField;

        private string gesellschaftsformField;

        private string gewinnKtGdeField;

        private string kapitalField;

        private string gewinnBundField;

        private string gewinnKtGdeSatzbestField;

        private string kapitalSatzbestField;

        private string gewinnBundSatzbestField;

        private string gewinnKtGdeVorSteuernField;

        private string kapitalVorSteuernField;

        private string gewinnBundVorSteuernField;

        private string gewinnKtGdeSatzbestVorSteuernField;

        private string kapitalSatzbestVorSteuernField;

        private string gewinnBundSatzbestVorSteuernField;

        private string kapitalZusatzField;

        private string kapitalZusatzAktivField;

        private string gewinnZusatzField;

        private string gewinnZusatzAktivField;

        private string gewinnBetAbzugKtGdeField;

        private string kapitalBetAbzugKtGdeField;

        private string gewinnBetAbzugBundField;

        private string gewinnBetAbzugKtGdeVorSteuernField;

        private string kapitalBetAbzugKtGdeVorSteuernField;

        private string gewinnBetAbzugBundVorSteuernField;

        private string wertImmobilienField;

        private string steuerGewinnKantonField;

        private string steuerKapitalKantonField;

        private string steuerGewinnGemeindeField;

        private string steuerKapitalGemeindeField;

        private string steuerGewinnKircheField;

        private string steuerKapitalKircheField;

        private string steuerGewinnBundField;

        private string steuerGewinnTotalField;

        private string steuerMinimalField;

        private string steuerKapitalTotalField;

        private string steuerTotalField;

        private string grenzsteuersatzGewinnField;

        private string grenzsteuersatzKapitalField;

        private string berechnungsdauerField;

        private string berechnungsBeginnField;

        private string berechnungsEndeField;

        private string satzbestimmendField;

        /// <summary>
        /// This is the only field in the class that is not a string. It stays null until
        /// SteuerUnternehmenDetails is assigned, and nothing in this class creates it on demand.
        /// </summary>
        private SelneRelDataUnternehmenSteuerUnternehmenDetails steuerUnternehmenDetailsField;

        /// <summary>
        /// Backs the lower-case id property at the end of the class.
        /// </summary>
        private string idField;

        /// <summary>
        /// The year is kept as text, so a value such as "abc" is accepted as readily as "2020", and
        /// comparing two years with string ordering is not numeric ordering.
        /// </summary>
        public string Jahr
        {
            get
            {
                return this.jahrField;
            }
            set
            {
                this.jahrField = value;
            }
        }

        public string Kanton
        {
            get
            {
                return this.kantonField;
            }
            set
            {
                this.kantonField = value;
            }
        }

        public string Gemeinde
        {
            get
            {
                return this.gemeindeField;
            }
            set
            {
                this.gemeindeField = value;
            }
        }

        /// <summary>
        /// The three rate properties for canton, municipality and church are independent strings.
        /// Nothing here ties them to the Steuer amounts further down or recomputes anything when a
        /// rate changes.
        /// </summary>
        public string SteuersatzKanton
        {
            get
            {
                return this.steuersatzKantonField;
            }
            set
            {
                this.steuersatzKantonField = value;
            }
        }

        public string SteuersatzGemeinde
        {
            get
            {
                return this.steuersatzGemeindeField;
            }
            set
            {
                this.steuersatzGemeindeField = value;
            }
        }

        public string SteuersatzKirche
        {
            get
            {
                return this.steuersatzKircheField;
            }
            set
            {
                this.steuersatzKircheField = value;
            }
        }

        public string Gesellschaftsform
        {
            get
            {
                return this.gesellschaftsformField;
            }
            set
            {
                this.gesellschaftsformField = value;
            }
        }

        /// <summary>
        /// GewinnKtGde, Kapital and GewinnBund form a triplet that repeats below with the suffixes
        /// Satzbest, VorSteuern and SatzbestVorSteuern. Each variant has its own backing field, so
        /// setting Kapital leaves KapitalSatzbest and KapitalVorSteuern untouched.
        /// </summary>
        public string GewinnKtGde
        {
            get
            {
                return this.gewinnKtGdeField;
            }
            set
            {
                this.gewinnKtGdeField = value;
            }
        }

        public string Kapital
        {
            get
            {
                return this.kapitalField;
            }
            set
            {
                this.kapitalField = value;
            }
        }

        public string GewinnBund
        {
            get
            {
                return this.gewinnBundField;
            }
            set
            {
                this.gewinnBundField = value;
            }
        }

        public string GewinnKtGdeSatzbest
        {
            get
            {
                return this.gewinnKtGdeSatzbestField;
            }
            set
            {
                this.gewinnKtGdeSatzbestField = value;
            }
        }

        public string KapitalSatzbest
        {
            get
            {
                return this.kapitalSatzbestField;
            }
            set
            {
                this.kapitalSatzbestField = value;
            }
        }

        public string GewinnBundSatzbest
        {
            get
            {
                return this.gewinnBundSatzbestField;
            }
            set
            {
                this.gewinnBundSatzbestField = value;
            }
        }

        public string GewinnKtGdeVorSteuern
        {
            get
            {
                return this.gewinnKtGdeVorSteuernField;
            }
            set
            {
                this.gewinnKtGdeVorSteuernField = value;
            }
        }

        public string KapitalVorSteuern
        {
            get
            {
                return this.kapitalVorSteuernField;
            }
            set
            {
                this.kapitalVorSteuernField = value;
            }
        }

        public string GewinnBundVorSteuern
        {
            get
            {
                return this.gewinnBundVorSteuernField;
            }
            set
            {
                this.gewinnBundVorSteuernField = value;
            }
        }

        public string GewinnKtGdeSatzbestVorSteuern
        {
            get
            {
                return this.gewinnKtGdeSatzbestVorSteuernField;
            }
            set
            {
                this.gewinnKtGdeSatzbestVorSteuernField = value;
            }
        }

        public string KapitalSatzbestVorSteuern
        {
            get
            {
                return this.kapitalSatzbestVorSteuernField;
            }
            set
            {
                this.kapitalSatzbestVorSteuernField = value;
            }
        }

        public string GewinnBundSatzbestVorSteuern
        {
            get
            {
                return this.gewinnBundSatzbestVorSteuernField;
            }
            set
            {
                this.gewinnBundSatzbestVorSteuernField = value;
            }
        }

        /// <summary>
        /// Each Zusatz value has a matching Aktiv property. Both are plain strings, so the Aktiv
        /// value is not limited to true or false and is not checked against its amount.
        /// </summary>
        public string KapitalZusatz
        {
            get
            {
                return this.kapitalZusatzField;
            }
            set
            {
                this.kapitalZusatzField = value;
            }
        }

        public string KapitalZusatzAktiv
        {
            get
            {
                return this.kapitalZusatzAktivField;
            }
            set
            {
                this.kapitalZusatzAktivField = value;
            }
        }

        public string GewinnZusatz
        {
            get
            {
                return this.gewinnZusatzField;
            }
            set
            {
                this.gewinnZusatzField = value;
            }
        }

        public string GewinnZusatzAktiv
        {
            get
            {
                return this.gewinnZusatzAktivField;
            }
            set
            {
                this.gewinnZusatzAktivField = value;
            }
        }

        /// <summary>
        /// The BetAbzug group mirrors the triplet layout above, with separate VorSteuern copies
        /// held in their own fields.
        /// </summary>
        public string GewinnBetAbzugKtGde
        {
            get
            {
                return this.gewinnBetAbzugKtGdeField;
            }
            set
            {
                this.gewinnBetAbzugKtGdeField = value;
            }
        }

        public string KapitalBetAbzugKtGde
        {
            get
            {
                return this.kapitalBetAbzugKtGdeField;
            }
            set
            {
                this.kapitalBetAbzugKtGdeField = value;
            }
        }

        public string GewinnBetAbzugBund
        {
            get
            {
                return this.gewinnBetAbzugBundField;
            }
            set
            {
                this.gewinnBetAbzugBundField = value;
            }
        }

        public string GewinnBetAbzugKtGdeVorSteuern
        {
            get
            {
                return this.gewinnBetAbzugKtGdeVorSteuernField;
            }
            set
            {
                this.gewinnBetAbzugKtGdeVorSteuernField = value;
            }
        }

        public string KapitalBetAbzugKtGdeVorSteuern
        {
            get
            {
                return this.kapitalBetAbzugKtGdeVorSteuernField;
            }
            set
            {
                this.kapitalBetAbzugKtGdeVorSteuernField = value;
            }
        }

        public string GewinnBetAbzugBundVorSteuern
        {
            get
            {
                return this.gewinnBetAbzugBundVorSteuernField;
            }
            set
            {
                this.gewinnBetAbzugBundVorSteuernField = value;
            }
        }

        public string WertImmobilien
        {
            get
            {
                return this.wertImmobilienField;
            }
            set
            {
                this.wertImmobilienField = value;
            }
        }

        /// <summary>
        /// The per-level tax amounts for canton, municipality, church and federation are stored one
        /// by one. They are not derived from the rates or base values above.
        /// </summary>
        public string SteuerGewinnKanton
        {
            get
            {
                return this.steuerGewinnKantonField;
            }
            set
            {
                this.steuerGewinnKantonField = value;
            }
        }

        public string SteuerKapitalKanton
        {
            get
            {
                return this.steuerKapitalKantonField;
            }
            set
            {
                this.steuerKapitalKantonField = value;
            }
        }

        public string SteuerGewinnGemeinde
        {
            get
            {
                return this.steuerGewinnGemeindeField;
            }
            set
            {
                this.steuerGewinnGemeindeField = value;
            }
        }

        public string SteuerKapitalGemeinde
        {
            get
            {
                return this.steuerKapitalGemeindeField;
            }
            set
            {
                this.steuerKapitalGemeindeField = value;
            }
        }

        public string SteuerGewinnKirche
        {
            get
            {
                return this.steuerGewinnKircheField;
            }
            set
            {
                this.steuerGewinnKircheField = value;
            }
        }

        public string SteuerKapitalKirche
        {
            get
            {
                return this.steuerKapitalKircheField;
            }
            set
            {
                this.steuerKapitalKircheField = value;
            }
        }

        public string SteuerGewinnBund
        {
            get
            {
                return this.steuerGewinnBundField;
            }
            set
            {
                this.steuerGewinnBundField = value;
            }
        }

        /// <summary>
        /// The totals are stored as given, not summed. For example, setting SteuerGewinnKanton to
        /// "100" and SteuerGewinnGemeinde to "50" leaves SteuerGewinnTotal null until it is
        /// assigned directly.
        /// </summary>
        public string SteuerGewinnTotal
        {
            get
            {
                return this.steuerGewinnTotalField;
            }
            set
            {
                this.steuerGewinnTotalField = value;
            }
        }

        public string SteuerMinimal
        {
            get
            {
                return this.steuerMinimalField;
            }
            set
            {
                this.steuerMinimalField = value;
            }
        }

        public string SteuerKapitalTotal
        {
            get
            {
                return this.steuerKapitalTotalField;
            }
            set
            {
                this.steuerKapitalTotalField = value;
            }
        }

        public string SteuerTotal
        {
            get
            {
                return this.steuerTotalField;
            }
            set
            {
                this.steuerTotalField = value;
            }
        }

        /// <summary>
        /// The marginal rates for profit and capital are separate strings with no range check, so
        /// neither a percentage form nor a fraction form is enforced.
        /// </summary>
        public string GrenzsteuersatzGewinn
        {
            get
            {
                return this.grenzsteuersatzGewinnField;
            }
            set
            {
                this.grenzsteuersatzGewinnField = value;
            }
        }

        public string GrenzsteuersatzKapital
        {
            get
            {
                return this.grenzsteuersatzKapitalField;
            }
            set
            {
                this.grenzsteuersatzKapitalField = value;
            }
        }

        /// <summary>
        /// Duration, start and end are three independent strings. Nothing checks that
        /// Berechnungsdauer matches the span between BerechnungsBeginn and BerechnungsEnde.
        /// </summary>
        public string Berechnungsdauer
        {
            get
            {
                return this.berechnungsdauerField;
            }
            set
            {
                this.berechnungsdauerField = value;
            }
        }

        public string BerechnungsBeginn
        {
            get
            {
                return this.berechnungsBeginnField;
            }
            set
            {
                this.berechnungsBeginnField = value;
            }
        }

        public string BerechnungsEnde
        {
            get
            {
                return this.berechnungsEndeField;
            }
            set
            {
                this.berechnungsEndeField = value;
            }
        }

        public string Satzbestimmend
        {
            get
            {
                return this.satzbestimmendField;
            }
            set
            {
                this.satzbestimmendField = value;
            }
        }

        /// <summary>
        /// The marker is used with no named argument, so AutoRead keeps the bool default of false.
        /// Properties such as Personalien and BVGRechnerPro on SelneRelData set it to true.
        /// </summary>
        [IsChildObject]
        public SelneRelDataUnternehmenSteuerUnternehmenDetails SteuerUnternehmenDetails
        {
            get
            {
                return this.steuerUnternehmenDetailsField;
            }
            set
            {
                this.steuerUnternehmenDetailsField = value;
            }
        }

        /// <summary>
        /// Unlike the id properties of the other classes in this file, this one has no XmlAttribute
        /// marker. Under XmlSerializer it is therefore written as a child element named id rather
        /// than as an attribute.
        /// </summary>
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// Company contact data with six plain string properties. SelneRelData refers to it through
    /// Unternehmensdaten with IsChildObject left at AutoRead false.
    /// </summary>
    [System.SerializableAttribute()]
    public class SelneRelDataUnternehmensdaten
    {
        private string unternehmenField;

        private string addresseField;

        /// <summary>
        /// The field name lowercases only the first letter of the property name PLZ, following the
        /// same pattern as the other backing fields.
        /// </summary>
        private string pLZField;

        private string ortField;

        private string telefonField;

        private string faxField;

        public string Unternehmen
        {
            get
            {
                return this.unternehmenField;
            }
            set
            {
                this.unternehmenField = value;
            }
        }

        /// <summary>
        /// The spelling Addresse is part of the contract. Under XmlSerializer the property name is
        /// also the element name, so renaming it changes which XML element is read and written.
        /// </summary>
        public string Addresse
        {
            get
            {
                return this.addresseField;
            }
            set
            {
                this.addresseField = value;
            }
        }

        public string PLZ
        {
            get
            {
                return this.pLZField;
            }
            set
            {
                this.pLZField = value;
            }
        }

        public string Ort
        {
            get
            {
                return this.ortField;
            }
            set
            {
                this.ortField = value;
            }
        }

        public string Telefon
        {
            get
            {
                return this.telefonField;
            }
            set
            {
                this.telefonField = value;
            }
        }

        public string Fax
        {
            get
            {
                return this.faxField;
            }
            set
            {
                this.faxField = value;
            }
        }
    }

    /// <summary>
    /// One savings contribution row inside SelneRelDataBVGRechner.Sparbeitrag.
    /// </summary>
    public class Sparbeitrag
    {
        /// <summary>
        /// Only id is an XML attribute. Von and Mann have no marker, so under XmlSerializer they
        /// are child elements of each row.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string Von { get; set; }

        public string Mann { get; set; }
    }

    /// <summary>
    /// One person's pension figures, held as the items of SelneRelDataBVGRechner.Person. The Obli
    /// and UeberObli pairs and their Zins copies are independent strings, and none is computed from
    /// another.
    /// </summary>
    public class PersonBvg
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string Bruttolohn { get; set; }

        public string MassgLohnAlter { get; set; }

        public string MassgLohnRisiko { get; set; }

        /// <summary>
        /// Stichtag is a date kept as text, so its format is whatever the caller stored.
        /// </summary>
        public string Stichtag { get; set; }

        public string StandObli { get; set; }

        public string StandUeberObli { get; set; }

        public string PensAlter { get; set; }

        public string ProjiAlterObli { get; set; }

        public string AltersrenteObliJahr { get; set; }

        public string KinderrenteObliJahr { get; set; }

        public string ProjiAlterUeberObli { get; set; }

        public string AltersrenteUeberObliJahr { get; set; }

        public string KinderrenteUeberObliJahr { get; set; }

        /// <summary>
        /// The Zins variants repeat the projection and pension properties above in separate
        /// properties. Changing ProjiAlterObli has no effect on ProjiAlterObliZins.
        /// </summary>
        public string ProjiAlterObliZins { get; set; }

        public string AltersrenteObliJahrZins { get; set; }

        public string KinderrenteObliJahrZins { get; set; }

        public string ProjiAlterUeberObliZins { get; set; }

        public string AltersrenteUeberObliJahrZins { get; set; }

        public string KinderrenteUeberObliJahrZins { get; set; }

        /// <summary>
        /// The disability, spouse and orphan pension values again come as Obli and UeberObli pairs.
        /// They are plain strings and are not derived from the rates stored on
        /// SelneRelDataBVGRechner.
        /// </summary>
        public string InvRenteObli { get; set; }

        public string InvRenteUeberObli { get; set; }

        public string InvKindRenteObli { get; set; }

        public string InvKindRenteUeberObli { get; set; }

        public string EheRenteObli { get; set; }

        public string EheRenteUeberObli { get; set; }

        public string WaisenRenteObli { get; set; }

        public string WaisenRenteUeberObli { get; set; }
    }

    /// <summary>
    /// All four properties carry XmlAttribute, so under XmlSerializer one entry is a single element
    /// whose data sits entirely in its id, Jahr, Rente and Kind attributes. The three lists in
    /// SelneRelDataAHVRechner all use this type.
    /// </summary>
    public class Renteneintrag
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Jahr { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Rente { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Kind { get; set; }
    }

    /// <summary>
    /// One asset snapshot. Only id is an XML attribute, and the amounts and the total are stored as
    /// given rather than summed from Sparkonti, Wertpapiere and Liegenschaften.
    /// </summary>
    public class Vermoegen
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string Stichtag { get; set; }

        public string Betrag { get; set; }

        public string Sparkonti { get; set; }

        public string Wertpapiere { get; set; }

        public string Liegenschaften { get; set; }

        public string TotalVermoegen { get; set; }

        /// <summary>
        /// C# does not allow a member to share the name of its enclosing type, so this value is
        /// named VermoegenValue. The XmlElement name maps it back to an element called Vermoegen.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Vermoegen")]
        public string VermoegenValue { get; set; }
    }

    /// <summary>
    /// Calculator settings plus two lazily created lists. It is used for both the Pro and the Light
    /// calculator on SelneRelData.
    /// </summary>
    public class SelneRelDataBVGRechner
    {
        /// <summary>
        /// Both lists start null and are created by their getters on first read, so an untouched
        /// calculator carries no empty list objects.
        /// </summary>
        private Collection<Sparbeitrag> sparbeitrag;

        private Collection<PersonBvg> person;

        /// <summary>
        /// The scalar settings here have no markers and no defaults, so each is null until set.
        /// </summary>
        public string Plan { get; set; }

        public string PartnerAusgewaehlt { get; set; }

        public string KoordGesetz { get; set; }

        public string KoordAbzug { get; set; }

        public string LohnDefAlter { get; set; }

        public string MaxLohnAlter { get; set; }

        public string LohnDefRisiko { get; set; }

        public string MaxLohnRisiko { get; set; }

        public string GutschrObli { get; set; }

        public string GutschrUeberObli { get; set; }

        public string UmwSatzObli { get; set; }

        public string UmwSatzUeberObli { get; set; }

        public string SatzKinderRenteObli { get; set; }

        public string SatzKinderRenteUeberObli { get; set; }

        /// <summary>
        /// The four benefits (disability, child disability, spouse and orphan) each have a value, a
        /// Prozent value and a ProzentTxb value. All three are independent strings, so keeping the
        /// Txb copy in step with Prozent is left to callers.
        /// </summary>
        public string InvRente { get; set; }

        public string InvRenteProzent { get; set; }

        public string InvRenteProzentTxb { get; set; }

        public string InvKindRente { get; set; }

        public string InvKindRenteProzent { get; set; }

        public string InvKindRenteProzentTxb { get; set; }

        public string EheRente { get; set; }

        public string EheRenteProzent { get; set; }

        public string EheRenteProzentTxb { get; set; }

        public string WaisenRente { get; set; }

        public string WaisenRenteProzent { get; set; }

        public string WaisenRenteProzentTxb { get; set; }

        /// <summary>
        /// Flat collection (IsNestedCollection = false), unlike the nested pension lists in
        /// SelneRelDataAHVRechner.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<Sparbeitrag> Sparbeitrag
        {
            // The getter creates the list on first read and returns that same instance on every
            // later read. For example, Sparbeitrag.Add(row) followed by Sparbeitrag.Count gives 1.
            // With no setter, the list is filled or cleared in place rather than replaced.
            get
            {
                return this.sparbeitrag ?? (this.sparbeitrag = new Collection<Sparbeitrag>());
            }
        }

        /// <summary>
        /// The property is named Person while its items are of type PersonBvg. Under XmlSerializer
        /// the property name, not the class name, becomes the element name.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<PersonBvg> Person
        {
            get
            {
                return this.person ?? (this.person = new Collection<PersonBvg>());
            }
        }
    }

    /// <summary>
    /// The annuity or withdrawal plan inputs and results, stored as items of
    /// SelneRelData.LeibrenteEntnahmeplan. There are no markers inside it, and every value except
    /// id is a child element under XmlSerializer.
    /// </summary>
    public class SelneRelDataLeibrenteEntnahmeplan
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string PartnerAusgewaehlt { get; set; }

        public string Ziel { get; set; }

        public string BezugsAlter { get; set; }

        public string BezugsJahr { get; set; }

        public string KapitalHeute { get; set; }

        public string ErwRenditeKap { get; set; }

        public string PlanJahr { get; set; }

        public string PlanAlter { get; set; }

        public string KapitalPlan { get; set; }

        /// <summary>
        /// The opt properties begin with a lower-case letter. XML element names are case-sensitive,
        /// so optKapital and OptKapital would name different elements.
        /// </summary>
        public string optKapital { get; set; }

        public string optBezJahre { get; set; }

        public string optBisAlter { get; set; }

        public string optErwRendite { get; set; }

        public string optBetragJahr { get; set; }

        public string optBetragJahrLeibrente { get; set; }

        public string optSofort { get; set; }

        /// <summary>
        /// Deferral, first-pension age and first-pension year are stored separately. Nothing checks
        /// that AlterErsteRente and JahrErsteRente describe the same point in time.
        /// </summary>
        public string Aufschubsdauer { get; set; }

        public string AlterErsteRente { get; set; }

        public string JahrErsteRente { get; set; }

        public string AnzBezJahre { get; set; }

        public string AlterEPBis { get; set; }

        public string JahrEPBis { get; set; }

        public string ErwRenditeEP { get; set; }

        public string BetragJahrEP { get; set; }

        public string RentensatzGeaendert { get; set; }

        public string Rentensatz { get; set; }

        public string BetragLeibrente { get; set; }
    }

    /// <summary>
    /// Three lists of the same item type, Renteneintrag. The entries are told apart only by the
    /// property that holds them, not by any field inside the entry.
    /// </summary>
    public class SelneRelDataAHVRechner
    {
        private Collection<Renteneintrag> hinterbliebenenrenten;

        private Collection<Renteneintrag> iVRenten;

        private Collection<Renteneintrag> altersrenten;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        /// <summary>
        /// The contribution years and the age values are plain strings with no numeric checks.
        /// </summary>
        public string BisHeuteAusserEhe { get; set; }

        public string BisHeuteInEhe { get; set; }

        public string BisPens { get; set; }

        public string zusGutschrift { get; set; }

        public string EintJahr { get; set; }

        public string FehlJahreVor { get; set; }

        public string FehlJahreNach { get; set; }

        public string RenteAbAlter { get; set; }

        public string AHVEinkErf { get; set; }

        public string KindRenteBis { get; set; }

        /// <summary>
        /// Unlike the flat lists elsewhere, these three set IsNestedCollection to true and name
        /// their item node Renteneintrag, which matches the item class name. All three properties
        /// use identical marker settings.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = true, NestedNodeName = "Renteneintrag")]
        public Collection<Renteneintrag> Hinterbliebenenrenten
        {
            get
            {
                return this.hinterbliebenenrenten ?? (this.hinterbliebenenrenten = new Collection<Renteneintrag>());
            }
        }

        [IsCollection(AutoRead = true, IsNestedCollection = true, NestedNodeName = "Renteneintrag")]
        public Collection<Renteneintrag> IVRenten
        {
            get
            {
                return this.iVRenten ?? (this.iVRenten = new Collection<Renteneintrag>());
            }
        }

        [IsCollection(AutoRead = true, IsNestedCollection = true, NestedNodeName = "Renteneintrag")]
        public Collection<Renteneintrag> Altersrenten
        {
            get
            {
                return this.altersrenten ?? (this.altersrenten = new Collection<Renteneintrag>());
            }
        }
    }

    /// <summary>
    /// Wraps one id attribute and one flat list of yearly income rows.
    /// </summary>
    public class SelneRelDataIKErfassung
    {
        private Collection<SelneRelDataIKErfassungIKEintrag> iKEintrag;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        /// <summary>
        /// The list is created lazily on first read and has no setter, the same pattern the other
        /// lists in this file use.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataIKErfassungIKEintrag> IKEintrag
        {
            get
            {
                return this.iKEintrag ?? (this.iKEintrag = new Collection<SelneRelDataIKErfassungIKEintrag>());
            }
        }
    }

    /// <summary>
    /// Every property is an XML attribute, so a row is one element carrying Jahr, Alter, Betrag and
    /// ZusGutschrift. Nothing checks that Alter agrees with Jahr.
    /// </summary>
    public class SelneRelDataIKErfassungIKEintrag
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Jahr { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Alter { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Betrag { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ZusGutschrift { get; set; }
    }

    /// <summary>
    /// One calculation year plus three flat lists. SelneRelData holds a single instance of it
    /// through AHVnichtErwerb with AutoRead true.
    /// </summary>
    public class SelneRelDataAHVnichtErwerb
    {
        private Collection<SelneRelDataAHVnichtErwerbRenteneinkommen> renteneinkommen;

        private Collection<Vermoegen> vermoegen;

        private Collection<SelneRelDataAHVnichtErwerbPersonAhv> person;

        public string Berechnungsjahr { get; set; }

        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataAHVnichtErwerbRenteneinkommen> Renteneinkommen
        {
            get
            {
                return this.renteneinkommen ?? (this.renteneinkommen = new Collection<SelneRelDataAHVnichtErwerbRenteneinkommen>());
            }
        }

        /// <summary>
        /// A property may share its name with its type, so inside this class the name Vermoegen
        /// resolves by context to either the property or the Vermoegen class.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<Vermoegen> Vermoegen
        {
            get
            {
                return this.vermoegen ?? (this.vermoegen = new Collection<Vermoegen>());
            }
        }

        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataAHVnichtErwerbPersonAhv> Person
        {
            get
            {
                return this.person ?? (this.person = new Collection<SelneRelDataAHVnichtErwerbPersonAhv>());
            }
        }
    }

    /// <summary>
    /// One income period. DatumVon and DatumBis are unparsed text, and TotalRenteneinkommen is
    /// stored as given rather than summed from the income kinds listed above it.
    /// </summary>
    public class SelneRelDataAHVnichtErwerbRenteneinkommen
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string DatumBis { get; set; }

        public string DatumVon { get; set; }

        public string Betrag { get; set; }

        public string Renten { get; set; }

        public string Unterhalt { get; set; }

        public string Kinderrenten { get; set; }

        public string Taggelder { get; set; }

        public string Stipendien { get; set; }

        public string Mietwert { get; set; }

        public string Zuwendung { get; set; }

        public string Ueberbrueckungsrente { get; set; }

        public string ArbeitlosenUnterstuetzung { get; set; }

        public string ErwerbseinkommenAusland { get; set; }

        public string TotalRenteneinkommen { get; set; }
    }

    /// <summary>
    /// One person's contribution data for the non-employed calculation. All values are strings, and
    /// the list of foreign residences is created lazily.
    /// </summary>
    public class SelneRelDataAHVnichtErwerbPersonAhv
    {
        private Collection<string> wohnsitzAusserhalbCH;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        public string VollErwerbstaetig { get; set; }

        public string Bruttoeinkommen { get; set; }

        public string FreibetragPens { get; set; }

        public string AnrechenbarerBeitrag { get; set; }

        public string Alter { get; set; }

        public string AHVBeitragausErwerbtaetigkeit { get; set; }

        /// <summary>
        /// Zuzug, Wegzug, Verstorben and Pensionierung are free-text strings, so no date or flag
        /// format is enforced on them.
        /// </summary>
        public string Zuzug { get; set; }

        public string Wegzug { get; set; }

        public string Verstorben { get; set; }

        public string Pensionierung { get; set; }

        /// <summary>
        /// TotalV, TotalR, Pflichtbetrag and Nettobetrag are stored results. Nothing here computes
        /// Nettobetrag from the other amounts.
        /// </summary>
        public string TotalV { get; set; }

        public string TotalR { get; set; }

        public string Pflichtbetrag { get; set; }

        public string Nettobetrag { get; set; }

        /// <summary>
        /// The items are bare strings, so each entry holds one value and carries no id or nested
        /// properties, unlike the other collections in this file.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<string> WohnsitzAusserhalbCH
        {
            get
            {
                return this.wohnsitzAusserhalbCH ?? (this.wohnsitzAusserhalbCH = new Collection<string>());
            }
        }
    }

    // Klasse mit Attribut Serializable
    [System.SerializableAttribute()]
    public class SelneRelData
    {
        /// <summary>
        /// The root record. Lists are backed by fields that start null and are created on first
        /// read, while single child objects are auto-properties that stay null until a caller
        /// assigns them.
        /// </summary>
        private Collection<SelneRelDataSteuerdaten> steuerdatenField;

        private Collection<SelneRelDataSteuererklaerung> steuererklaerungField;

        private Collection<SelneRelDataImmobilien> immobilien;

        private Collection<SelneRelDataUnternehmen> unternehmen;

        private Collection<SelneRelDataLeibrenteEntnahmeplan> leibrenteEntnahmeplan;

        private Collection<SelneRelDataAHVRechner> aHVRechner;

        private Collection<SelneRelDataIKErfassung> iKErfassung;

        /// <summary>
        /// AutoRead is true here but left false on Unternehmensdaten just below, so the two child
        /// objects carry opposite flags.
        /// </summary>
        [IsChildObject(AutoRead = true)]
        public SelneRelDataPersonalien Personalien { get; set; }

        [IsChildObject]
        public SelneRelDataUnternehmensdaten Unternehmensdaten { get; set; }

        /// <summary>
        /// These four lists use IsCollection with no named arguments, so their flags keep the
        /// attribute's own defaults. The later lists spell out AutoRead and IsNestedCollection
        /// explicitly.
        /// </summary>
        [IsCollection]
        public Collection<SelneRelDataSteuerdaten> Steuerdaten
        {
            get
            {
                return this.steuerdatenField ?? (this.steuerdatenField = new Collection<SelneRelDataSteuerdaten>());
            }
        }

        [IsCollection]
        public Collection<SelneRelDataSteuererklaerung> Steuererklaerung
        {
            get
            {
                return this.steuererklaerungField ?? (this.steuererklaerungField = new Collection<SelneRelDataSteuererklaerung>());
            }
        }

        [IsCollection]
        public Collection<SelneRelDataImmobilien> Immobilien
        {
            get
            {
                return this.immobilien ?? (this.immobilien = new Collection<SelneRelDataImmobilien>());
            }
        }

        /// <summary>
        /// Each company row in this list carries its own SteuerUnternehmenDetails object, which may
        /// be null.
        /// </summary>
        [IsCollection]
        public Collection<SelneRelDataUnternehmen> Unternehmen
        {
            get
            {
                return this.unternehmen ?? (this.unternehmen = new Collection<SelneRelDataUnternehmen>());
            }
        }

        /// <summary>
        /// Pro and Light share one type but are separate properties. Each is null until assigned,
        /// and its Sparbeitrag and Person lists belong to that instance. Assigning the same object
        /// to both would make them share those lists.
        /// </summary>
        [IsChildObject(AutoRead = true)]
        public SelneRelDataBVGRechner BVGRechnerPro { get; set; }

        [IsChildObject(AutoRead = true)]
        public SelneRelDataBVGRechner BVGRechnerLight { get; set; }

        /// <summary>
        /// IsNestedCollection = false here, unlike the pension lists in SelneRelDataAHVRechner,
        /// which are flagged nested and name their item node.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataLeibrenteEntnahmeplan> LeibrenteEntnahmeplan
        {
            get
            {
                return this.leibrenteEntnahmeplan ?? (this.leibrenteEntnahmeplan = new Collection<SelneRelDataLeibrenteEntnahmeplan>());
            }
        }

        /// <summary>
        /// The list is marked flat even though each SelneRelDataAHVRechner item holds three lists
        /// flagged as nested.
        /// </summary>
        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataAHVRechner> AHVRechner
        {
            get
            {
                return this.aHVRechner ?? (this.aHVRechner = new Collection<SelneRelDataAHVRechner>());
            }
        }

        [IsCollection(AutoRead = true, IsNestedCollection = false)]
        public Collection<SelneRelDataIKErfassung> IKErfassung
        {
            get
            {
                return this.iKErfassung ?? (this.iKErfassung = new Collection<SelneRelDataIKErfassung>());
            }
        }

        /// <summary>
        /// A single object rather than a list, so a record holds at most one non-employed
        /// calculation.
        /// </summary>
        [IsChildObject(AutoRead = true)]
        public SelneRelDataAHVnichtErwerb AHVnichtErwerb { get; set; }

        /// <summary>
        /// The remaining root values carry no marker attributes and are plain strings that start
        /// null.
        /// </summary>
        public string ProtocolFooter { get; set; }

        public string Kuerzel { get; set; }

        /// <summary>
        /// The two paths are kept as given text. Nothing here checks that the files they name exist
        /// or are readable.
        /// </summary>
        public string CustomReportLogoPath { get; set; }

        public string CustomReportLayoutPath { get; set; }

        /// <summary>
        /// The marital status sits on the root as a plain string, with no restriction on its
        /// allowed values.
        /// </summary>
        public string Zivilstand { get; set; }
    }
}
