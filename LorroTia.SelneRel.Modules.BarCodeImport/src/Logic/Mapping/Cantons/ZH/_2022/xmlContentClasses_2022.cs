/*
 * Holds what contentExtensionListOfScanner reads from a scanned barcode text. TaxCodedFileContent
 * is the root. Its constructor creates one TaxCodedFileVersion for the version block, one
 * TaxCodedFileHeader for the header block, and an empty list of TaxCodeBasedFilledField with one
 * entry per field block. Each field carries its own TaxCodeBasedAdditionalField entries. The
 * values are parsed and placed by the scanner; these classes only store them and do no checking.
 */
using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    /// <summary>
    /// Represents one &lt;FB&gt;…&lt;FE&gt; block: the five values before &lt;FD&gt;, plus the
    /// &lt;WB&gt; entries found in the block.
    /// </summary>
    internal class TaxCodeBasedFilledField
    {
        private int _taxCode;
        private int _fieldCode;
        private int _fieldCodeDepth;
        private string _value;
        private System.Nullable<btValueType> _fieldValueType;
        private System.Collections.ObjectModel.Collection<TaxCodeBasedAdditionalField> _additionalFields;

        #region Constructors
        /// <summary>
        /// Constructs a new instance of the <see cref="TaxCodeBasedFilledField"/> class.
        /// </summary>
        public TaxCodeBasedFilledField()
        {
            // Starts empty so the scanner can Add entries without a null check. A block with no
            // <WB> entries keeps it empty rather than null.
            this._additionalFields = new System.Collections.ObjectModel.Collection<TaxCodeBasedAdditionalField>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Comes from position 0 of the field values. It is 0 when that value is not numeric, and
        /// the same holds for FieldCode and FieldCodeDepth.
        /// </summary>
        public int TaxCode
        {
            get
            {
                return _taxCode;
            }

            set
            {
                this._taxCode = value;
            }
        }
        public int FieldCode
        {
            get
            {
                return _fieldCode;
            }

            set
            {
                this._fieldCode = value;
            }
        }
        public int FieldCodeDepth
        {
            get
            {
                return _fieldCodeDepth;
            }

            set
            {
                this._fieldCodeDepth = value;
            }
        }
        /// <summary>
        /// Comes from position 3, stored as the raw text between its semicolons.
        /// </summary>
        public string FieldValue
        {
            get
            {
                return _value;
            }

            set
            {
                this._value = value;
            }
        }
        /// <summary>
        /// Comes from position 4 and holds what BarcodeValueTypeParser returns for it.
        /// </summary>
        public System.Nullable<btValueType> FieldValueType
        {
            get
            {
                return _fieldValueType;
            }

            set
            {
                this._fieldValueType = value;
            }
        }
        /// <summary>
        /// The public setter lets a caller swap the list; the scanner only adds to the one the
        /// constructor made.
        /// </summary>
        public System.Collections.ObjectModel.Collection<TaxCodeBasedAdditionalField> AdditionalFields
        {
            get
            {
                return _additionalFields;
            }

            set
            {
                this._additionalFields = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents one non-empty &lt;WB&gt;…&lt;WE&gt; entry inside a field block, read from five
    /// semicolon-separated values.
    /// </summary>
    internal class TaxCodeBasedAdditionalField
    {
        private int _code;
        private int _subindex1;
        private int _subindex2;
        private System.Nullable<btValueType> _type;
        private string _value;

        #region Properties
        /// <summary>
        /// Positions 0 to 2 give code, subindex1 and subindex2; each is 0 when its value is not
        /// numeric.
        /// </summary>
        public int code
        {
            get
            {
                return _code;
            }

            set
            {
                this._code = value;
            }
        }
        public int subindex1
        {
            get
            {
                return _subindex1;
            }

            set
            {
                this._subindex1 = value;
            }
        }
        public int subindex2
        {
            get
            {
                return _subindex2;
            }

            set
            {
                this._subindex2 = value;
            }
        }
        /// <summary>
        /// Comes from position 3 here, unlike FieldValueType, which comes from position 4 of its
        /// field.
        /// </summary>
        public System.Nullable<btValueType> type
        {
            get
            {
                return _type;
            }

            set
            {
                this._type = value;
            }
        }
        /// <summary>
        /// Comes from position 4 as raw text; with &lt;WB&gt;7;1;2;t;bar&lt;WE&gt; it holds bar.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                this._value = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents the first &lt;HB&gt;…&lt;HE&gt; block, filled from positions 0 to 8 in
    /// declaration order, with paymentslipnumber first and valuetype last.
    /// </summary>
    internal class TaxCodedFileHeader
    {
        private string _paymentslipnumber;
        private string _client;
        private string _registrationyear;
        private string _abilityorimmediatelypayment;
        private System.Nullable<System.DateTime> _datetimecreated;
        private string _referencekey;
        private System.Nullable<int> _barcodeversion;
        private string _redundancy;
        private System.Nullable<btValueType> _valuetype;

        #region Properties
        public string paymentslipnumber
        {
            get
            {
                return _paymentslipnumber;
            }

            set
            {
                this._paymentslipnumber = value;
            }
        }
        /// <summary>
        /// Client and registration year stay as text here, while TaxCodedFileVersion keeps them as
        /// int.
        /// </summary>
        public string client
        {
            get
            {
                return _client;
            }

            set
            {
                this._client = value;
            }
        }
        public string registrationyear
        {
            get
            {
                return _registrationyear;
            }

            set
            {
                this._registrationyear = value;
            }
        }
        public string abilityorimmediatelypayment
        {
            get
            {
                return _abilityorimmediatelypayment;
            }

            set
            {
                this._abilityorimmediatelypayment = value;
            }
        }
        /// <summary>
        /// Holds what BarcodeDateParser returns for position 4.
        /// </summary>
        public System.Nullable<System.DateTime> datetimecreated
        {
            get
            {
                return _datetimecreated;
            }

            set
            {
                this._datetimecreated = value;
            }
        }
        public string referencekey
        {
            get
            {
                return _referencekey;
            }

            set
            {
                this._referencekey = value;
            }
        }
        /// <summary>
        /// Null when position 6 is not numeric, so a missing version is not mistaken for 0.
        /// </summary>
        public System.Nullable<int> barcodeversion
        {
            get
            {
                return _barcodeversion;
            }

            set
            {
                this._barcodeversion = value;
            }
        }
        public string redundancy
        {
            get
            {
                return _redundancy;
            }

            set
            {
                this._redundancy = value;
            }
        }
        /// <summary>
        /// Comes from position 8, the last header value read; any further values are ignored.
        /// </summary>
        public System.Nullable<btValueType> valuetype
        {
            get
            {
                return _valuetype;
            }

            set
            {
                this._valuetype = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents the &lt;VB&gt;…&lt;VE&gt; block, which needs at least nine values. Positions 0 to
    /// 3 fill the first four properties. The rest start at position 4, or at 5 when the block has
    /// exactly eleven values.
    /// </summary>
    internal class TaxCodedFileVersion
    {
        private string _softwareproducername;
        private string _softwareproductname;
        private System.Nullable<System.DateTime> _datetimecreated;
        private string _psw;
        private string _documenttypecode;
        private int _registrationyear;
        private int _client;
        private string _documenttypeversion;
        private string _redundancy;
        private System.Nullable<btValueType> _valuetype;

        #region Properties
        public string softwareproducername
        {
            get
            {
                return _softwareproducername;
            }

            set
            {
                this._softwareproducername = value;
            }
        }
        public string softwareproductname
        {
            get
            {
                return _softwareproductname;
            }

            set
            {
                this._softwareproductname = value;
            }
        }
        /// <summary>
        /// Holds what BarcodeDateParser returns for position 2.
        /// </summary>
        public System.Nullable<System.DateTime> datetimecreated
        {
            get
            {
                return _datetimecreated;
            }

            set
            {
                this._datetimecreated = value;
            }
        }
        /// <summary>
        /// Comes from position 3, the last value whose position never shifts.
        /// </summary>
        public string psw
        {
            get
            {
                return _psw;
            }

            set
            {
                this._psw = value;
            }
        }
        /// <summary>
        /// Comes from position 4, or 5 with eleven values. For example, with nine values,
        /// documenttypecode, registrationyear, client, documenttypeversion and redundancy come from
        /// positions 4 to 8.
        /// </summary>
        public string documenttypecode
        {
            get
            {
                return _documenttypecode;
            }

            set
            {
                this._documenttypecode = value;
            }
        }
        /// <summary>
        /// Set only when the value is numeric; otherwise it stays at the int default of 0, as
        /// client does.
        /// </summary>
        public int registrationyear
        {
            get
            {
                return _registrationyear;
            }

            set
            {
                this._registrationyear = value;
            }
        }
        public int client
        {
            get
            {
                return _client;
            }

            set
            {
                this._client = value;
            }
        }
        public string documenttypeversion
        {
            get
            {
                return _documenttypeversion;
            }

            set
            {
                this._documenttypeversion = value;
            }
        }
        /// <summary>
        /// Comes from position 8, or 9 with eleven values; it is the last value the version block
        /// must have.
        /// </summary>
        public string redundancy
        {
            get
            {
                return _redundancy;
            }

            set
            {
                this._redundancy = value;
            }
        }
        /// <summary>
        /// Left null unless the block has eleven or more values; with exactly eleven it comes from
        /// position 10.
        /// </summary>
        public System.Nullable<btValueType> valuetype
        {
            get
            {
                return _valuetype;
            }

            set
            {
                this._valuetype = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Root of one parsed scan. The three parts are created once in the constructor and have
    /// private setters, so callers always find them non-null and fill them in place.
    /// </summary>
    internal class TaxCodedFileContent
    {
        private TaxCodedFileVersion _taxFileVersion;
        private TaxCodedFileHeader _taxFile;
        private System.Collections.ObjectModel.Collection<TaxCodeBasedFilledField> _taxFields;

        #region Constructors
        public TaxCodedFileContent()
        {
            this.TaxFileVersion = new TaxCodedFileVersion();
            this.TaxFile = new TaxCodedFileHeader();
            this.TaxFields = new System.Collections.ObjectModel.Collection<TaxCodeBasedFilledField>();
        }
        #endregion

        #region Properties
        public TaxCodedFileVersion TaxFileVersion
        {
            get
            {
                return _taxFileVersion;
            }

            private set
            {
                this._taxFileVersion = value;
            }
        }
        public TaxCodedFileHeader TaxFile
        {
            get
            {
                return _taxFile;
            }

            private set
            {
                this._taxFile = value;
            }
        }
        /// <summary>
        /// Holds one entry per &lt;FB&gt;…&lt;FE&gt; block, in the order the blocks appear in the
        /// text.
        /// </summary>
        public System.Collections.ObjectModel.Collection<TaxCodeBasedFilledField> TaxFields
        {
            get
            {
                return _taxFields;
            }

            private set
            {
                this._taxFields = value;
            }
        }
        #endregion
    }
}
