using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

/// <summary>
/// Das Protokoll, zu dem die Berichtsdaten gehören.
/// </summary>
[Serializable]
[GeneratedCode("xsd", "4.0.30319.17929")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class SelneRelDataProtocol {

	private string idField;

	[XmlAttribute]
	public string id {
		get { return this.idField; }
		set { this.idField = value; }
	}
}
