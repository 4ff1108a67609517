using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

/// <summary>
/// Die Daten, die an die Berichtserstellung übergeben werden.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.17929")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
[XmlRoot(Namespace = "", IsNullable = false)]
public class SelneRelData {

	private string protocolFooterField;
	private string kuerzelField;
	private byte ohneGrafikField;
	private byte schwarzWeissField;
	private byte berechnungsdetailsField;
	private byte ohneLogoField;
	private byte alsPdfField;
	private SelneRelDataProtocol protocolField;
	private SelneRelDataPersonalien personalienField;
	private SelneRelDataZinsrechner zinsrechnerField;
	private string versionField;
	private DateTime createdField;
	private string consultantField;

	public string ProtocolFooter {
		get { return this.protocolFooterField; }
		set { this.protocolFooterField = value; }
	}

	public string Kuerzel {
		get { return this.kuerzelField; }
		set { this.kuerzelField = value; }
	}

	public byte OhneGrafik {
		get { return this.ohneGrafikField; }
		set { this.ohneGrafikField = value; }
	}

	public byte SchwarzWeiss {
		get { return this.schwarzWeissField; }
		set { this.schwarzWeissField = value; }
	}

	public byte Berechnungsdetails {
		get { return this.berechnungsdetailsField; }
		set { this.berechnungsdetailsField = value; }
	}

	public byte OhneLogo {
		get { return this.ohneLogoField; }
		set { this.ohneLogoField = value; }
	}

	public byte alsPdf {
		get { return this.alsPdfField; }
		set { this.alsPdfField = value; }
	}

	public SelneRelDataProtocol Protocol {
		get { return this.protocolField; }
		set { this.protocolField = value; }
	}

	public SelneRelDataPersonalien Personalien {
		get { return this.personalienField; }
		set { this.personalienField = value; }
	}

	public SelneRelDataZinsrechner Zinsrechner {
		get { return this.zinsrechnerField; }
		set { this.zinsrechnerField = value; }
	}

	[XmlAttribute]
	public string version {
		get { return this.versionField; }
		set { this.versionField = value; }
	}

	[XmlAttribute]
	public DateTime created {
		get { return this.createdField; }
		set { this.createdField = value; }
	}

	[XmlAttribute]
	public string consultant {
		get { return this.consultantField; }
		set { this.consultantField = value; }
	}
}

/// <summary>
/// Die Personalien für die Berichtserstellung.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.17929")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class SelneRelDataPersonalien {

	private SelneRelDataPersonalienPerson[] personField;
	private object kinderField;

	[XmlElement("Person")]
	public SelneRelDataPersonalienPerson[] Person {
		get { return this.personField; }
		set { this.personField = value; }
	}

	public object Kinder {
		get { return this.kinderField; }
		set { this.kinderField = value; }
	}
}

/// <summary>
/// Eine Person der Personalien für die Berichtserstellung.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.17929")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class SelneRelDataPersonalienPerson {

	private object nameField;
	private object vornameField;
	private object firmaField;
	private object adresseField;
	private object pLZField;
	private object ortField;
	private object telPrivatField;
	private object telGeschField;
	private object faxPrivatField;
	private object faxGeschField;
	private object mobileField;
	private string aHVNrField;
	private object geburtsdatumField;
	private string geschlechtField;
	private object alterField;
	private object heiratsjahrField;
	private byte mieterField;
	private byte sEHField;
	private byte idField;

	public object Name {
		get { return this.nameField; }
		set { this.nameField = value; }
	}

	public object Vorname {
		get { return this.vornameField; }
		set { this.vornameField = value; }
	}

	public object Firma {
		get { return this.firmaField; }
		set { this.firmaField = value; }
	}

	public object Adresse {
		get { return this.adresseField; }
		set { this.adresseField = value; }
	}

	public object PLZ {
		get { return this.pLZField; }
		set { this.pLZField = value; }
	}

	public object Ort {
		get { return this.ortField; }
		set { this.ortField = value; }
	}

	public object TelPrivat {
		get { return this.telPrivatField; }
		set { this.telPrivatField = value; }
	}

	public object TelGesch {
		get { return this.telGeschField; }
		set { this.telGeschField = value; }
	}

	public object FaxPrivat {
		get { return this.faxPrivatField; }
		set { this.faxPrivatField = value; }
	}

	public object FaxGesch {
		get { return this.faxGeschField; }
		set { this.faxGeschField = value; }
	}

	public object Mobile {
		get { return this.mobileField; }
		set { this.mobileField = value; }
	}

	public string AHVNr {
		get { return this.aHVNrField; }
		set { this.aHVNrField = value; }
	}

	public object Geburtsdatum {
		get { return this.geburtsdatumField; }
		set { this.geburtsdatumField = value; }
	}

	public string Geschlecht {
		get { return this.geschlechtField; }
		set { this.geschlechtField = value; }
	}

	public object Alter {
		get { return this.alterField; }
		set { this.alterField = value; }
	}

	public object Heiratsjahr {
		get { return this.heiratsjahrField; }
		set { this.heiratsjahrField = value; }
	}

	public byte Mieter {
		get { return this.mieterField; }
		set { this.mieterField = value; }
	}

	public byte SEH {
		get { return this.sEHField; }
		set { this.sEHField = value; }
	}

	[XmlAttribute]
	public byte id {
		get { return this.idField; }
		set { this.idField = value; }
	}
}

/// <summary>
/// Die Daten des Zins-Rechners für die Berichtserstellung.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.17929")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class SelneRelDataZinsrechner {

	private decimal barwertField;
	private decimal zinsField;
	private decimal anzPeriodenField;
	private decimal periodEinlageField;
	private decimal zukuenftigerWertField;
	private byte vorschuessigField;

	public decimal Barwert {
		get { return this.barwertField; }
		set { this.barwertField = value; }
	}

	public decimal Zins {
		get { return this.zinsField; }
		set { this.zinsField = value; }
	}

	public decimal AnzPerioden {
		get { return this.anzPeriodenField; }
		set { this.anzPeriodenField = value; }
	}

	public decimal PeriodEinlage {
		get { return this.periodEinlageField; }
		set { this.periodEinlageField = value; }
	}

	public int RatePeriodicity { get; set; }

	public int PaymentPeriodicity { get; set; }

	public decimal ZukuenftigerWert {
		get { return this.zukuenftigerWertField; }
		set { this.zukuenftigerWertField = value; }
	}

	public byte vorschuessig {
		get { return this.vorschuessigField; }
		set { this.vorschuessigField = value; }
	}
}
