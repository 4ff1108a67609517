/*
 * Holds plain data classes for one record set: person and child entries, a large block of tax
 * values with four nested detail objects, and a separate correction entry. Every scalar member is
 * a string behind a get/set pair over a private field, so no parsing, range check, default or
 * derived value happens here. Null, empty and malformed text are stored and returned unchanged.
 * The two lists in SelneRelDataPersonalien are created lazily on first read, while the nested
 * objects on SelneRelDataSteuerdaten start null and must be assigned by the caller. The
 * IsCollection, IsChildObject and XmlAttribute markers only attach metadata, no code in these
 * classes reads them, no method depends on another being called first, and no state is shared
 * between instances.
 */
namespace LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects
{
	using System.Xml.Serialization;
	using System.Collections.ObjectModel;
	using System;
	using LorroTia.SelneRel.Modules.Tax1Migration.Attributes;
	
	/// <summary>
	/// Groups the person and child lists. Neither list has a setter, so a caller cannot swap in
	/// another list and must fill or clear the instance the getter returns. Constructing the object
	/// allocates neither list.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataPersonalien
	{
		
		/// <summary>
		/// Stays null until Person is first read. A field-based serializer that honors
		/// [Serializable] writes that null as it is. After such a restore the getter still yields
		/// an empty list, so readers of the property never see null.
		/// </summary>
		private Collection<SelneRelDataPersonalienPerson> personField;
		
		private Collection<SelneRelDataPersonalienKinderKind> kinderField;
		
		/// <summary>
		/// Person and Kinder carry the same attribute with different settings. Person sets NodeName
		/// "Person" with IsNestedCollection false, while Kinder sets NestedNodeName "Kind" with
		/// IsNestedCollection true, and both set AutoRead. The class only declares these values, so
		/// changing them alters what a reader of the attribute receives, not how this class
		/// behaves.
		/// </summary>
		[IsCollection(IsNestedCollection = false, NodeName = "Person", AutoRead =true)]
		public Collection<SelneRelDataPersonalienPerson> Person
		{
			get {
				// The null-coalescing assignment creates the list on the first call and returns
				// that same instance on every later call, so all readers share one list. Example:
				// after Person.Add(p), Person.Count is 1 on any later read of the same object.
				return personField ?? (personField = new Collection<SelneRelDataPersonalienPerson>());
			}
		}

		/// <summary>
		/// Read the same way as Person: there is no setter and the getter creates the list on first
		/// access, so it is never null. This is a collection of child records. It is separate from
		/// the string property Kinder on SelneRelDataSteuerdaten, and the two are not tied together
		/// by any code here.
		/// </summary>
		[IsCollection(IsNestedCollection = true, NestedNodeName = "Kind", AutoRead = true)]
		public Collection<SelneRelDataPersonalienKinderKind> Kinder
		{
			get {
				return kinderField ?? (kinderField = new Collection<SelneRelDataPersonalienKinderKind>());
			}
		}
	}
	
	/// <summary>
	/// One person entry. All members are strings, including ones a reader might take for numbers or
	/// dates, so PLZ "08001" keeps its leading zero because it is never converted. An empty string
	/// and null are distinct values, and both are kept as given.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataPersonalienPerson
	{
		
		private string nameField;
		
		private string vornameField;
		
		private string firmaField;
		
		private string adresseField;
		
		private string pLZField;
		
		private string ortField;
		
		private string telPrivatField;
		
		private string telGeschField;
		
		private string faxPrivatField;
		
		private string faxGeschField;
		
		private string mobileField;
		
		private string aHVNrField;
		
		private string geburtsdatumField;
		
		private string geschlechtField;
		
		private string alterField;
		
		private string heiratsjahrField;
		
		private string mieterField;
		
		private string sEHField;
		
		private string idField;
		
		public string Name
		{
			get {
				return nameField;
			}
			set {
				nameField = value;
			}
		}
		
		public string Vorname
		{
			get {
				return vornameField;
			}
			set {
				vornameField = value;
			}
		}
		
		public string Firma
		{
			get {
				return firmaField;
			}
			set {
				firmaField = value;
			}
		}
		
		public string Adresse
		{
			get {
				return adresseField;
			}
			set {
				adresseField = value;
			}
		}
		
		public string PLZ
		{
			get {
				return pLZField;
			}
			set {
				pLZField = value;
			}
		}
		
		public string Ort
		{
			get {
				return ortField;
			}
			set {
				ortField = value;
			}
		}
		
		public string TelPrivat
		{
			get {
				return telPrivatField;
			}
			set {
				telPrivatField = value;
			}
		}
		
		public string TelGesch
		{
			get {
				return telGeschField;
			}
			set {
				telGeschField = value;
			}
		}
		
		public string FaxPrivat
		{
			get {
				return faxPrivatField;
			}
			set {
				faxPrivatField = value;
			}
		}
		
		public string FaxGesch
		{
			get {
				return faxGeschField;
			}
			set {
				faxGeschField = value;
			}
		}
		
		public string Mobile
		{
			get {
				return mobileField;
			}
			set {
				mobileField = value;
			}
		}
		
		public string AHVNr
		{
			get {
				return aHVNrField;
			}
			set {
				aHVNrField = value;
			}
		}
		
		/// <summary>
		/// Stored as text with no date parsing, so any format round-trips unchanged. Alter is a
		/// separate field that is not computed from this value, so the two can disagree if only one
		/// of them is updated.
		/// </summary>
		public string Geburtsdatum
		{
			get {
				return geburtsdatumField;
			}
			set {
				geburtsdatumField = value;
			}
		}
		
		/// <summary>
		/// This Geschlecht is independent of the Geschlecht and GeschlechtPartner members on
		/// SelneRelDataSteuerdaten. No code in these classes copies a value between them.
		/// </summary>
		public string Geschlecht
		{
			get {
				return geschlechtField;
			}
			set {
				geschlechtField = value;
			}
		}
		
		public string Alter
		{
			get {
				return alterField;
			}
			set {
				alterField = value;
			}
		}
		
		public string Heiratsjahr
		{
			get {
				return heiratsjahrField;
			}
			set {
				heiratsjahrField = value;
			}
		}
		
		public string Mieter
		{
			get {
				return mieterField;
			}
			set {
				mieterField = value;
			}
		}
		
		public string SEH
		{
			get {
				return sEHField;
			}
			set {
				sEHField = value;
			}
		}
		
		/// <summary>
		/// XmlAttributeAttribute makes XmlSerializer write id as an attribute on the person element
		/// instead of a child element, while every other member becomes an element. A null id
		/// produces no attribute at all.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id
		{
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}
	}
	
	/// <summary>
	/// One child entry in SelneRelDataPersonalien.Kinder. Like the person class, it has only string
	/// members and an id written as an XML attribute. Alter and GebDate are held separately, and
	/// neither is derived from the other.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataPersonalienKinderKind
	{
		
		private string vornameField;
		
		private string geschlechtField;
		
		private string alterField;
		
		private string gebDateField;
		
		private string vonP1Field;
		
		private string vonP2Field;
		
		private string endalterKinderabzugField;
		
		private string idField;
		
		public string Vorname
		{
			get {
				return vornameField;
			}
			set {
				vornameField = value;
			}
		}
		
		public string Geschlecht
		{
			get {
				return geschlechtField;
			}
			set {
				geschlechtField = value;
			}
		}
		
		public string Alter
		{
			get {
				return alterField;
			}
			set {
				alterField = value;
			}
		}
		
		public string GebDate
		{
			get {
				return gebDateField;
			}
			set {
				gebDateField = value;
			}
		}
		
		/// <summary>
		/// vonP1 and vonP2 are two independent strings, and nothing here links them to another
		/// member or requires either to be set. Their lowercase names become the XmlSerializer
		/// element names unchanged.
		/// </summary>
		public string vonP1
		{
			get {
				return vonP1Field;
			}
			set {
				vonP1Field = value;
			}
		}
		
		public string vonP2
		{
			get {
				return vonP2Field;
			}
			set {
				vonP2Field = value;
			}
		}
		
		public string EndalterKinderabzug
		{
			get {
				return endalterKinderabzugField;
			}
			set {
				endalterKinderabzugField = value;
			}
		}
		
		/// <summary>
		/// Uses the same XML attribute mapping as the person id. The Kinder list does not check
		/// ids, so two entries with the same id are both kept.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id
		{
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}
	}
	
	/// <summary>
	/// Holds Bund and Kanton values, with a further Kanton group for the Verm members. Nothing
	/// computes one member from another, so KantonSteuerbar is not derived from KantonBasis or
	/// KantonPAnteil, and each getter returns only what was last set. An instance is reached
	/// through SelneRelDataSteuerdaten.QualBet, which starts null.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuerdatenQualBet
	{
		
		private string bundPAnteilField;
		
		private string bundGAnteilField;
		
		private string bundBasisField;
		
		private string bundSteuerbarField;
		
		private string bundSatzbestField;
		
		private string bundPField;
		
		private string bundGField;
		
		private string kantonPAnteilField;
		
		private string kantonGAnteilField;
		
		private string kantonPBemessungField;
		
		private string kantonGBemessungField;
		
		private string kantonBasisField;
		
		private string kantonPField;
		
		private string kantonGField;
		
		private string kantonSteuerbarField;
		
		private string kantonSatzbestField;
		
		private string kantonAnteilVermField;
		
		private string kantonBemessungVermField;
		
		private string kantonBasisVermField;
		
		private string kantonVField;
		
		private string kantonVermField;
		
		private string kantonSteuerbarVermField;
		
		private string kantonSatzbestVermField;
		
		/// <summary>
		/// BundPAnteil and BundGAnteil are stored independently. No code checks that they relate to
		/// BundBasis or to each other.
		/// </summary>
		public string BundPAnteil
		{
			get {
				return bundPAnteilField;
			}
			set {
				bundPAnteilField = value;
			}
		}
		
		public string BundGAnteil
		{
			get {
				return bundGAnteilField;
			}
			set {
				bundGAnteilField = value;
			}
		}
		
		public string BundBasis
		{
			get {
				return bundBasisField;
			}
			set {
				bundBasisField = value;
			}
		}
		
		public string BundSteuerbar
		{
			get {
				return bundSteuerbarField;
			}
			set {
				bundSteuerbarField = value;
			}
		}
		
		public string BundSatzbest
		{
			get {
				return bundSatzbestField;
			}
			set {
				bundSatzbestField = value;
			}
		}
		
		public string BundP
		{
			get {
				return bundPField;
			}
			set {
				bundPField = value;
			}
		}
		
		public string BundG
		{
			get {
				return bundGField;
			}
			set {
				bundGField = value;
			}
		}
		
		public string KantonPAnteil
		{
			get {
				return kantonPAnteilField;
			}
			set {
				kantonPAnteilField = value;
			}
		}
		
		public string KantonGAnteil
		{
			get {
				return kantonGAnteilField;
			}
			set {
				kantonGAnteilField = value;
			}
		}
		
		public string KantonPBemessung
		{
			get {
				return kantonPBemessungField;
			}
			set {
				kantonPBemessungField = value;
			}
		}
		
		public string KantonGBemessung
		{
			get {
				return kantonGBemessungField;
			}
			set {
				kantonGBemessungField = value;
			}
		}
		
		public string KantonBasis
		{
			get {
				return kantonBasisField;
			}
			set {
				kantonBasisField = value;
			}
		}
		
		public string KantonP
		{
			get {
				return kantonPField;
			}
			set {
				kantonPField = value;
			}
		}
		
		public string KantonG
		{
			get {
				return kantonGField;
			}
			set {
				kantonGField = value;
			}
		}
		
		public string KantonSteuerbar
		{
			get {
				return kantonSteuerbarField;
			}
			set {
				kantonSteuerbarField = value;
			}
		}
		
		public string KantonSatzbest
		{
			get {
				return kantonSatzbestField;
			}
			set {
				kantonSatzbestField = value;
			}
		}
		
		public string KantonAnteilVerm
		{
			get {
				return kantonAnteilVermField;
			}
			set {
				kantonAnteilVermField = value;
			}
		}
		
		public string KantonBemessungVerm
		{
			get {
				return kantonBemessungVermField;
			}
			set {
				kantonBemessungVermField = value;
			}
		}
		
		public string KantonBasisVerm
		{
			get {
				return kantonBasisVermField;
			}
			set {
				kantonBasisVermField = value;
			}
		}
		
		public string KantonV
		{
			get {
				return kantonVField;
			}
			set {
				kantonVField = value;
			}
		}
		
		public string KantonVerm
		{
			get {
				return kantonVermField;
			}
			set {
				kantonVermField = value;
			}
		}
		
		public string KantonSteuerbarVerm
		{
			get {
				return kantonSteuerbarVermField;
			}
			set {
				kantonSteuerbarVermField = value;
			}
		}
		
		public string KantonSatzbestVerm
		{
			get {
				return kantonSatzbestVermField;
			}
			set {
				kantonSatzbestVermField = value;
			}
		}
	}
	
	/// <summary>
	/// A code/Value pair. XmlSerializer takes element names from property names, so the lowercase
	/// code and the capitalized Value keep that casing in XML, and renaming either one changes the
	/// XML names.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz
	{
		
		private string codeField;
		
		private string valueField;
		
		public string code
		{
			get {
				return codeField;
			}
			set {
				codeField = value;
			}
		}
		
		public string Value
		{
			get {
				return valueField;
			}
			set {
				valueField = value;
			}
		}
	}
	
	/// <summary>
	/// Has the same shape as the previous pair type but is a distinct type. An instance of one
	/// cannot be assigned to the other's property on SelneRelDataSteuerdaten.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuerdatenVermoegenZusatz
	{
		
		private string codeField;
		
		private string valueField;
		
		public string code
		{
			get {
				return codeField;
			}
			set {
				codeField = value;
			}
		}
		
		public string Value
		{
			get {
				return valueField;
			}
			set {
				valueField = value;
			}
		}
	}
	
	/// <summary>
	/// String members grouped by the Bund, Kanton, Gemeinde and Kirche prefixes, with numbered
	/// pairs such as KircheFuss1 and KircheFuss2. Each member is set and returned on its own and
	/// none is derived. An instance is reached only through
	/// SelneRelDataSteuerdaten.SteuerEinkVermDetails, which starts null.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuerdatenSteuerEinkVermDetails
	{
		
		private string bundSatzField;
		
		private string bundKinderabzugField;
		
		private string kantonSatzEinkField;
		
		private string kantonSatzEinkBetPField;
		
		private string kantonSatzEinkBetGField;
		
		private string kantonSatzVermField;
		
		private string kantonSatzVermBetField;
		
		private string kantonEinkSteuerbarOrdentlichField;
		
		private string kantonEinkQualbetSteuerbarField;
		
		private string kantonVermSteuerbarOrdentlichField;
		
		private string kantonVermQualbetSteuerbarField;
		
		private string kantonVermQualbetAnrechnungField;
		
		private string kantonFixSteuerField;
		
		private string kantonKinderabzugField;
		
		private string kantonFussField;
		
		private string gemeindeFixSteuerField;
		
		private string gemeindeFussField;
		
		private string gemeindeFussVermField;
		
		private string kircheFixSteuerField;
		
		private string kircheFuss1Field;
		
		private string kircheFuss2Field;
		
		private string kircheFussVerm1Field;
		
		private string kircheFussVerm2Field;
		
		public string BundSatz
		{
			get {
				return bundSatzField;
			}
			set {
				bundSatzField = value;
			}
		}
		
		public string BundKinderabzug
		{
			get {
				return bundKinderabzugField;
			}
			set {
				bundKinderabzugField = value;
			}
		}
		
		public string KantonSatzEink
		{
			get {
				return kantonSatzEinkField;
			}
			set {
				kantonSatzEinkField = value;
			}
		}
		
		public string KantonSatzEinkBetP
		{
			get {
				return kantonSatzEinkBetPField;
			}
			set {
				kantonSatzEinkBetPField = value;
			}
		}
		
		public string KantonSatzEinkBetG
		{
			get {
				return kantonSatzEinkBetGField;
			}
			set {
				kantonSatzEinkBetGField = value;
			}
		}
		
		public string KantonSatzVerm
		{
			get {
				return kantonSatzVermField;
			}
			set {
				kantonSatzVermField = value;
			}
		}
		
		public string KantonSatzVermBet
		{
			get {
				return kantonSatzVermBetField;
			}
			set {
				kantonSatzVermBetField = value;
			}
		}
		
		public string KantonEinkSteuerbarOrdentlich
		{
			get {
				return kantonEinkSteuerbarOrdentlichField;
			}
			set {
				kantonEinkSteuerbarOrdentlichField = value;
			}
		}
		
		public string KantonEinkQualbetSteuerbar
		{
			get {
				return kantonEinkQualbetSteuerbarField;
			}
			set {
				kantonEinkQualbetSteuerbarField = value;
			}
		}
		
		public string KantonVermSteuerbarOrdentlich
		{
			get {
				return kantonVermSteuerbarOrdentlichField;
			}
			set {
				kantonVermSteuerbarOrdentlichField = value;
			}
		}
		
		public string KantonVermQualbetSteuerbar
		{
			get {
				return kantonVermQualbetSteuerbarField;
			}
			set {
				kantonVermQualbetSteuerbarField = value;
			}
		}
		
		public string KantonVermQualbetAnrechnung
		{
			get {
				return kantonVermQualbetAnrechnungField;
			}
			set {
				kantonVermQualbetAnrechnungField = value;
			}
		}
		
		public string KantonFixSteuer
		{
			get {
				return kantonFixSteuerField;
			}
			set {
				kantonFixSteuerField = value;
			}
		}
		
		public string KantonKinderabzug
		{
			get {
				return kantonKinderabzugField;
			}
			set {
				kantonKinderabzugField = value;
			}
		}
		
		public string KantonFuss
		{
			get {
				return kantonFussField;
			}
			set {
				kantonFussField = value;
			}
		}
		
		public string GemeindeFixSteuer
		{
			get {
				return gemeindeFixSteuerField;
			}
			set {
				gemeindeFixSteuerField = value;
			}
		}
		
		public string GemeindeFuss
		{
			get {
				return gemeindeFussField;
			}
			set {
				gemeindeFussField = value;
			}
		}
		
		public string GemeindeFussVerm
		{
			get {
				return gemeindeFussVermField;
			}
			set {
				gemeindeFussVermField = value;
			}
		}
		
		public string KircheFixSteuer
		{
			get {
				return kircheFixSteuerField;
			}
			set {
				kircheFixSteuerField = value;
			}
		}
		
		/// <summary>
		/// KircheFuss1 and KircheFuss2 are separate values. Setting one leaves the other untouched,
		/// and either may be null.
		/// </summary>
		public string KircheFuss1
		{
			get {
				return kircheFuss1Field;
			}
			set {
				kircheFuss1Field = value;
			}
		}
		
		public string KircheFuss2
		{
			get {
				return kircheFuss2Field;
			}
			set {
				kircheFuss2Field = value;
			}
		}
		
		public string KircheFussVerm1
		{
			get {
				return kircheFussVerm1Field;
			}
			set {
				kircheFussVerm1Field = value;
			}
		}
		
		public string KircheFussVerm2
		{
			get {
				return kircheFussVerm2Field;
			}
			set {
				kircheFussVerm2Field = value;
			}
		}
	}
	
	/// <summary>
	/// The main data record: a long flat list of strings plus four references to nested objects
	/// (QualBet, EinkommenKantonGemeindeZusatz, VermoegenZusatz and SteuerEinkVermDetails). Unlike
	/// the lists in SelneRelDataPersonalien, these references are not created on demand. They start
	/// null, so reading a member through one before it is assigned throws NullReferenceException.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuerdaten
	{
		
		private string steuerjahrField;
		
		private string kantonField;
		
		private string gemeindeField;
		
		private string zivilstandField;
		
		private string konfessionField;
		
		private string kirchgemeindeField;
		
		private string konfessionPartnerField;
		
		private string kirchgemeindePartnerField;
		
		private string anzahlKinderField;
		
		/// <summary>
		/// Text value, unrelated to the child collection on SelneRelDataPersonalien. AnzahlKinder is
		/// likewise not checked against that collection.
		/// </summary>
		private string kinderField;
		
		private string steuerwerteErmittelnField;
		
		private string einkommenKantonGemeindeField;
		
		private string einkommenBundField;
		
		private string einkommenKtGdeSatzbestField;
		
		private string einkommenBundSatzbestField;
		
		private string vermoegenSatzbestField;
		
		private string satzbestimmendField;
		
		private string einkommenKtGdeQualBetField;
		
		private string einkommenBundQualBetField;
		
		private string vermoegenQualBetField;
		
		private string vermoegenField;
		
		private string grenzsteuerbasisField;
		
		private string einkommenDifferenzField;
		
		private string einkommenDifferenzSteuerField;
		
		private string steuerSatzKantonField;
		
		private string steuerSatzGemeindeField;
		
		private string steuerSatzKircheField;
		
		private string steuerSatzKirche2Field;
		
		private string grenzsteuersatzField;
		
		private string grenzsteuersatzVermoegenField;
		
		/// <summary>
		/// SteuerEinkommenTotal and its Kanton, Gemeinde, Kirche and Bund parts are separate
		/// fields. Setting a part does not update the total. Example: with parts "100", "50", "10"
		/// and "40", the total stays whatever was last assigned to it, not "200".
		/// </summary>
		private string steuerEinkommenKantonField;
		
		private string steuerEinkommenGemeindeField;
		
		private string steuerEinkommenKircheField;
		
		private string steuerEinkommenBundField;
		
		private string steuerEinkommenTotalField;
		
		private string steuerVermoegenKantonField;
		
		private string steuerVermoegenGemeindeField;
		
		private string steuerVermoegenKircheField;
		
		/// <summary>
		/// The same holds for the Vermoegen parts and SteuerVermoegenTotal, and for
		/// SteuerEinkVermTotal and SteuerTotal: none of them is summed from other fields.
		/// </summary>
		private string steuerVermoegenTotalField;
		
		private string steuerEinkVermTotalField;
		
		private string steuerErsparnisField;
		
		private string kapitalbetragField;
		
		private string kapitalweitereField;
		
		private string kapitalweiterePartnerField;
		
		private string kapitalSatzbestimmendField;
		
		private string kapitalSatzbestimmendBundField;
		
		private string auszahlungsalterField;
		
		private string auszahlungsalterPartnerField;
		
		/// <summary>
		/// Geschlecht and GeschlechtPartner on this class are independent of the person entries,
		/// and nothing copies values in either direction.
		/// </summary>
		private string geschlechtField;
		
		private string geschlechtPartnerField;
		
		private string quellensteuerVorsorgeField;
		
		private string quellensteuerVorsorgeKantonField;
		
		private string steuerVorsorgeKantonField;
		
		private string steuerVorsorgeGemeindeField;
		
		private string steuerVorsorgeKircheField;
		
		private string steuerVorsorgeBundField;
		
		/// <summary>
		/// SteuerVorsorgeTotal, SteuerVorsorgeProzent and SteuerVorsorgeNetto are plain stored
		/// strings. None of them is recomputed when the Kanton, Gemeinde, Kirche or Bund parts
		/// change.
		/// </summary>
		private string steuerVorsorgeTotalField;
		
		private string steuerVorsorgeProzentField;
		
		private string steuerVorsorgeNettoField;
		
		private string steuerTotalField;
		
		/// <summary>
		/// The ErbSch fields hold their own year, Kanton and Gemeinde. They are not filled from
		/// Steuerjahr, Kanton or Gemeinde above, so the two sets can differ.
		/// </summary>
		private string steuerjahrErbSchField;
		
		private string kantonErbSchField;
		
		private string gemeindeErbSchField;
		
		private string erbschaftField;
		
		private string schenkungField;
		
		private string erbeBetragField;
		
		private string verwandtschaftsgradField;
		
		private string erbeFreibetragField;
		
		private string erbeFreibetragAbzugField;
		
		private string erbeNettoField;
		
		private string erbeSteuerKantonField;
		
		private string erbeSteuerGemeindeField;
		
		/// <summary>
		/// ErbeSteuerTotal, like ErbeNetto, is a stored value. It is not derived from
		/// ErbeSteuerKanton, ErbeSteuerGemeinde, ErbeBetrag or ErbeFreibetrag.
		/// </summary>
		private string erbeSteuerTotalField;
		
		private string erbeSteuersatzField;
		
		private SelneRelDataSteuerdatenQualBet qualBetField;
		
		private SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz einkommenKantonGemeindeZusatzField;
		
		private SelneRelDataSteuerdatenVermoegenZusatz vermoegenZusatzField;
		
		private SelneRelDataSteuerdatenSteuerEinkVermDetails steuerEinkVermDetailsField;
		
		/// <summary>
		/// Unlike the person and child ids, this id has no XmlAttributeAttribute, so XmlSerializer
		/// writes it as a child element named id.
		/// </summary>
		private string idField;
		
		public string Steuerjahr
		{
			get {
				return steuerjahrField;
			}
			set {
				steuerjahrField = value;
			}
		}
		
		public string Kanton
		{
			get {
				return kantonField;
			}
			set {
				kantonField = value;
			}
		}
		
		public string Gemeinde
		{
			get {
				return gemeindeField;
			}
			set {
				gemeindeField = value;
			}
		}
		
		public string Zivilstand
		{
			get {
				return zivilstandField;
			}
			set {
				zivilstandField = value;
			}
		}
		
		public string Konfession
		{
			get {
				return konfessionField;
			}
			set {
				konfessionField = value;
			}
		}
		
		public string Kirchgemeinde
		{
			get {
				return kirchgemeindeField;
			}
			set {
				kirchgemeindeField = value;
			}
		}
		
		public string KonfessionPartner
		{
			get {
				return konfessionPartnerField;
			}
			set {
				konfessionPartnerField = value;
			}
		}
		
		public string KirchgemeindePartner
		{
			get {
				return kirchgemeindePartnerField;
			}
			set {
				kirchgemeindePartnerField = value;
			}
		}
		
		public string AnzahlKinder
		{
			get {
				return anzahlKinderField;
			}
			set {
				anzahlKinderField = value;
			}
		}
		
		public string Kinder
		{
			get {
				return kinderField;
			}
			set {
				kinderField = value;
			}
		}
		
		public string SteuerwerteErmitteln
		{
			get {
				return steuerwerteErmittelnField;
			}
			set {
				steuerwerteErmittelnField = value;
			}
		}
		
		public string EinkommenKantonGemeinde
		{
			get {
				return einkommenKantonGemeindeField;
			}
			set {
				einkommenKantonGemeindeField = value;
			}
		}
		
		public string EinkommenBund
		{
			get {
				return einkommenBundField;
			}
			set {
				einkommenBundField = value;
			}
		}
		
		public string EinkommenKtGdeSatzbest
		{
			get {
				return einkommenKtGdeSatzbestField;
			}
			set {
				einkommenKtGdeSatzbestField = value;
			}
		}
		
		public string EinkommenBundSatzbest
		{
			get {
				return einkommenBundSatzbestField;
			}
			set {
				einkommenBundSatzbestField = value;
			}
		}
		
		public string VermoegenSatzbest
		{
			get {
				return vermoegenSatzbestField;
			}
			set {
				vermoegenSatzbestField = value;
			}
		}
		
		public string Satzbestimmend
		{
			get {
				return satzbestimmendField;
			}
			set {
				satzbestimmendField = value;
			}
		}
		
		public string EinkommenKtGdeQualBet
		{
			get {
				return einkommenKtGdeQualBetField;
			}
			set {
				einkommenKtGdeQualBetField = value;
			}
		}
			
		public string EinkommenBundQualBet
		{
			get {
				return einkommenBundQualBetField;
			}
			set {
				einkommenBundQualBetField = value;
			}
		}
		
		public string VermoegenQualBet
		{
			get {
				return vermoegenQualBetField;
			}
			set {
				vermoegenQualBetField = value;
			}
		}
		
		public string Vermoegen
		{
			get {
				return vermoegenField;
			}
			set {
				vermoegenField = value;
			}
		}

		public string Grenzsteuerbasis
		{
			get {
				return grenzsteuerbasisField;
			}
			set {
				grenzsteuerbasisField = value;
			}
		}
		
		public string EinkommenDifferenz
		{
			get {
				return einkommenDifferenzField;
			}
			set {
				einkommenDifferenzField = value;
			}
		}
		
		public string EinkommenDifferenzSteuer
		{
			get {
				return einkommenDifferenzSteuerField;
			}
			set {
				einkommenDifferenzSteuerField = value;
			}
		}

		public string SteuerSatzKanton
		{
			get {
				return steuerSatzKantonField;
			}
			set {
				steuerSatzKantonField = value;
			}
		}
		
		public string SteuerSatzGemeinde
		{
			get {
				return steuerSatzGemeindeField;
			}
			set {
				steuerSatzGemeindeField = value;
			}
		}
		
		public string SteuerSatzKirche
		{
			get {
				return steuerSatzKircheField;
			}
			set {
				steuerSatzKircheField = value;
			}
		}
		
		public string SteuerSatzKirche2
		{
			get {
				return steuerSatzKirche2Field;
			}
			set {
				steuerSatzKirche2Field = value;
			}
		}

		public string Grenzsteuersatz
		{
			get {
				return grenzsteuersatzField;
			}
			set {
				grenzsteuersatzField = value;
			}
		}
		
		public string GrenzsteuersatzVermoegen
		{
			get {
				return grenzsteuersatzVermoegenField;
			}
			set {
				grenzsteuersatzVermoegenField = value;
			}
		}
		
		public string SteuerEinkommenKanton
		{
			get {
				return steuerEinkommenKantonField;
			}
			set {
				steuerEinkommenKantonField = value;
			}
		}
		
		public string SteuerEinkommenGemeinde
		{
			get {
				return steuerEinkommenGemeindeField;
			}
			set {
				steuerEinkommenGemeindeField = value;
			}
		}
			
		public string SteuerEinkommenKirche
		{
			get {
				return steuerEinkommenKircheField;
			}
			set {
				steuerEinkommenKircheField = value;
			}
		}
		
		public string SteuerEinkommenBund
		{
			get {
				return steuerEinkommenBundField;
			}
			set {
				steuerEinkommenBundField = value;
			}
		}
		
		public string SteuerEinkommenTotal
		{
			get {
				return steuerEinkommenTotalField;
			}
			set {
				steuerEinkommenTotalField = value;
			}
		}

		public string SteuerVermoegenKanton
		{
			get {
				return steuerVermoegenKantonField;
			}
			set {
				steuerVermoegenKantonField = value;
			}
		}
		
		public string SteuerVermoegenGemeinde
		{
			get {
				return steuerVermoegenGemeindeField;
			}
			set {
				steuerVermoegenGemeindeField = value;
			}
		}
		
		public string SteuerVermoegenKirche
		{
			get {
				return steuerVermoegenKircheField;
			}
			set {
				steuerVermoegenKircheField = value;
			}
		}
		
		public string SteuerVermoegenTotal
		{
			get {
				return steuerVermoegenTotalField;
			}
			set {
				steuerVermoegenTotalField = value;
			}
		}

		public string SteuerEinkVermTotal
		{
			get {
				return steuerEinkVermTotalField;
			}
			set {
				steuerEinkVermTotalField = value;
			}
		}
		
		public string SteuerErsparnis
		{
			get {
				return steuerErsparnisField;
			}
			set {
				steuerErsparnisField = value;
			}
		}

		/// <summary>
		/// Kapitalbetrag, Kapitalweitere and KapitalweiterePartner are held separately. Neither
		/// KapitalSatzbestimmend nor KapitalSatzbestimmendBund is summed from them.
		/// </summary>
		public string Kapitalbetrag
		{
			get {
				return kapitalbetragField;
			}
			set {
				kapitalbetragField = value;
			}
		}
		
		public string Kapitalweitere
		{
			get {
				return kapitalweitereField;
			}
			set {
				kapitalweitereField = value;
			}
		}
		
		public string KapitalweiterePartner
		{
			get {
				return kapitalweiterePartnerField;
			}
			set {
				kapitalweiterePartnerField = value;
			}
		}
		
		public string KapitalSatzbestimmend
		{
			get {
				return kapitalSatzbestimmendField;
			}
			set {
				kapitalSatzbestimmendField = value;
			}
		}

			
		public string KapitalSatzbestimmendBund
		{
			get {
				return kapitalSatzbestimmendBundField;
			}
			set {
				kapitalSatzbestimmendBundField = value;
			}
		}
		
		/// <summary>
		/// Auszahlungsalter and AuszahlungsalterPartner are text, so "" and "60" are both accepted,
		/// since nothing converts or range-checks them.
		/// </summary>
		public string Auszahlungsalter
		{
			get {
				return auszahlungsalterField;
			}
			set {
				auszahlungsalterField = value;
			}
		}
		
		public string AuszahlungsalterPartner
		{
			get {
				return auszahlungsalterPartnerField;
			}
			set {
				auszahlungsalterPartnerField = value;
			}
		}

		public string Geschlecht
		{
			get {
				return geschlechtField;
			}
			set {
				geschlechtField = value;
			}
		}
		
		public string GeschlechtPartner
		{
			get {
				return geschlechtPartnerField;
			}
			set {
				geschlechtPartnerField = value;
			}
		}

		public string QuellensteuerVorsorge
		{
			get {
				return quellensteuerVorsorgeField;
			}
			set {
				quellensteuerVorsorgeField = value;
			}
		}
		
		public string QuellensteuerVorsorgeKanton
		{
			get {
				return quellensteuerVorsorgeKantonField;
			}
			set {
				quellensteuerVorsorgeKantonField = value;
			}
		}

		public string SteuerVorsorgeKanton
		{
			get {
				return steuerVorsorgeKantonField;
			}
			set {
				steuerVorsorgeKantonField = value;
			}
		}
		
		public string SteuerVorsorgeGemeinde
		{
			get {
				return steuerVorsorgeGemeindeField;
			}
			set {
				steuerVorsorgeGemeindeField = value;
			}
		}
		
		public string SteuerVorsorgeKirche
		{
			get {
				return steuerVorsorgeKircheField;
			}
			set {
				steuerVorsorgeKircheField = value;
			}
		}
		
		public string SteuerVorsorgeBund
		{
			get {
				return steuerVorsorgeBundField;
			}
			set {
				steuerVorsorgeBundField = value;
			}
		}
		
		public string SteuerVorsorgeTotal
		{
			get {
				return steuerVorsorgeTotalField;
			}
			set {
				steuerVorsorgeTotalField = value;
			}
		}
		
		public string SteuerVorsorgeProzent
		{
			get {
				return steuerVorsorgeProzentField;
			}
			set {
				steuerVorsorgeProzentField = value;
			}
		}
		
		public string SteuerVorsorgeNetto
		{
			get {
				return steuerVorsorgeNettoField;
			}
			set {
				steuerVorsorgeNettoField = value;
			}
		}

		public string SteuerTotal
		{
			get {
				return steuerTotalField;
			}
			set {
				steuerTotalField = value;
			}
		}

		public string SteuerjahrErbSch
		{
			get {
				return steuerjahrErbSchField;
			}
			set {
				steuerjahrErbSchField = value;
			}
		}
		
		public string KantonErbSch
		{
			get {
				return kantonErbSchField;
			}
			set {
				kantonErbSchField = value;
			}
		}
		
		public string GemeindeErbSch
		{
			get {
				return gemeindeErbSchField;
			}
			set {
				gemeindeErbSchField = value;
			}
		}

		public string Erbschaft
		{
			get {
				return erbschaftField;
			}
			set {
				erbschaftField = value;
			}
		}
		
		public string Schenkung
		{
			get {
				return schenkungField;
			}
			set {
				schenkungField = value;
			}
		}

		public string ErbeBetrag
		{
			get {
				return erbeBetragField;
			}
			set {
				erbeBetragField = value;
			}
		}
		
		public string Verwandtschaftsgrad
		{
			get {
				return verwandtschaftsgradField;
			}
			set {
				verwandtschaftsgradField = value;
			}
		}
		
		public string ErbeFreibetrag
		{
			get {
				return erbeFreibetragField;
			}
			set {
				erbeFreibetragField = value;
			}
		}
		
		public string ErbeFreibetragAbzug
		{
			get {
				return erbeFreibetragAbzugField;
			}
			set {
				erbeFreibetragAbzugField = value;
			}
		}
		
		public string ErbeNetto
		{
			get {
				return erbeNettoField;
			}
			set {
				erbeNettoField = value;
			}
		}
		
		public string ErbeSteuerKanton
		{
			get {
				return erbeSteuerKantonField;
			}
			set {
				erbeSteuerKantonField = value;
			}
		}
		
		public string ErbeSteuerGemeinde
		{
			get {
				return erbeSteuerGemeindeField;
			}
			set {
				erbeSteuerGemeindeField = value;
			}
		}
		
		public string ErbeSteuerTotal
		{
			get {
				return erbeSteuerTotalField;
			}
			set {
				erbeSteuerTotalField = value;
			}
		}
		
		public string ErbeSteuersatz
		{
			get {
				return erbeSteuersatzField;
			}
			set {
				erbeSteuersatzField = value;
			}
		}
		
		/// <summary>
		/// The setter stores the reference it receives, with no copy and no null check. If one
		/// instance is assigned to two records, they share it, and a change made through one is
		/// seen through the other.
		/// </summary>
		[IsChildObject]
		public SelneRelDataSteuerdatenQualBet QualBet
		{
			get {
				return qualBetField;
			}
			set {
				qualBetField = value;
			}
		}
		
		/// <summary>
		/// Holds a single object reference. Its [IsCollection] marker has no named arguments, which
		/// leaves NodeName, NestedNodeName and the flags at the attribute's own defaults. Null is
		/// accepted and kept.
		/// </summary>
		[IsCollection]
		public SelneRelDataSteuerdatenEinkommenKantonGemeindeZusatz EinkommenKantonGemeindeZusatz
		{
			get {
				return einkommenKantonGemeindeZusatzField;
			}
			set {
				einkommenKantonGemeindeZusatzField = value;
			}
		}
		
		/// <summary>
		/// As with QualBet, the reference is stored without a copy or a check, and it stays null
		/// until assigned.
		/// </summary>
		[IsChildObject]
		public SelneRelDataSteuerdatenVermoegenZusatz VermoegenZusatz
		{
			get {
				return vermoegenZusatzField;
			}
			set {
				vermoegenZusatzField = value;
			}
		}
		
		/// <summary>
		/// Starts null. Reading SteuerEinkVermDetails.BundSatz on a record with no assigned details
		/// object throws NullReferenceException.
		/// </summary>
		[IsChildObject]
		public SelneRelDataSteuerdatenSteuerEinkVermDetails SteuerEinkVermDetails
		{
			get {
				return steuerEinkVermDetailsField;
			}
			set {
				steuerEinkVermDetailsField = value;
			}
		}
		
		public string id
		{
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}
	}
	
	/// <summary>
	/// A correction entry with Text and three value strings: Kanton, Bund and Vermoegen. No
	/// property in these classes holds this type. Its id, like the one on SelneRelDataSteuerdaten,
	/// has no XmlAttributeAttribute, so XmlSerializer writes it as an element.
	/// </summary>
	[System.SerializableAttribute()]
	public class SelneRelDataSteuererklaerungKorrekturenKorrektur
	{
		
		private string textField;
		
		private string kantonField;
		
		private string bundField;
		
		private string vermoegenField;
		
		private string idField;
		
		public string Text
		{
			get {
				return textField;
			}
			set {
				textField = value;
			}
		}
		
		/// <summary>
		/// Kanton, Bund and Vermoegen are independent strings, and nothing requires any of them to
		/// be set alongside Text.
		/// </summary>
		public string Kanton
		{
			get {
				return kantonField;
			}
			set {
				kantonField = value;
			}
		}
		
		public string Bund
		{
			get {
				return bundField;
			}
			set {
				bundField = value;
			}
		}
		
		public string Vermoegen
		{
			get {
				return vermoegenField;
			}
			set {
				vermoegenField = value;
			}
		}
		
		public string id
		{
			get {
				return idField;
			}
			set {
				idField = value;
			}
		}
	}
	}
