/*
 * Builds the MathML element and attribute schema: it registers the MathML namespace and each
 * element and attribute name in the given TagTable, creates one NodeFactory per element and one
 * parser object per attribute, then tells each factory which attributes and which child elements
 * it accepts. The constructor works in a fixed order: element factories first, then attribute
 * parsers, then attribute groups and AddAttributes calls, then child lists and AddChildren calls.
 * Each step reads fields filled by the steps before it, so moving a step earlier would put nulls
 * into the lists. The finished schema is reached through MathDefinition, and the constructor also
 * stores itself in LayoutElement.Context.
 */
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Alignment.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Layout
{
    /// <summary>
    /// All element factories and attribute parsers are readonly fields. C# lets readonly fields be
    /// assigned only during construction, so every registration and every link between elements has
    /// to happen inside the constructor. Once it returns, the set of fields is fixed. The
    /// constructor and MathDefinition are the only public members; the fields are internal and the
    /// two helpers are private.
    /// </summary>
    internal class MathSchema
    {
        #region Attributes

        /// <summary>
        /// Every attribute field has the type CssValueParser, but the constructor assigns more
        /// specific classes, here a BooleanAttribute. The class picked in the constructor therefore
        /// decides how the value is read, and the field type stays the same. Accent belongs to the
        /// operator group used by Mo, and it is also added directly to MOver and MUnderOver.
        /// </summary>
        internal readonly CssValueParser Accent;
        internal readonly CssValueParser AccentUnder;
        internal readonly CssValueParser ActionType;
        /// <summary>
        /// Built as a VerticalAlignAttribute. Its only use in this class is inside the
        /// tableAttributes group, so MTable is the one element that accepts it.
        /// </summary>
        internal readonly CssValueParser Align;
        internal readonly CssValueParser AlignmentScope;
        internal readonly CssValueParser Alt;
        internal readonly CssValueParser AltImg;
        internal readonly CssValueParser AltText;
        /// <summary>
        /// Not created from a tag of its own. The constructor copies the Background parser from the
        /// PropertyTable argument, so this field and properties.Background refer to the same
        /// object. No tag is registered for it here.
        /// </summary>
        internal readonly CssValueParser SourceContext;
        internal readonly CssValueParser Base;
        internal readonly CssValueParser Baseline;
        internal readonly CssValueParser Bevelled;
        internal readonly CssValueParser ClassAttr;
        internal readonly CssValueParser Close;
        internal readonly CssValueParser Closure;
        /// <summary>
        /// Lowercase field name, kept as is. Built as a NoneAttribute, like MathColor and
        /// MathBackground. All three are in tokenStyleAttributes, so the five token elements accept
        /// them.
        /// </summary>
        internal readonly CssValueParser color;
        /// <summary>
        /// ColumnAlign and ColumnAlignValues parse the same columnalign tag, which is registered
        /// once in the columnAlignTag local. ColumnAlign is a HorizontalAlignAttribute;
        /// ColumnAlignValues is a HorizontalAlignListAttribute. Only ColumnAlignValues is placed in
        /// tableAttributes, so on MTable the list parser handles that name.
        /// </summary>
        internal readonly CssValueParser ColumnAlign;
        internal readonly CssValueParser ColumnAlignValues;
        internal readonly CssValueParser ColumnLines;
        internal readonly CssValueParser ColumnSpacing;
        internal readonly CssValueParser ColumnSpan;
        internal readonly CssValueParser ColumnWidth;
        internal readonly CssValueParser DefinitionUrl;
        internal readonly CssValueParser DenomAlign;
        internal readonly CssValueParser Depth;
        /// <summary>
        /// Registered under the name display, but built as a DisplayStyleAttribute. ModeAttr uses
        /// the same class. Both are in mathCoreAttributes, so only Math accepts them.
        /// </summary>
        internal readonly CssValueParser Display;
        /// <summary>
        /// Registered under displaystyle and built as an InheritedBooleanAttribute. Its only place
        /// in this class is tableAttributes, which makes it an MTable attribute.
        /// </summary>
        internal readonly CssValueParser DisplayStyle;
        internal readonly CssValueParser Edge;
        internal readonly CssValueParser Encoding;
        internal readonly CssValueParser EqualColumns;
        internal readonly CssValueParser EqualRows;
        internal readonly CssValueParser Fence;
        internal readonly CssValueParser FontFamily;
        internal readonly CssValueParser FontSize;
        internal readonly CssValueParser FontStyle;
        internal readonly CssValueParser FontWeight;
        internal readonly CssValueParser Form;
        internal readonly CssValueParser Frame;
        internal readonly CssValueParser FrameSpacing;
        /// <summary>
        /// GroupAlign and GroupAlignValues share one groupalign tag. GroupAlign is an
        /// AlignmentWithPointAttribute and is added to MAlignGroup. GroupAlignValues is a
        /// GroupedAlignmentAttribute and goes into tableAttributes for MTable. The element decides
        /// which parser reads the attribute.
        /// </summary>
        internal readonly CssValueParser GroupAlign;
        internal readonly CssValueParser GroupAlignValues;
        internal readonly CssValueParser Height;
        internal readonly CssValueParser Href;
        internal readonly CssValueParser Id;
        /// <summary>
        /// A SpacingValueAttribute whose third constructor argument is the null noIntegerDefault
        /// local. Only MGlyph takes it, together with Alt and FontFamily.
        /// </summary>
        internal readonly CssValueParser Index;
        internal readonly CssValueParser LargeOp;
        internal readonly CssValueParser LineBreak;
        internal readonly CssValueParser LineThickness;
        internal readonly CssValueParser LQuote;
        internal readonly CssValueParser LSpace;
        internal readonly CssValueParser Macros;
        internal readonly CssValueParser MathBackground;
        internal readonly CssValueParser MathColor;
        internal readonly CssValueParser MathSize;
        internal readonly CssValueParser MathVariant;
        internal readonly CssValueParser MaxSize;
        internal readonly CssValueParser MediumMathSpace;
        internal readonly CssValueParser MinLabelSpacing;
        internal readonly CssValueParser MinSize;
        /// <summary>
        /// Registered with the same name and number as the Mode element's tag. Element names and
        /// attribute names therefore share one TagTable, and RegisterTag is called twice with
        /// identical arguments. The field is a DisplayStyleAttribute used only through
        /// mathCoreAttributes.
        /// </summary>
        internal readonly CssValueParser ModeAttr;
        internal readonly CssValueParser MovableLimits;
        /// <summary>
        /// Lowercase field name, kept as is. It is a plain CssValueParser in mathLayoutAttributes,
        /// so only Math takes it.
        /// </summary>
        internal readonly CssValueParser name;
        internal readonly CssValueParser NArgs;
        internal readonly CssValueParser NumAlign;
        internal readonly CssValueParser Occurrence;
        internal readonly CssValueParser Open;
        internal readonly CssValueParser Order;
        internal readonly CssValueParser Other;
        internal readonly CssValueParser Overflow;
        /// <summary>
        /// RowAlign (VerticalAlignAttribute2) and RowAlignValues (VerticalAlignAttribute3) parse
        /// the same rowalign tag from the rowAlignTag local. Only RowAlignValues is in
        /// tableAttributes, so that is the parser MTable receives for the name.
        /// </summary>
        internal readonly CssValueParser RowAlign;
        internal readonly CssValueParser RowAlignValues;
        internal readonly CssValueParser RowLines;
        internal readonly CssValueParser RowSpacing;
        internal readonly CssValueParser RowSpan;
        internal readonly CssValueParser RQuote;
        internal readonly CssValueParser RSpace;
        internal readonly CssValueParser Scope;
        internal readonly CssValueParser ScriptLevel;
        internal readonly CssValueParser ScriptMinSize;
        internal readonly CssValueParser ScriptSizeMultiplier;
        internal readonly CssValueParser Selection;
        internal readonly CssValueParser Separator;
        internal readonly CssValueParser Separators;
        internal readonly CssValueParser Side;
        internal readonly CssValueParser Stretchy;
        internal readonly CssValueParser StyleAttr;
        internal readonly CssValueParser SubscriptShift;
        internal readonly CssValueParser SuperscriptShift;
        internal readonly CssValueParser Symmetric;
        internal readonly CssValueParser ThickMathSpace;
        internal readonly CssValueParser ThinMathSpace;
        /// <summary>
        /// type and TypeAttrValues share one typeTag. coreAttributes holds TypeAttrValues, while
        /// Ci, Cn, CSymbol, Declare, Set and TendsTo also add type next to coreAttributes. Those
        /// six elements are therefore handed two parsers for the same name. Math gets only type,
        /// through mathCoreAttributes.
        /// </summary>
        internal readonly CssValueParser type;
        internal readonly CssValueParser TypeAttrValues;
        internal readonly CssValueParser VeryThickMathSpace;
        internal readonly CssValueParser VeryThinMathSpace;
        internal readonly CssValueParser VeryVeryThickMathSpace;
        internal readonly CssValueParser VeryVeryThinMathSpace;
        internal readonly CssValueParser Width;
        internal readonly CssValueParser XRef;

        #endregion

        #region Elements

        /// <summary>
        /// The one element factory whose tag uses noNamespace (null) instead of the MathML
        /// namespace tag. It is registered as zzz-pcdata and appears in textChildren and
        /// annotationChildren. It is the child that Annotation, the token elements, Ci, Cn and
        /// CSymbol accept for text.
        /// </summary>
        internal readonly NodeFactory PcData;
        internal readonly NodeFactory Abs;
        internal readonly NodeFactory And;
        internal readonly NodeFactory Annotation;
        internal readonly NodeFactory AnnotationXml;
        internal readonly NodeFactory Apply;
        internal readonly NodeFactory Approx;
        internal readonly NodeFactory ArcCos;
        internal readonly NodeFactory ArcCosh;
        internal readonly NodeFactory ArcCot;
        internal readonly NodeFactory ArcCoth;
        internal readonly NodeFactory ArcCsc;
        internal readonly NodeFactory ArcCsch;
        internal readonly NodeFactory ArcSec;
        internal readonly NodeFactory ArcSech;
        internal readonly NodeFactory ArcSin;
        internal readonly NodeFactory ArcSinh;
        internal readonly NodeFactory ArcTan;
        internal readonly NodeFactory ArcTanh;
        internal readonly NodeFactory Arg;
        internal readonly NodeFactory BVar;
        internal readonly NodeFactory Card;
        internal readonly NodeFactory CartesianProduct;
        internal readonly NodeFactory Ceiling;
        internal readonly NodeFactory Ci;
        internal readonly NodeFactory Cn;
        internal readonly NodeFactory Codomain;
        internal readonly NodeFactory Complexes;
        internal readonly NodeFactory Compose;
        internal readonly NodeFactory Condition;
        internal readonly NodeFactory Conjugate;
        internal readonly NodeFactory Cos;
        internal readonly NodeFactory Cosh;
        internal readonly NodeFactory Cot;
        internal readonly NodeFactory Coth;
        internal readonly NodeFactory Csc;
        internal readonly NodeFactory Csch;
        internal readonly NodeFactory CSymbol;
        internal readonly NodeFactory Curl;
        internal readonly NodeFactory Declare;
        internal readonly NodeFactory Degree;
        internal readonly NodeFactory Determinant;
        internal readonly NodeFactory Diff;
        internal readonly NodeFactory Divergence;
        internal readonly NodeFactory Divide;
        internal readonly NodeFactory Domain;
        internal readonly NodeFactory DomainOfApplication;
        internal readonly NodeFactory EmptySet;
        internal readonly NodeFactory Eq;
        internal readonly NodeFactory Equivalent;
        internal readonly NodeFactory EulerGamma;
        internal readonly NodeFactory Exists;
        internal readonly NodeFactory Exp;
        internal readonly NodeFactory ExponentialE;
        internal readonly NodeFactory Factorial;
        internal readonly NodeFactory FactorOf;
        internal readonly NodeFactory False;
        internal readonly NodeFactory Floor;
        internal readonly NodeFactory Fn;
        internal readonly NodeFactory ForAll;
        internal readonly NodeFactory Gcd;
        internal readonly NodeFactory Geq;
        internal readonly NodeFactory Grad;
        internal readonly NodeFactory Gt;
        internal readonly NodeFactory Ident;
        internal readonly NodeFactory Image;
        internal readonly NodeFactory Imaginary;
        internal readonly NodeFactory ImaginaryI;
        internal readonly NodeFactory Implies;
        internal readonly NodeFactory In;
        internal readonly NodeFactory Infinity;
        internal readonly NodeFactory Int;
        internal readonly NodeFactory Integers;
        internal readonly NodeFactory Intersect;
        internal readonly NodeFactory Interval;
        internal readonly NodeFactory Inverse;
        internal readonly NodeFactory Lambda;
        internal readonly NodeFactory Laplacian;
        internal readonly NodeFactory Lcm;
        internal readonly NodeFactory Leq;
        internal readonly NodeFactory Limit;
        internal readonly NodeFactory List;
        internal readonly NodeFactory Ln;
        internal readonly NodeFactory Log;
        internal readonly NodeFactory LogBase;
        internal readonly NodeFactory LowLimit;
        internal readonly NodeFactory Lt;
        internal readonly NodeFactory MAction;
        internal readonly NodeFactory MAlignGroup;
        internal readonly NodeFactory MAlignMark;
        /// <summary>
        /// The root element. MathDefinition returns it, its accepted children come from
        /// mathChildren, and it also appears in annotationXmlChildren, so a Math element can be
        /// nested inside AnnotationXml.
        /// </summary>
        internal readonly NodeFactory Math;
        internal readonly NodeFactory Matrix;
        internal readonly NodeFactory MatrixRow;
        internal readonly NodeFactory Max;
        internal readonly NodeFactory Mean;
        internal readonly NodeFactory Median;
        internal readonly NodeFactory MEnclose;
        internal readonly NodeFactory MError;
        internal readonly NodeFactory MFenced;
        internal readonly NodeFactory MFrac;
        internal readonly NodeFactory MGlyph;
        internal readonly NodeFactory Mi;
        internal readonly NodeFactory Min;
        internal readonly NodeFactory Minus;
        internal readonly NodeFactory MLabeledTr;
        internal readonly NodeFactory MMultiScripts;
        internal readonly NodeFactory Mn;
        internal readonly NodeFactory Mo;
        /// <summary>
        /// The element registered as mode. The ModeAttr attribute is registered with this same name
        /// and number.
        /// </summary>
        internal readonly NodeFactory Mode;
        internal readonly NodeFactory Moment;
        internal readonly NodeFactory MomentAbout;
        internal readonly NodeFactory MOver;
        internal readonly NodeFactory MPadded;
        internal readonly NodeFactory MPhantom;
        /// <summary>
        /// Gets no AddAttributes or AddChildren call in this constructor. It is reachable as a
        /// child only through the arrays built by CreateLayoutChildren and through
        /// annotationXmlChildren.
        /// </summary>
        internal readonly NodeFactory MPrescripts;
        internal readonly NodeFactory MRoot;
        internal readonly NodeFactory MRow;
        internal readonly NodeFactory Ms;
        internal readonly NodeFactory MSpace;
        internal readonly NodeFactory MSqrt;
        internal readonly NodeFactory MStyle;
        internal readonly NodeFactory MSub;
        internal readonly NodeFactory MSubSup;
        internal readonly NodeFactory MSup;
        internal readonly NodeFactory MTable;
        internal readonly NodeFactory MTd;
        internal readonly NodeFactory MText;
        internal readonly NodeFactory MTr;
        internal readonly NodeFactory MUnder;
        internal readonly NodeFactory MUnderOver;
        internal readonly NodeFactory NaturalNumbers;
        internal readonly NodeFactory Neq;
        /// <summary>
        /// Registered under the tag name none. Like MPrescripts, it shows up only in the layout
        /// lists from CreateLayoutChildren and in annotationXmlChildren, and it receives no
        /// attribute or child lists of its own.
        /// </summary>
        internal readonly NodeFactory NoneElement;
        internal readonly NodeFactory Not;
        internal readonly NodeFactory NotANumber;
        internal readonly NodeFactory NotIn;
        internal readonly NodeFactory NotPrSubset;
        internal readonly NodeFactory NotSubset;
        internal readonly NodeFactory Or;
        internal readonly NodeFactory Otherwise;
        internal readonly NodeFactory OuterProduct;
        internal readonly NodeFactory PartialDiff;
        internal readonly NodeFactory Pi;
        /// <summary>
        /// Piece is not in contentChildren or mathChildren. It can sit under Piecewise, whose
        /// children are only Piece and Otherwise, or under AnnotationXml. Its own children are
        /// contentChildren.
        /// </summary>
        internal readonly NodeFactory Piece;
        internal readonly NodeFactory Piecewise;
        internal readonly NodeFactory Plus;
        internal readonly NodeFactory Power;
        internal readonly NodeFactory Primes;
        internal readonly NodeFactory Product;
        internal readonly NodeFactory PrSubset;
        internal readonly NodeFactory Quotient;
        internal readonly NodeFactory Rationals;
        internal readonly NodeFactory Real;
        internal readonly NodeFactory Reals;
        internal readonly NodeFactory Reln;
        internal readonly NodeFactory Rem;
        internal readonly NodeFactory Root;
        internal readonly NodeFactory ScalarProduct;
        internal readonly NodeFactory Sdev;
        internal readonly NodeFactory Sec;
        internal readonly NodeFactory Sech;
        internal readonly NodeFactory Selector;
        internal readonly NodeFactory Semantics;
        /// <summary>
        /// Sep has no attribute or child list here. Cn accepts it directly beside text and
        /// presentation children, and contentChildren, semanticsChildren and annotationXmlChildren
        /// also include it.
        /// </summary>
        internal readonly NodeFactory Sep;
        internal readonly NodeFactory Set;
        internal readonly NodeFactory SetDiff;
        internal readonly NodeFactory Sin;
        internal readonly NodeFactory Sinh;
        internal readonly NodeFactory Subset;
        internal readonly NodeFactory Sum;
        internal readonly NodeFactory Tan;
        internal readonly NodeFactory Tanh;
        internal readonly NodeFactory TendsTo;
        internal readonly NodeFactory Times;
        internal readonly NodeFactory Transpose;
        internal readonly NodeFactory True;
        internal readonly NodeFactory Union;
        internal readonly NodeFactory UpLimit;
        internal readonly NodeFactory Variance;
        internal readonly NodeFactory Vector;
        internal readonly NodeFactory VectorProduct;
        internal readonly NodeFactory Xor;

        #endregion

        /// <summary>
        /// Every tag and namespace registration goes through tags, and properties supplies only its
        /// Background parser. Either argument being null throws a NullReferenceException at its
        /// first use: RegisterTag for tags, the Background read for properties. Constructing a
        /// second schema registers the same names again and replaces LayoutElement.Context.
        /// </summary>
        public MathSchema(TagTable tags, PropertyTable properties)
        {
            // These four typed locals are null and are never reassigned. noNamespace is the
            // namespace for every attribute and for PcData, noAttributes is the starting attribute
            // dictionary for every factory, and the other two are the third argument for parsers
            // that get no default value. Passing the literal null, as some attribute lines do,
            // gives those constructors the same value.
            Tag noNamespace = null;
            IntDictionary<AttributeDefinition> noAttributes = null;
            NumberAttribute noDefault = null;
            IntegerAttribute noIntegerDefault = null;

            // Set before any factory or parser exists, so LayoutElement.Context already points at
            // this instance while the remaining fields are being filled.
            LayoutElement.Context = this;

            // The MathML namespace URI is registered as a Tag like any element name. The resulting
            // object is the first argument to every element factory except PcData. The number is
            // passed to RegisterTag as given.
            Tag mathNamespace = tags.RegisterTag("http://www.w3.org/1998/Math/MathML", 771751936);

            PcData = new NodeFactory(noNamespace, tags.RegisterTag("zzz-pcdata", 1), noAttributes);
            // Each factory gets the namespace tag, a freshly registered tag for its local name,
            // and a null attribute dictionary. Attributes and children are attached only after all
            // factories exist, because the child lists refer to factories declared in any order;
            // Apply's children include Xor, for example, which is created near the end.
            Abs = new NodeFactory(mathNamespace, tags.RegisterTag("abs", 7), noAttributes);
            And = new NodeFactory(mathNamespace, tags.RegisterTag("and", 172), noAttributes);
            Annotation = new NodeFactory(mathNamespace, tags.RegisterTag("annotation", 198), noAttributes);
            AnnotationXml = new NodeFactory(mathNamespace, tags.RegisterTag("annotation-xml", 201), noAttributes);
            Apply = new NodeFactory(mathNamespace, tags.RegisterTag("apply", 212), noAttributes);
            Approx = new NodeFactory(mathNamespace, tags.RegisterTag("approx", 236), noAttributes);
            ArcCos = new NodeFactory(mathNamespace, tags.RegisterTag("arccos", 241), noAttributes);
            ArcCosh = new NodeFactory(mathNamespace, tags.RegisterTag("arccosh", 242), noAttributes);
            ArcCot = new NodeFactory(mathNamespace, tags.RegisterTag("arccot", 243), noAttributes);
            ArcCoth = new NodeFactory(mathNamespace, tags.RegisterTag("arccoth", 244), noAttributes);
            ArcCsc = new NodeFactory(mathNamespace, tags.RegisterTag("arccsc", 245), noAttributes);
            ArcCsch = new NodeFactory(mathNamespace, tags.RegisterTag("arccsch", 246), noAttributes);
            ArcSec = new NodeFactory(mathNamespace, tags.RegisterTag("arcsec", 249), noAttributes);
            ArcSech = new NodeFactory(mathNamespace, tags.RegisterTag("arcsech", 250), noAttributes);
            ArcSin = new NodeFactory(mathNamespace, tags.RegisterTag("arcsin", 251), noAttributes);
            ArcSinh = new NodeFactory(mathNamespace, tags.RegisterTag("arcsinh", 252), noAttributes);
            ArcTan = new NodeFactory(mathNamespace, tags.RegisterTag("arctan", 254), noAttributes);
            ArcTanh = new NodeFactory(mathNamespace, tags.RegisterTag("arctanh", 255), noAttributes);
            Arg = new NodeFactory(mathNamespace, tags.RegisterTag("arg", 263), noAttributes);
            BVar = new NodeFactory(mathNamespace, tags.RegisterTag("bvar", 667), noAttributes);
            Card = new NodeFactory(mathNamespace, tags.RegisterTag("card", 731), noAttributes);
            CartesianProduct = new NodeFactory(mathNamespace, tags.RegisterTag("cartesianproduct", 732), noAttributes);
            Ceiling = new NodeFactory(mathNamespace, tags.RegisterTag("ceiling", 747), noAttributes);
            // Ci, Cn and CSymbol are the only content elements whose children include text and
            // presentation elements rather than contentChildren.
            Ci = new NodeFactory(mathNamespace, tags.RegisterTag("ci", 848), noAttributes);
            Cn = new NodeFactory(mathNamespace, tags.RegisterTag("cn", 907), noAttributes);
            Codomain = new NodeFactory(mathNamespace, tags.RegisterTag("codomain", 921), noAttributes);
            Complexes = new NodeFactory(mathNamespace, tags.RegisterTag("complexes", 1019), noAttributes);
            Compose = new NodeFactory(mathNamespace, tags.RegisterTag("compose", 1022), noAttributes);
            Condition = new NodeFactory(mathNamespace, tags.RegisterTag("condition", 1031), noAttributes);
            Conjugate = new NodeFactory(mathNamespace, tags.RegisterTag("conjugate", 1048), noAttributes);
            Cos = new NodeFactory(mathNamespace, tags.RegisterTag("cos", 1127), noAttributes);
            Cosh = new NodeFactory(mathNamespace, tags.RegisterTag("cosh", 1128), noAttributes);
            Cot = new NodeFactory(mathNamespace, tags.RegisterTag("cot", 1129), noAttributes);
            Coth = new NodeFactory(mathNamespace, tags.RegisterTag("coth", 1130), noAttributes);
            Csc = new NodeFactory(mathNamespace, tags.RegisterTag("csc", 1183), noAttributes);
            Csch = new NodeFactory(mathNamespace, tags.RegisterTag("csch", 1185), noAttributes);
            CSymbol = new NodeFactory(mathNamespace, tags.RegisterTag("csymbol", 1193), noAttributes);
            Curl = new NodeFactory(mathNamespace, tags.RegisterTag("curl", 1204), noAttributes);
            Declare = new NodeFactory(mathNamespace, tags.RegisterTag("declare", 1413), noAttributes);
            Degree = new NodeFactory(mathNamespace, tags.RegisterTag("degree", 1460), noAttributes);
            Determinant = new NodeFactory(mathNamespace, tags.RegisterTag("determinant", 1502), noAttributes);
            Diff = new NodeFactory(mathNamespace, tags.RegisterTag("diff", 1523), noAttributes);
            Divergence = new NodeFactory(mathNamespace, tags.RegisterTag("divergence", 1595), noAttributes);
            Divide = new NodeFactory(mathNamespace, tags.RegisterTag("divide", 1597), noAttributes);
            Domain = new NodeFactory(mathNamespace, tags.RegisterTag("domain", 1638), noAttributes);
            DomainOfApplication = new NodeFactory(mathNamespace, tags.RegisterTag("domainofapplication", 1639), noAttributes);
            EmptySet = new NodeFactory(mathNamespace, tags.RegisterTag("emptyset", 1794), noAttributes);
            Eq = new NodeFactory(mathNamespace, tags.RegisterTag("eq", 1854), noAttributes);
            Equivalent = new NodeFactory(mathNamespace, tags.RegisterTag("equivalent", 1864), noAttributes);
            EulerGamma = new NodeFactory(mathNamespace, tags.RegisterTag("eulergamma", 1890), noAttributes);
            Exists = new NodeFactory(mathNamespace, tags.RegisterTag("exists", 1908), noAttributes);
            Exp = new NodeFactory(mathNamespace, tags.RegisterTag("exp", 1910), noAttributes);
            ExponentialE = new NodeFactory(mathNamespace, tags.RegisterTag("exponentiale", 1913), noAttributes);
            Factorial = new NodeFactory(mathNamespace, tags.RegisterTag("factorial", 1964), noAttributes);
            FactorOf = new NodeFactory(mathNamespace, tags.RegisterTag("factorof", 1965), noAttributes);
            False = new NodeFactory(mathNamespace, tags.RegisterTag("false", 1970), noAttributes);
            Floor = new NodeFactory(mathNamespace, tags.RegisterTag("floor", 2127), noAttributes);
            Fn = new NodeFactory(mathNamespace, tags.RegisterTag("fn", 2151), noAttributes);
            ForAll = new NodeFactory(mathNamespace, tags.RegisterTag("forall", 2241), noAttributes);
            Gcd = new NodeFactory(mathNamespace, tags.RegisterTag("gcd", 2321), noAttributes);
            Geq = new NodeFactory(mathNamespace, tags.RegisterTag("geq", 2331), noAttributes);
            Grad = new NodeFactory(mathNamespace, tags.RegisterTag("grad", 2350), noAttributes);
            Gt = new NodeFactory(mathNamespace, tags.RegisterTag("gt", 2413), noAttributes);
            Ident = new NodeFactory(mathNamespace, tags.RegisterTag("ident", 2620), noAttributes);
            Image = new NodeFactory(mathNamespace, tags.RegisterTag("image", 2647), noAttributes);
            Imaginary = new NodeFactory(mathNamespace, tags.RegisterTag("imaginary", 2661), noAttributes);
            ImaginaryI = new NodeFactory(mathNamespace, tags.RegisterTag("imaginaryi", 2662), noAttributes);
            Implies = new NodeFactory(mathNamespace, tags.RegisterTag("implies", 2671), noAttributes);
            In = new NodeFactory(mathNamespace, tags.RegisterTag("in", 2673), noAttributes);
            Infinity = new NodeFactory(mathNamespace, tags.RegisterTag("infinity", 2716), noAttributes);
            Int = new NodeFactory(mathNamespace, tags.RegisterTag("int", 2757), noAttributes);
            Integers = new NodeFactory(mathNamespace, tags.RegisterTag("integers", 2759), noAttributes);
            Intersect = new NodeFactory(mathNamespace, tags.RegisterTag("intersect", 2765), noAttributes);
            Interval = new NodeFactory(mathNamespace, tags.RegisterTag("interval", 2767), noAttributes);
            Inverse = new NodeFactory(mathNamespace, tags.RegisterTag("inverse", 2783), noAttributes);
            Lambda = new NodeFactory(mathNamespace, tags.RegisterTag("lambda", 2908), noAttributes);
            Laplacian = new NodeFactory(mathNamespace, tags.RegisterTag("laplacian", 2913), noAttributes);
            Lcm = new NodeFactory(mathNamespace, tags.RegisterTag("lcm", 2972), noAttributes);
            Leq = new NodeFactory(mathNamespace, tags.RegisterTag("leq", 3011), noAttributes);
            Limit = new NodeFactory(mathNamespace, tags.RegisterTag("limit", 3036), noAttributes);
            List = new NodeFactory(mathNamespace, tags.RegisterTag("list", 3090), noAttributes);
            Ln = new NodeFactory(mathNamespace, tags.RegisterTag("ln", 3131), noAttributes);
            Log = new NodeFactory(mathNamespace, tags.RegisterTag("log", 3164), noAttributes);
            LogBase = new NodeFactory(mathNamespace, tags.RegisterTag("logbase", 3166), noAttributes);
            LowLimit = new NodeFactory(mathNamespace, tags.RegisterTag("lowlimit", 3177), noAttributes);
            Lt = new NodeFactory(mathNamespace, tags.RegisterTag("lt", 3185), noAttributes);
            MAction = new NodeFactory(mathNamespace, tags.RegisterTag("maction", 3212), noAttributes);
            MAlignGroup = new NodeFactory(mathNamespace, tags.RegisterTag("maligngroup", 3226), noAttributes);
            MAlignMark = new NodeFactory(mathNamespace, tags.RegisterTag("malignmark", 3227), noAttributes);
            // Created like the other elements. Its special role comes from MathDefinition
            // returning it and from its own mathChildren list.
            Math = new NodeFactory(mathNamespace, tags.RegisterTag("math", 3292), noAttributes);
            Matrix = new NodeFactory(mathNamespace, tags.RegisterTag("matrix", 3300), noAttributes);
            MatrixRow = new NodeFactory(mathNamespace, tags.RegisterTag("matrixrow", 3302), noAttributes);
            Max = new NodeFactory(mathNamespace, tags.RegisterTag("max", 3303), noAttributes);
            Mean = new NodeFactory(mathNamespace, tags.RegisterTag("mean", 3339), noAttributes);
            Median = new NodeFactory(mathNamespace, tags.RegisterTag("median", 3349), noAttributes);
            MEnclose = new NodeFactory(mathNamespace, tags.RegisterTag("menclose", 3364), noAttributes);
            MError = new NodeFactory(mathNamespace, tags.RegisterTag("merror", 3374), noAttributes);
            MFenced = new NodeFactory(mathNamespace, tags.RegisterTag("mfenced", 3385), noAttributes);
            MFrac = new NodeFactory(mathNamespace, tags.RegisterTag("mfrac", 3386), noAttributes);
            MGlyph = new NodeFactory(mathNamespace, tags.RegisterTag("mglyph", 3387), noAttributes);
            Mi = new NodeFactory(mathNamespace, tags.RegisterTag("mi", 3388), noAttributes);
            Min = new NodeFactory(mathNamespace, tags.RegisterTag("min", 3392), noAttributes);
            Minus = new NodeFactory(mathNamespace, tags.RegisterTag("minus", 3421), noAttributes);
            MLabeledTr = new NodeFactory(mathNamespace, tags.RegisterTag("mlabeledtr", 3442), noAttributes);
            MMultiScripts = new NodeFactory(mathNamespace, tags.RegisterTag("mmultiscripts", 3444), noAttributes);
            Mn = new NodeFactory(mathNamespace, tags.RegisterTag("mn", 3445), noAttributes);
            Mo = new NodeFactory(mathNamespace, tags.RegisterTag("mo", 3446), noAttributes);
            Mode = new NodeFactory(mathNamespace, tags.RegisterTag("mode", 3448), noAttributes);
            Moment = new NodeFactory(mathNamespace, tags.RegisterTag("moment", 3456), noAttributes);
            MomentAbout = new NodeFactory(mathNamespace, tags.RegisterTag("momentabout", 3457), noAttributes);
            MOver = new NodeFactory(mathNamespace, tags.RegisterTag("mover", 3471), noAttributes);
            MPadded = new NodeFactory(mathNamespace, tags.RegisterTag("mpadded", 3479), noAttributes);
            MPhantom = new NodeFactory(mathNamespace, tags.RegisterTag("mphantom", 3482), noAttributes);
            MPrescripts = new NodeFactory(mathNamespace, tags.RegisterTag("mprescripts", 3485), noAttributes);
            MRoot = new NodeFactory(mathNamespace, tags.RegisterTag("mroot", 3488), noAttributes);
            MRow = new NodeFactory(mathNamespace, tags.RegisterTag("mrow", 3489), noAttributes);
            Ms = new NodeFactory(mathNamespace, tags.RegisterTag("ms", 3491), noAttributes);
            MSpace = new NodeFactory(mathNamespace, tags.RegisterTag("mspace", 3506), noAttributes);
            MSqrt = new NodeFactory(mathNamespace, tags.RegisterTag("msqrt", 3507), noAttributes);
            MStyle = new NodeFactory(mathNamespace, tags.RegisterTag("mstyle", 3508), noAttributes);
            MSub = new NodeFactory(mathNamespace, tags.RegisterTag("msub", 3509), noAttributes);
            MSubSup = new NodeFactory(mathNamespace, tags.RegisterTag("msubsup", 3510), noAttributes);
            MSup = new NodeFactory(mathNamespace, tags.RegisterTag("msup", 3511), noAttributes);
            MTable = new NodeFactory(mathNamespace, tags.RegisterTag("mtable", 3512), noAttributes);
            MTd = new NodeFactory(mathNamespace, tags.RegisterTag("mtd", 3513), noAttributes);
            MText = new NodeFactory(mathNamespace, tags.RegisterTag("mtext", 3514), noAttributes);
            MTr = new NodeFactory(mathNamespace, tags.RegisterTag("mtr", 3515), noAttributes);
            MUnder = new NodeFactory(mathNamespace, tags.RegisterTag("munder", 3532), noAttributes);
            MUnderOver = new NodeFactory(mathNamespace, tags.RegisterTag("munderover", 3533), noAttributes);
            NaturalNumbers = new NodeFactory(mathNamespace, tags.RegisterTag("naturalnumbers", 3551), noAttributes);
            Neq = new NodeFactory(mathNamespace, tags.RegisterTag("neq", 3557), noAttributes);
            // The field is named NoneElement; the tag registered for it is none.
            NoneElement = new NodeFactory(mathNamespace, tags.RegisterTag("none", 3600), noAttributes);
            Not = new NodeFactory(mathNamespace, tags.RegisterTag("not", 3619), noAttributes);
            NotANumber = new NodeFactory(mathNamespace, tags.RegisterTag("notanumber", 3621), noAttributes);
            NotIn = new NodeFactory(mathNamespace, tags.RegisterTag("notin", 3643), noAttributes);
            NotPrSubset = new NodeFactory(mathNamespace, tags.RegisterTag("notprsubset", 3644), noAttributes);
            NotSubset = new NodeFactory(mathNamespace, tags.RegisterTag("notsubset", 3645), noAttributes);
            Or = new NodeFactory(mathNamespace, tags.RegisterTag("or", 3827), noAttributes);
            Otherwise = new NodeFactory(mathNamespace, tags.RegisterTag("otherwise", 3843), noAttributes);
            OuterProduct = new NodeFactory(mathNamespace, tags.RegisterTag("outerproduct", 3844), noAttributes);
            PartialDiff = new NodeFactory(mathNamespace, tags.RegisterTag("partialdiff", 3958), noAttributes);
            Pi = new NodeFactory(mathNamespace, tags.RegisterTag("pi", 4022), noAttributes);
            Piece = new NodeFactory(mathNamespace, tags.RegisterTag("piece", 4032), noAttributes);
            Piecewise = new NodeFactory(mathNamespace, tags.RegisterTag("piecewise", 4033), noAttributes);
            Plus = new NodeFactory(mathNamespace, tags.RegisterTag("plus", 4075), noAttributes);
            Power = new NodeFactory(mathNamespace, tags.RegisterTag("power", 4093), noAttributes);
            Primes = new NodeFactory(mathNamespace, tags.RegisterTag("primes", 4145), noAttributes);
            Product = new NodeFactory(mathNamespace, tags.RegisterTag("product", 4173), noAttributes);
            PrSubset = new NodeFactory(mathNamespace, tags.RegisterTag("prsubset", 4210), noAttributes);
            Quotient = new NodeFactory(mathNamespace, tags.RegisterTag("quotient", 4253), noAttributes);
            Rationals = new NodeFactory(mathNamespace, tags.RegisterTag("rationals", 4280), noAttributes);
            Real = new NodeFactory(mathNamespace, tags.RegisterTag("real", 4293), noAttributes);
            Reals = new NodeFactory(mathNamespace, tags.RegisterTag("reals", 4294), noAttributes);
            Reln = new NodeFactory(mathNamespace, tags.RegisterTag("reln", 4383), noAttributes);
            Rem = new NodeFactory(mathNamespace, tags.RegisterTag("rem", 4389), noAttributes);
            Root = new NodeFactory(mathNamespace, tags.RegisterTag("root", 4468), noAttributes);
            ScalarProduct = new NodeFactory(mathNamespace, tags.RegisterTag("scalarproduct", 4577), noAttributes);
            Sdev = new NodeFactory(mathNamespace, tags.RegisterTag("sdev", 4634), noAttributes);
            Sec = new NodeFactory(mathNamespace, tags.RegisterTag("sec", 4640), noAttributes);
            Sech = new NodeFactory(mathNamespace, tags.RegisterTag("sech", 4642), noAttributes);
            Selector = new NodeFactory(mathNamespace, tags.RegisterTag("selector", 4667), noAttributes);
            Semantics = new NodeFactory(mathNamespace, tags.RegisterTag("semantics", 4671), noAttributes);
            Sep = new NodeFactory(mathNamespace, tags.RegisterTag("sep", 4691), noAttributes);
            Set = new NodeFactory(mathNamespace, tags.RegisterTag("set", 4721), noAttributes);
            SetDiff = new NodeFactory(mathNamespace, tags.RegisterTag("setdiff", 4723), noAttributes);
            Sin = new NodeFactory(mathNamespace, tags.RegisterTag("sin", 4890), noAttributes);
            Sinh = new NodeFactory(mathNamespace, tags.RegisterTag("sinh", 4896), noAttributes);
            Subset = new NodeFactory(mathNamespace, tags.RegisterTag("subset", 5230), noAttributes);
            Sum = new NodeFactory(mathNamespace, tags.RegisterTag("sum", 5247), noAttributes);
            Tan = new NodeFactory(mathNamespace, tags.RegisterTag("tan", 5387), noAttributes);
            Tanh = new NodeFactory(mathNamespace, tags.RegisterTag("tanh", 5388), noAttributes);
            TendsTo = new NodeFactory(mathNamespace, tags.RegisterTag("tendsto", 5452), noAttributes);
            Times = new NodeFactory(mathNamespace, tags.RegisterTag("times", 5586), noAttributes);
            Transpose = new NodeFactory(mathNamespace, tags.RegisterTag("transpose", 5656), noAttributes);
            True = new NodeFactory(mathNamespace, tags.RegisterTag("true", 5668), noAttributes);
            Union = new NodeFactory(mathNamespace, tags.RegisterTag("union", 5739), noAttributes);
            UpLimit = new NodeFactory(mathNamespace, tags.RegisterTag("uplimit", 5762), noAttributes);
            Variance = new NodeFactory(mathNamespace, tags.RegisterTag("variance", 5884), noAttributes);
            Vector = new NodeFactory(mathNamespace, tags.RegisterTag("vector", 5892), noAttributes);
            VectorProduct = new NodeFactory(mathNamespace, tags.RegisterTag("vectorproduct", 5893), noAttributes);
            Xor = new NodeFactory(mathNamespace, tags.RegisterTag("xor", 6082), noAttributes);

            // These four tags are each registered once and kept in locals because two parser
            // fields read each one. Registering them again inside the parser lines would call
            // RegisterTag twice for one name, as happens for mode.
            Tag rowAlignTag = tags.RegisterTag("rowalign", 4485);
            Tag columnAlignTag = tags.RegisterTag("columnalign", 966);
            Tag groupAlignTag = tags.RegisterTag("groupalign", 2385);
            Tag typeTag = tags.RegisterTag("type", 5695);

            // Attribute parsers start here, after all element factories. Each takes noNamespace
            // and a tag for its attribute name. A few lines pass the literal null instead, which
            // is the same value. The parser class chosen on each line sets how that attribute is
            // parsed.
            Accent = new BooleanAttribute(noNamespace, tags.RegisterTag("accent", 20));
            AccentUnder = new BooleanAttribute(noNamespace, tags.RegisterTag("accentunder", 29));
            ActionType = new CssValueParser(noNamespace, tags.RegisterTag("actiontype", 40));
            // Align takes the plain align tag name and is built as a VerticalAlignAttribute.
            Align = new VerticalAlignAttribute(noNamespace, tags.RegisterTag("align", 90));
            AlignmentScope = new BooleanAttribute2(noNamespace, tags.RegisterTag("alignmentscope", 95));
            Alt = new CssValueParser(noNamespace, tags.RegisterTag("alt", 142));
            AltImg = new CssValueParser(noNamespace, tags.RegisterTag("altimg", 151));
            AltText = new CssValueParser(noNamespace, tags.RegisterTag("alttext", 154));
            // Takes the existing Background parser from the PropertyTable instead of building one,
            // so this line registers no tag.
            SourceContext = properties.Background;
            // The full type name selects SpacingAttribute from Dalronia.Xml.Alignment.Attributes.
            // Only Cn takes Base.
            Base = new Dalronia.Xml.Alignment.Attributes.SpacingAttribute(noNamespace, tags.RegisterTag("base", 401));
            Baseline = new CssValueParser(noNamespace, tags.RegisterTag("baseline", 411));
            Bevelled = new BooleanAttribute(noNamespace, tags.RegisterTag("bevelled", 439));
            ClassAttr = new CssValueParser(noNamespace, tags.RegisterTag("class", 856));
            Close = new CssValueParser(noNamespace, tags.RegisterTag("close", 880));
            // OpenClosedAttribute for the closure name. Interval is the element that receives it,
            // next to coreAttributes.
            Closure = new OpenClosedAttribute(noNamespace, tags.RegisterTag("closure", 883));
            // color, MathColor and MathBackground are all NoneAttribute instances and all go into
            // tokenStyleAttributes.
            color = new NoneAttribute(noNamespace, tags.RegisterTag("color", 940));
            // Passes the literal null as namespace, the same value as noNamespace, and reuses
            // columnAlignTag so that ColumnAlign and ColumnAlignValues refer to one Tag object.
            ColumnAlign = new HorizontalAlignAttribute(null, columnAlignTag);
            // The list form of columnalign. This is the columnalign parser that tableAttributes
            // carries.
            ColumnAlignValues = new HorizontalAlignListAttribute(noNamespace, columnAlignTag);
            ColumnLines = new Dalronia.Xml.Alignment.Attributes.BorderStyleAttribute(noNamespace, tags.RegisterTag("columnlines", 974));
            ColumnSpacing = new SpaceListAttribute(noNamespace, tags.RegisterTag("columnspacing", 985));
            ColumnSpan = new SingleLengthAttribute(null, tags.RegisterTag("columnspan", 986));
            ColumnWidth = new SizeListAttribute(noNamespace, tags.RegisterTag("columnwidth", 987));
            // definitionURL is the one registered name here that contains capital letters.
            // ContentAttributes reads this field, so the line must run before any
            // ContentAttributes call; otherwise those lists would hold null.
            DefinitionUrl = new CssValueParser(noNamespace, tags.RegisterTag("definitionURL", 1446));
            DenomAlign = new HorizontalAlignAttribute(null, tags.RegisterTag("denomalign", 1479));
            // Depth, Height, SubscriptShift and SuperscriptShift are MultiplierAttribute instances
            // whose third argument is the null noDefault local. The named space attributes below
            // pass a NumberAttribute there instead.
            Depth = new MultiplierAttribute(noNamespace, tags.RegisterTag("depth", 1485), noDefault);
            // Display and ModeAttr are both DisplayStyleAttribute instances on different tags.
            // Math receives both through mathCoreAttributes.
            Display = new DisplayStyleAttribute(noNamespace, tags.RegisterTag("display", 1552));
            DisplayStyle = new InheritedBooleanAttribute(noNamespace, tags.RegisterTag("displaystyle", 1577));
            Edge = new Dalronia.Xml.Alignment.Attributes.SideAttribute(noNamespace, tags.RegisterTag("edge", 1745));
            // Like DefinitionUrl, Encoding must be set before ContentAttributes runs, because that
            // helper puts this field into every list it returns. Annotation and AnnotationXml add
            // it without DefinitionUrl.
            Encoding = new CssValueParser(noNamespace, tags.RegisterTag("encoding", 1803));
            EqualColumns = new BooleanAttribute(noNamespace, tags.RegisterTag("equalcolumns", 1859));
            EqualRows = new BooleanAttribute(noNamespace, tags.RegisterTag("equalrows", 1860));
            Fence = new BooleanAttribute(noNamespace, tags.RegisterTag("fence", 1992));
            FontFamily = new FontFamilyProperty(noNamespace, tags.RegisterTag("fontfamily", 2180));
            // Written out in full because Dalronia.Xml.Css.Attributes is not among the using
            // directives, which import Css.Attributes2.
            FontSize = new Dalronia.Xml.Css.Attributes.FontSizeAttribute(noNamespace, tags.RegisterTag("fontsize", 2202));
            FontStyle = new FontStyleProperty(noNamespace, tags.RegisterTag("fontstyle", 2212));
            FontWeight = new FontWeightProperty(noNamespace, tags.RegisterTag("fontweight", 2221));
            Form = new OperatorFormAttribute(noNamespace, tags.RegisterTag("form", 2252));
            Frame = new LineStyleAttribute(noNamespace, tags.RegisterTag("frame", 2280));
            FrameSpacing = new LengthPairAttribute(noNamespace, tags.RegisterTag("framespacing", 2293));
            // GroupAlign and GroupAlignValues both use groupAlignTag. MAlignGroup is given
            // GroupAlign, and MTable is given GroupAlignValues through tableAttributes.
            GroupAlign = new AlignmentWithPointAttribute(noNamespace, groupAlignTag);
            GroupAlignValues = new GroupedAlignmentAttribute(noNamespace, groupAlignTag);
            Height = new MultiplierAttribute(noNamespace, tags.RegisterTag("height", 2486), noDefault);
            Href = new CssValueParser(noNamespace, tags.RegisterTag("href", 2563));
            Id = new CssValueParser(noNamespace, tags.RegisterTag("id", 2615));
            // Index, ScriptLevel and Selection are SpacingValueAttribute instances. Index and
            // ScriptLevel pass the null noIntegerDefault; Selection passes IntegerAttribute(1).
            Index = new SpacingValueAttribute(noNamespace, tags.RegisterTag("index", 2684), noIntegerDefault);
            LargeOp = new BooleanAttribute(noNamespace, tags.RegisterTag("largeop", 2914));
            LineBreak = new LineBreakAttribute(noNamespace, tags.RegisterTag("linebreak", 3049));
            // LineThicknessAttribute with a literal null namespace. None of the AddAttributes
            // lists in this constructor includes it.
            LineThickness = new LineThicknessAttribute(null, tags.RegisterTag("linethickness", 3076));
            LQuote = new CssValueParser(noNamespace, tags.RegisterTag("lquote", 3180));
            LSpace = new NamedSpaceAttribute(noNamespace, tags.RegisterTag("lspace", 3183));
            Macros = new CssValueParser(noNamespace, tags.RegisterTag("macros", 3210));
            MathBackground = new NoneAttribute(noNamespace, tags.RegisterTag("mathbackground", 3293));
            MathColor = new NoneAttribute(noNamespace, tags.RegisterTag("mathcolor", 3294));
            MathSize = new MathSizeAttribute(noNamespace, tags.RegisterTag("mathsize", 3298));
            MathVariant = new MathVariantAttribute(noNamespace, tags.RegisterTag("mathvariant", 3299));
            // MaxSize is an InfinityAttribute and MinSize a NamedSpaceOnlyAttribute. Both go only
            // into operatorAttributes, which makes them Mo attributes.
            MaxSize = new InfinityAttribute(noNamespace, tags.RegisterTag("maxsize", 3322));
            // The seven named space parsers pass NumberAttribute values in em that rise in steps
            // of one eighteenth: 0.0555556, 0.111111, 0.166667, 0.222222, 0.277778, 0.333333 and
            // 0.388889 em. These equal 1/18 through 7/18. For example, this one is 4/18 em, so
            // with an 18 pt em it gives 4 pt.
            MediumMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("mediummathspace", 3355), new NumberAttribute(0.222222, AttributeKind.Em));
            // Registered as minlabelspacing but built as a ScriptSizeMultiplierAttribute. It goes
            // into tableAttributes, so MTable accepts it.
            MinLabelSpacing = new ScriptSizeMultiplierAttribute(noNamespace, tags.RegisterTag("minlabelspacing", 3405));
            MinSize = new NamedSpaceOnlyAttribute(noNamespace, tags.RegisterTag("minsize", 3418));
            // Reuses the same name and number as the Mode element's registration, so the attribute
            // and the element ask the TagTable for the same entry.
            ModeAttr = new DisplayStyleAttribute(noNamespace, tags.RegisterTag("mode", 3448));
            MovableLimits = new BooleanAttribute(noNamespace, tags.RegisterTag("movablelimits", 3465));
            name = new CssValueParser(noNamespace, tags.RegisterTag("name", 3537));
            // NArgs (NaryAttribute) and Occurrence (FunctionModelAttribute) appear only in
            // Declare's attribute list, together with type, Scope, DefinitionUrl and Encoding.
            NArgs = new NaryAttribute(noNamespace, tags.RegisterTag("nargs", 3547));
            NumAlign = new HorizontalAlignAttribute(null, tags.RegisterTag("numalign", 3660));
            Occurrence = new FunctionModelAttribute(noNamespace, tags.RegisterTag("occurrence", 3722));
            Open = new CssValueParser(noNamespace, tags.RegisterTag("open", 3819));
            Order = new OrderingAttribute(noNamespace, tags.RegisterTag("order", 3828));
            Other = new CssValueParser(noNamespace, tags.RegisterTag("other", 3841));
            Overflow = new CssValueParser(noNamespace, tags.RegisterTag("overflow", 3861));
            // RowAlign and RowAlignValues share rowAlignTag. RowAlign passes a literal null
            // namespace; RowAlignValues, a VerticalAlignAttribute3, is the one placed in
            // tableAttributes.
            RowAlign = new VerticalAlignAttribute2(null, rowAlignTag);
            RowAlignValues = new VerticalAlignAttribute3(noNamespace, rowAlignTag);
            RowLines = new Dalronia.Xml.Alignment.Attributes.BorderStyleAttribute(noNamespace, tags.RegisterTag("rowlines", 4498));
            // RowSpacing is a CompositeAttribute, while ColumnSpacing is a SpaceListAttribute. The
            // two sides of a table's spacing are therefore parsed by different classes, even
            // though both sit in tableAttributes.
            RowSpacing = new CompositeAttribute(noNamespace, tags.RegisterTag("rowspacing", 4506));
            RowSpan = new SingleLengthAttribute(null, tags.RegisterTag("rowspan", 4507));
            RQuote = new CssValueParser(noNamespace, tags.RegisterTag("rquote", 4514));
            RSpace = new NamedSpaceAttribute(noNamespace, tags.RegisterTag("rspace", 4528));
            // ScopeAttribute for the scope name. Declare is the element that receives it.
            Scope = new ScopeAttribute(noNamespace, tags.RegisterTag("scope", 4611));
            ScriptLevel = new SpacingValueAttribute(noNamespace, tags.RegisterTag("scriptlevel", 4623), noIntegerDefault);
            // The default passed here is NumberAttribute(8, Percent). Its unit kind differs from
            // the em defaults of the named spaces.
            ScriptMinSize = new MultiplierAttribute(noNamespace, tags.RegisterTag("scriptminsize", 4625), new NumberAttribute(8d, AttributeKind.Percent));
            // Uses NumericValueAttribute with a literal null namespace and a default of 0.71 with
            // AttributeKind.None, meaning a number with no unit attached.
            ScriptSizeMultiplier = new NumericValueAttribute(null, tags.RegisterTag("scriptsizemultiplier", 4627), new NumberAttribute(0.71, AttributeKind.None));
            // Selection is the one SpacingValueAttribute given a default, IntegerAttribute(1).
            // MAction receives it together with ActionType.
            Selection = new SpacingValueAttribute(noNamespace, tags.RegisterTag("selection", 4664), new IntegerAttribute(1));
            Separator = new BooleanAttribute(noNamespace, tags.RegisterTag("separator", 4693));
            Separators = new CssValueParser(noNamespace, tags.RegisterTag("separators", 4694));
            Side = new HorizontalAlignAttribute2(noNamespace, tags.RegisterTag("side", 4880));
            Stretchy = new BooleanAttribute(noNamespace, tags.RegisterTag("stretchy", 5158));
            StyleAttr = new CssValueParser(noNamespace, tags.RegisterTag("style", 5203));
            SubscriptShift = new MultiplierAttribute(noNamespace, tags.RegisterTag("subscriptshift", 5228), noDefault);
            SuperscriptShift = new MultiplierAttribute(noNamespace, tags.RegisterTag("superscriptshift", 5254), noDefault);
            Symmetric = new BooleanAttribute(noNamespace, tags.RegisterTag("symmetric", 5291));
            // 5/18 em, one eighteenth of an em more than MediumMathSpace.
            ThickMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("thickmathspace", 5562), new NumberAttribute(0.277778, AttributeKind.Em));
            // 3/18 em.
            ThinMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("thinmathspace", 5565), new NumberAttribute(0.166667, AttributeKind.Em));
            // type is a plain CssValueParser, while TypeAttrValues on the same typeTag is a
            // TypeAttribute. Elements that add type as well as coreAttributes get both.
            type = new CssValueParser(noNamespace, typeTag);
            TypeAttrValues = new TypeAttribute(noNamespace, typeTag);
            // 6/18 em.
            VeryThickMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("verythickmathspace", 5919), new NumberAttribute(0.333333, AttributeKind.Em));
            // 2/18 em.
            VeryThinMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("verythinmathspace", 5920), new NumberAttribute(0.111111, AttributeKind.Em));
            // 7/18 em, the largest of the named spaces.
            VeryVeryThickMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("veryverythickmathspace", 5921), new NumberAttribute(0.388889, AttributeKind.Em));
            // 1/18 em, the smallest of the named spaces.
            VeryVeryThinMathSpace = new MultiplierAttribute(noNamespace, tags.RegisterTag("veryverythinmathspace", 5922), new NumberAttribute(0.0555556, AttributeKind.Em));
            // AutoFitAttribute for width. The same object sits in sizeAttributes, tableAttributes
            // and mathLayoutAttributes, so MPadded, MSpace, MTable and Math share one parser
            // instance.
            Width = new AutoFitAttribute(noNamespace, tags.RegisterTag("width", 5996));
            XRef = new CssValueParser(noNamespace, tags.RegisterTag("xref", 6085));

            // The array initializers read the fields when they run, so they must stay after the
            // attribute assignments above. This one array object is handed to many AddAttributes
            // and ContentAttributes calls. Arrays are reference types, so changing an element of
            // coreAttributes here would affect every element built from it.
            CssValueParser[] coreAttributes = { Href, TypeAttrValues, ClassAttr, StyleAttr, Id, XRef, Other };
            // Nine style parsers, given to the token elements Mi, Mn, Mo, MText and Ms.
            CssValueParser[] tokenStyleAttributes = { FontSize, FontWeight, FontStyle, FontFamily, color, MathVariant, MathSize, MathColor, MathBackground };
            // Twelve operator parsers. Only Mo receives this group.
            CssValueParser[] operatorAttributes = { Form, Fence, Separator, LSpace, RSpace, Stretchy, Symmetric, MaxSize, MinSize, LargeOp, MovableLimits, Accent };
            // Width, Height and Depth. MPadded and MSpace are the two elements that take this
            // group.
            CssValueParser[] sizeAttributes = { Width, Height, Depth };
            // Eighteen parsers used only by MTable. The table-facing parser of each shared tag is
            // used here: RowAlignValues, ColumnAlignValues and GroupAlignValues.
            CssValueParser[] tableAttributes = { Align, RowAlignValues, ColumnAlignValues, ColumnWidth, GroupAlignValues, AlignmentScope, Side, RowSpacing, ColumnSpacing, RowLines, ColumnLines, Width, Frame, FrameSpacing, MinLabelSpacing, EqualRows, EqualColumns, DisplayStyle };
            // Like coreAttributes but with type in place of TypeAttrValues, plus Macros, ModeAttr
            // and Display. Only Math uses it.
            CssValueParser[] mathCoreAttributes = { Href, type, ClassAttr, StyleAttr, Id, XRef, Other, Macros, ModeAttr, Display };
            // Used only by Math, together with mathCoreAttributes. Height and Width here are the
            // same objects as in sizeAttributes.
            CssValueParser[] mathLayoutAttributes = { name, Height, Width, Baseline, Overflow, AltImg, AltText };

            // ContentAttributes wraps coreAttributes with DefinitionUrl and Encoding into one
            // object array. Most operator, function and constant elements are wired this way.
            // Containers and qualifiers such as Apply, BVar, Condition and Lambda pass
            // coreAttributes alone. Those elements therefore do not receive DefinitionUrl or
            // Encoding from this code.
            Abs.AddAttributes(ContentAttributes(coreAttributes));
            And.AddAttributes(ContentAttributes(coreAttributes));
            // Annotation and AnnotationXml add Encoding beside coreAttributes but not
            // DefinitionUrl, so they are built by hand instead of through ContentAttributes.
            Annotation.AddAttributes(new object[] { coreAttributes, Encoding });
            AnnotationXml.AddAttributes(new object[] { coreAttributes, Encoding });
            // Apply passes the shared CssValueParser array directly, not wrapped in an object
            // array, so it gets exactly the seven core parsers.
            Apply.AddAttributes(coreAttributes);
            Approx.AddAttributes(ContentAttributes(coreAttributes));
            ArcCos.AddAttributes(ContentAttributes(coreAttributes));
            ArcCosh.AddAttributes(ContentAttributes(coreAttributes));
            ArcCot.AddAttributes(ContentAttributes(coreAttributes));
            ArcCoth.AddAttributes(ContentAttributes(coreAttributes));
            ArcCsc.AddAttributes(ContentAttributes(coreAttributes));
            ArcCsch.AddAttributes(ContentAttributes(coreAttributes));
            ArcSec.AddAttributes(ContentAttributes(coreAttributes));
            ArcSech.AddAttributes(ContentAttributes(coreAttributes));
            ArcSin.AddAttributes(ContentAttributes(coreAttributes));
            ArcSinh.AddAttributes(ContentAttributes(coreAttributes));
            ArcTan.AddAttributes(ContentAttributes(coreAttributes));
            ArcTanh.AddAttributes(ContentAttributes(coreAttributes));
            Arg.AddAttributes(ContentAttributes(coreAttributes));
            BVar.AddAttributes(coreAttributes);
            Card.AddAttributes(ContentAttributes(coreAttributes));
            CartesianProduct.AddAttributes(ContentAttributes(coreAttributes));
            Ceiling.AddAttributes(ContentAttributes(coreAttributes));
            // Ci lists type explicitly, and coreAttributes already contains TypeAttrValues for the
            // same tag, so Ci is handed two parsers for type.
            Ci.AddAttributes(new object[] { coreAttributes, type, DefinitionUrl, Encoding });
            // Cn is Ci's list plus Base. Base sits between type and DefinitionUrl in the array.
            Cn.AddAttributes(new object[] { coreAttributes, type, Base, DefinitionUrl, Encoding });
            Codomain.AddAttributes(ContentAttributes(coreAttributes));
            Complexes.AddAttributes(ContentAttributes(coreAttributes));
            Compose.AddAttributes(ContentAttributes(coreAttributes));
            Condition.AddAttributes(coreAttributes);
            Conjugate.AddAttributes(ContentAttributes(coreAttributes));
            Cos.AddAttributes(ContentAttributes(coreAttributes));
            Cosh.AddAttributes(ContentAttributes(coreAttributes));
            Cot.AddAttributes(ContentAttributes(coreAttributes));
            Coth.AddAttributes(ContentAttributes(coreAttributes));
            Csc.AddAttributes(ContentAttributes(coreAttributes));
            Csch.AddAttributes(ContentAttributes(coreAttributes));
            // The same extra parsers as Ci but in a different order: Encoding, type,
            // DefinitionUrl.
            CSymbol.AddAttributes(new object[] { coreAttributes, Encoding, type, DefinitionUrl });
            Curl.AddAttributes(ContentAttributes(coreAttributes));
            // Declare has the longest hand-built content list: type, Scope, NArgs, Occurrence,
            // DefinitionUrl and Encoding on top of coreAttributes.
            Declare.AddAttributes(new object[] { coreAttributes, type, Scope, NArgs, Occurrence, DefinitionUrl, Encoding });
            Degree.AddAttributes(coreAttributes);
            Determinant.AddAttributes(ContentAttributes(coreAttributes));
            Diff.AddAttributes(ContentAttributes(coreAttributes));
            Divergence.AddAttributes(ContentAttributes(coreAttributes));
            Divide.AddAttributes(ContentAttributes(coreAttributes));
            Domain.AddAttributes(ContentAttributes(coreAttributes));
            DomainOfApplication.AddAttributes(coreAttributes);
            EmptySet.AddAttributes(ContentAttributes(coreAttributes));
            Eq.AddAttributes(ContentAttributes(coreAttributes));
            Equivalent.AddAttributes(ContentAttributes(coreAttributes));
            EulerGamma.AddAttributes(ContentAttributes(coreAttributes));
            Exists.AddAttributes(ContentAttributes(coreAttributes));
            Exp.AddAttributes(ContentAttributes(coreAttributes));
            ExponentialE.AddAttributes(ContentAttributes(coreAttributes));
            Factorial.AddAttributes(ContentAttributes(coreAttributes));
            FactorOf.AddAttributes(ContentAttributes(coreAttributes));
            False.AddAttributes(ContentAttributes(coreAttributes));
            Floor.AddAttributes(ContentAttributes(coreAttributes));
            Fn.AddAttributes(ContentAttributes(coreAttributes));
            ForAll.AddAttributes(ContentAttributes(coreAttributes));
            Gcd.AddAttributes(ContentAttributes(coreAttributes));
            Geq.AddAttributes(ContentAttributes(coreAttributes));
            Grad.AddAttributes(ContentAttributes(coreAttributes));
            Gt.AddAttributes(ContentAttributes(coreAttributes));
            Ident.AddAttributes(ContentAttributes(coreAttributes));
            Image.AddAttributes(ContentAttributes(coreAttributes));
            Imaginary.AddAttributes(ContentAttributes(coreAttributes));
            ImaginaryI.AddAttributes(ContentAttributes(coreAttributes));
            Implies.AddAttributes(ContentAttributes(coreAttributes));
            In.AddAttributes(ContentAttributes(coreAttributes));
            Infinity.AddAttributes(ContentAttributes(coreAttributes));
            Int.AddAttributes(ContentAttributes(coreAttributes));
            Integers.AddAttributes(ContentAttributes(coreAttributes));
            Intersect.AddAttributes(ContentAttributes(coreAttributes));
            // Interval adds Closure but not DefinitionUrl or Encoding, unlike elements that go
            // through ContentAttributes.
            Interval.AddAttributes(new object[] { coreAttributes, Closure });
            Inverse.AddAttributes(ContentAttributes(coreAttributes));
            Lambda.AddAttributes(coreAttributes);
            Laplacian.AddAttributes(ContentAttributes(coreAttributes));
            Lcm.AddAttributes(ContentAttributes(coreAttributes));
            Leq.AddAttributes(ContentAttributes(coreAttributes));
            Limit.AddAttributes(ContentAttributes(coreAttributes));
            // List adds Order, an OrderingAttribute, to the core group.
            List.AddAttributes(new object[] { coreAttributes, Order });
            Ln.AddAttributes(ContentAttributes(coreAttributes));
            Log.AddAttributes(ContentAttributes(coreAttributes));
            LogBase.AddAttributes(coreAttributes);
            LowLimit.AddAttributes(coreAttributes);
            Lt.AddAttributes(ContentAttributes(coreAttributes));
            // MAction takes ActionType and Selection. Selection is the only SpacingValueAttribute
            // with a default, which is 1.
            MAction.AddAttributes(new object[] { coreAttributes, ActionType, Selection });
            MAlignGroup.AddAttributes(new object[] { coreAttributes, GroupAlign });
            // Uses an AttributeDefinition array instead of an object array, which shows the parser
            // fields convert to AttributeDefinition. MAlignMark receives Edge alone and no core
            // parsers.
            MAlignMark.AddAttributes(new AttributeDefinition[] { Edge });
            // Math combines two groups that both hold Height-free core entries and layout entries.
            // Its core group uses type, not TypeAttrValues.
            Math.AddAttributes(new object[] { mathCoreAttributes, mathLayoutAttributes });
            Matrix.AddAttributes(coreAttributes);
            MatrixRow.AddAttributes(coreAttributes);
            Max.AddAttributes(ContentAttributes(coreAttributes));
            Mean.AddAttributes(ContentAttributes(coreAttributes));
            Median.AddAttributes(ContentAttributes(coreAttributes));
            MError.AddAttributes(coreAttributes);
            MFenced.AddAttributes(new object[] { coreAttributes, Open, Close, Separators });
            // MGlyph gets Alt, FontFamily and Index only, with no core parsers and no token style
            // group. FontFamily is the same object that tokenStyleAttributes holds.
            MGlyph.AddAttributes(new AttributeDefinition[] { Alt, FontFamily, Index });
            // Mi, Mn and MText receive the same two groups. Mo adds operatorAttributes, and Ms
            // adds LQuote and RQuote.
            Mi.AddAttributes(new object[] { coreAttributes, tokenStyleAttributes });
            Min.AddAttributes(ContentAttributes(coreAttributes));
            Minus.AddAttributes(ContentAttributes(coreAttributes));
            // MMultiScripts takes both shift parsers, like MSubSup. MSub and MSup take one each.
            MMultiScripts.AddAttributes(new object[] { coreAttributes, SubscriptShift, SuperscriptShift });
            Mn.AddAttributes(new object[] { coreAttributes, tokenStyleAttributes });
            // The only element given operatorAttributes, so it has three groups: core, token style
            // and operator.
            Mo.AddAttributes(new object[] { coreAttributes, tokenStyleAttributes, operatorAttributes });
            Mode.AddAttributes(ContentAttributes(coreAttributes));
            Moment.AddAttributes(ContentAttributes(coreAttributes));
            MomentAbout.AddAttributes(coreAttributes);
            MOver.AddAttributes(new object[] { coreAttributes, Accent });
            // MPadded adds LSpace after the size group. LSpace is the same NamedSpaceAttribute
            // instance that operatorAttributes holds.
            MPadded.AddAttributes(new object[] { coreAttributes, sizeAttributes, LSpace });
            MPhantom.AddAttributes(coreAttributes);
            MRoot.AddAttributes(coreAttributes);
            MRow.AddAttributes(coreAttributes);
            // Ms extends the token lists with LQuote and RQuote, both plain CssValueParser
            // instances.
            Ms.AddAttributes(new object[] { coreAttributes, tokenStyleAttributes, LQuote, RQuote });
            // This list puts sizeAttributes before coreAttributes and adds LineBreak.
            MSpace.AddAttributes(new object[] { sizeAttributes, LineBreak, coreAttributes });
            MSqrt.AddAttributes(coreAttributes);
            MSub.AddAttributes(new object[] { coreAttributes, SubscriptShift });
            MSubSup.AddAttributes(new object[] { coreAttributes, SubscriptShift, SuperscriptShift });
            MSup.AddAttributes(new object[] { coreAttributes, SuperscriptShift });
            // MTable is the one element that receives tableAttributes.
            MTable.AddAttributes(new object[] { coreAttributes, tableAttributes });
            MText.AddAttributes(new object[] { coreAttributes, tokenStyleAttributes });
            // MUnder takes AccentUnder, MOver takes Accent, and MUnderOver takes both.
            MUnder.AddAttributes(new object[] { coreAttributes, AccentUnder });
            MUnderOver.AddAttributes(new object[] { coreAttributes, Accent, AccentUnder });
            NaturalNumbers.AddAttributes(ContentAttributes(coreAttributes));
            Neq.AddAttributes(ContentAttributes(coreAttributes));
            Not.AddAttributes(ContentAttributes(coreAttributes));
            NotANumber.AddAttributes(ContentAttributes(coreAttributes));
            NotIn.AddAttributes(ContentAttributes(coreAttributes));
            NotPrSubset.AddAttributes(ContentAttributes(coreAttributes));
            NotSubset.AddAttributes(ContentAttributes(coreAttributes));
            Or.AddAttributes(ContentAttributes(coreAttributes));
            Otherwise.AddAttributes(coreAttributes);
            OuterProduct.AddAttributes(ContentAttributes(coreAttributes));
            PartialDiff.AddAttributes(ContentAttributes(coreAttributes));
            Pi.AddAttributes(ContentAttributes(coreAttributes));
            Piece.AddAttributes(coreAttributes);
            Piecewise.AddAttributes(coreAttributes);
            Plus.AddAttributes(ContentAttributes(coreAttributes));
            Power.AddAttributes(ContentAttributes(coreAttributes));
            Primes.AddAttributes(ContentAttributes(coreAttributes));
            Product.AddAttributes(ContentAttributes(coreAttributes));
            PrSubset.AddAttributes(ContentAttributes(coreAttributes));
            Quotient.AddAttributes(ContentAttributes(coreAttributes));
            Rationals.AddAttributes(ContentAttributes(coreAttributes));
            Real.AddAttributes(ContentAttributes(coreAttributes));
            Reals.AddAttributes(ContentAttributes(coreAttributes));
            Reln.AddAttributes(coreAttributes);
            Rem.AddAttributes(ContentAttributes(coreAttributes));
            Root.AddAttributes(ContentAttributes(coreAttributes));
            ScalarProduct.AddAttributes(ContentAttributes(coreAttributes));
            Sdev.AddAttributes(ContentAttributes(coreAttributes));
            Sec.AddAttributes(ContentAttributes(coreAttributes));
            Sech.AddAttributes(ContentAttributes(coreAttributes));
            Selector.AddAttributes(ContentAttributes(coreAttributes));
            Semantics.AddAttributes(ContentAttributes(coreAttributes));
            // Set adds type on top of coreAttributes, so like Ci it holds both type parsers for
            // one tag.
            Set.AddAttributes(new object[] { coreAttributes, type });
            SetDiff.AddAttributes(ContentAttributes(coreAttributes));
            Sin.AddAttributes(ContentAttributes(coreAttributes));
            Sinh.AddAttributes(ContentAttributes(coreAttributes));
            Subset.AddAttributes(ContentAttributes(coreAttributes));
            Sum.AddAttributes(ContentAttributes(coreAttributes));
            Tan.AddAttributes(ContentAttributes(coreAttributes));
            Tanh.AddAttributes(ContentAttributes(coreAttributes));
            // TendsTo is built by hand with the same three extras that ContentAttributes would add
            // plus type, in the order DefinitionUrl, Encoding, type.
            TendsTo.AddAttributes(new object[] { coreAttributes, DefinitionUrl, Encoding, type });
            Times.AddAttributes(ContentAttributes(coreAttributes));
            Transpose.AddAttributes(ContentAttributes(coreAttributes));
            True.AddAttributes(ContentAttributes(coreAttributes));
            Union.AddAttributes(ContentAttributes(coreAttributes));
            UpLimit.AddAttributes(coreAttributes);
            Variance.AddAttributes(ContentAttributes(coreAttributes));
            Vector.AddAttributes(coreAttributes);
            VectorProduct.AddAttributes(ContentAttributes(coreAttributes));
            Xor.AddAttributes(ContentAttributes(coreAttributes));

            // The text-level children: raw text through PcData, and MGlyph. Ci, CSymbol, Cn and
            // the five token elements accept them.
            NodeFactory[] textChildren = { PcData, MGlyph };

            // Presentation children for Ci, CSymbol and Cn only. Unlike the arrays from
            // CreateLayoutChildren, it does not include MPrescripts or NoneElement.
            NodeFactory[] presentationChildren =
            {
                Mi, Mn, Mo, MText, Ms, MSpace, MRow, MFrac, MSqrt, MRoot, MEnclose, MStyle, MError, MPadded,
                MPhantom, MFenced, MSub, MSup, MSubSup, MUnder, MOver, MUnderOver, MMultiScripts, MTable,
                MAlignGroup, MAlignMark, MAction
            };

            // This list includes the relation and set elements Eq, Gt, Lt, Geq, Leq, Approx,
            // Equivalent, Subset and PrSubset, so apply and similar containers accept them.
            // Elements built from this list accept only what is listed here.
            NodeFactory[] contentChildren =
            {
                Abs, And, Annotation, AnnotationXml, Apply, ArcCos, ArcCosh, ArcCot, ArcCoth, ArcCsc, ArcCsch,
                ArcSec, ArcSech, ArcSin, ArcSinh, ArcTan, ArcTanh, Arg, BVar, Card, CartesianProduct, Ceiling,
                Ci, Cn, Codomain, Complexes, Compose, Condition, Conjugate, Cos, Cosh, Cot, Coth, Csc, Csch,
                CSymbol, Curl, Declare, Degree, Determinant, Diff, Divergence, Divide, Domain,
                DomainOfApplication, EmptySet, EulerGamma, Exists, Exp, ExponentialE, Factorial, FactorOf,
                False, Floor, Fn, ForAll, Gcd, Grad, Ident, Image, Imaginary, ImaginaryI, Implies, In,
                Infinity, Int, Integers, Intersect, Interval, Inverse, Lambda, Laplacian, Lcm, Limit, List,
                Ln, Log, LogBase, LowLimit, Matrix, MatrixRow, Max, Mean, Median, Min, Minus, Mode, Moment,
                MomentAbout, NaturalNumbers, Neq, Not, NotANumber, NotIn, NotPrSubset, NotSubset, Or,
                OuterProduct, PartialDiff, Pi, Piecewise, Plus, Power, Primes, Product, Quotient, Rationals,
                Real, Reals, Reln, Rem, Root, ScalarProduct, Sdev, Sec, Sech, Selector, Semantics, Sep, Set,
                SetDiff, Sin, Sinh, Sum, Tan, Tanh, TendsTo, Times, Transpose, True, Union, UpLimit, Variance,
                Vector, VectorProduct, Xor, Eq, Gt, Lt, Geq, Leq, Approx, Equivalent, Subset, PrSubset
            };

            // Content elements mixed with presentation layout elements, so a Semantics element
            // accepts both kinds of child. Semantics is the only element given this list.
            NodeFactory[] semanticsChildren =
            {
                Abs, And, Annotation, AnnotationXml, Apply, ArcCos, ArcCosh, ArcCot, ArcCoth, ArcCsc, ArcCsch,
                ArcSec, ArcSech, ArcSin, ArcSinh, ArcTan, ArcTanh, Arg, BVar, Card, CartesianProduct, Ceiling,
                Ci, Cn, Codomain, Complexes, Compose, Condition, Conjugate, Cos, Cosh, Cot, Coth, Csc, Csch,
                CSymbol, Curl, Declare, Degree, Determinant, Diff, Divergence, Divide, Domain,
                DomainOfApplication, EmptySet, EulerGamma, Exists, Exp, ExponentialE, Factorial, FactorOf,
                False, Floor, Fn, ForAll, Gcd, Grad, Ident, Image, Imaginary, ImaginaryI, Implies, In,
                Infinity, Int, Integers, Intersect, Interval, Inverse, Lambda, Laplacian, Lcm, Limit, List,
                Ln, Log, LogBase, LowLimit, MAction, MAlignGroup, MAlignMark, Matrix, MatrixRow, Max, Mean,
                Median, MEnclose, MError, MFenced, MFrac, Mi, Min, Minus, MMultiScripts, Mn, Mo, Mode, Moment,
                MomentAbout, MOver, MPadded, MPhantom, MRoot, MRow, Ms, MSpace, MSqrt, MStyle, MSub, MSubSup,
                MSup, MTable, MText, MUnder, MUnderOver, NaturalNumbers, Neq, Not, NotANumber, NotIn,
                NotPrSubset, NotSubset, Or, OuterProduct, PartialDiff, Pi, Piecewise, Plus, Power, Primes,
                Product, Quotient, Rationals, Real, Reals, Reln, Rem, Root, ScalarProduct, Sdev, Sec, Sech,
                Selector, Semantics, Sep, Set, SetDiff, Sin, Sinh, Sum, Tan, Tanh, TendsTo, Times, Transpose,
                True, Union, UpLimit, Variance, Vector, VectorProduct, Xor
            };

            // Annotation accepts only text.
            NodeFactory[] annotationChildren = { PcData };

            // Each CreateLayoutChildren call builds a new array, so this list is separate from
            // multiScriptsChildren even though both have the same entries.
            NodeFactory[] layoutChildren = CreateLayoutChildren();

            // MTable accepts only these two row elements as children.
            NodeFactory[] tableRows = { MTr, MLabeledTr };

            // MTr and MLabeledTr both accept only MTd. A cell's own children come from
            // layoutChildren, which gives the chain MTable, then row, then MTd, then layout
            // elements.
            NodeFactory[] tableCells = { MTd };

            // A second call to CreateLayoutChildren gives MMultiScripts its own array object.
            // Changing this array would not change what the other layout elements accept.
            NodeFactory[] multiScriptsChildren = CreateLayoutChildren();

            // Children allowed directly under Math: presentation elements mixed with a subset of
            // content elements such as Apply, Ci, Cn and the constant sets. Elements missing from
            // this list, for example Plus, can appear only inside containers like Apply.
            NodeFactory[] mathChildren =
            {
                Apply, Ci, Cn, Complexes, CSymbol, Declare, EmptySet, EulerGamma, ExponentialE, False, Fn,
                ImaginaryI, Infinity, Integers, Interval, Lambda, List, MAction, MAlignGroup, MAlignMark,
                Matrix, MatrixRow, MEnclose, MError, MFenced, MFrac, Mi, MMultiScripts, Mn, Mo, MOver,
                MPadded, MPhantom, MRoot, MRow, Ms, MSpace, MSqrt, MStyle, MSub, MSubSup, MSup, MTable,
                MText, MUnder, MUnderOver, NaturalNumbers, NotANumber, Pi, Piecewise, Primes, Rationals,
                Reals, Reln, Semantics, Set, True, Vector
            };

            // The widest list. It includes Math, AnnotationXml itself, table rows and cells,
            // MPrescripts and NoneElement, so an AnnotationXml element accepts nearly every
            // factory defined here, including another nested AnnotationXml.
            NodeFactory[] annotationXmlChildren =
            {
                MSpace, MPrescripts, NoneElement, MAlignMark, MAlignGroup, MGlyph, Sep, Integers, Reals,
                Rationals, NaturalNumbers, Complexes, Primes, ExponentialE, ImaginaryI, NotANumber, True,
                False, EmptySet, Pi, EulerGamma, Infinity, Inverse, Domain, Codomain, Image, Ident, Compose,
                Exp, Abs, Arg, Real, Imaginary, Conjugate, Factorial, Floor, Ceiling, Minus, Quotient, Divide,
                Power, Rem, Plus, Max, Min, Times, Gcd, Lcm, Root, Exists, ForAll, And, Or, Xor, Not, Implies,
                Divergence, Grad, Curl, Laplacian, Log, Int, Diff, PartialDiff, Ln, Card, SetDiff, Union,
                Intersect, CartesianProduct, Sum, Product, Limit, Sin, Cos, Tan, Sec, Csc, Cot, Sinh, Cosh,
                Tanh, Sech, Csch, Coth, ArcSin, ArcCos, ArcTan, ArcCosh, ArcCot, ArcCoth, ArcCsc, ArcCsch,
                ArcSec, ArcSech, ArcSinh, ArcTanh, Mean, Sdev, Variance, Median, Mode, Moment, Determinant,
                Transpose, VectorProduct, ScalarProduct, OuterProduct, Selector, Neq, FactorOf, Eq,
                Equivalent, Approx, Gt, Lt, Geq, Leq, In, NotIn, NotSubset, NotPrSubset, Subset, PrSubset,
                TendsTo, Ci, CSymbol, Cn, Apply, Reln, Lambda, Condition, Declare, Semantics, Annotation,
                Interval, Set, List, Vector, Matrix, MatrixRow, Piece, Otherwise, Fn, LowLimit, UpLimit, BVar,
                Degree, LogBase, MomentAbout, DomainOfApplication, MStyle, MError, MPhantom, MRow, MFrac,
                MSqrt, MEnclose, MRoot, MSub, MSup, MSubSup, MMultiScripts, MUnder, MOver, MUnderOver, MTable,
                MTr, MLabeledTr, MTd, MAction, MFenced, MPadded, Mi, Mn, Mo, MText, Ms, Math, AnnotationXml,
                Piecewise
            };

            // AddChildren, like AddAttributes, receives an object array that mixes whole arrays
            // and single factories; the nested arrays are passed as is.
            Ci.AddChildren(new object[] { textChildren, presentationChildren });
            CSymbol.AddChildren(new object[] { textChildren, presentationChildren });
            // Cn inserts Sep between the text and presentation lists. Ci and CSymbol do not accept
            // Sep.
            Cn.AddChildren(new object[] { textChildren, Sep, presentationChildren });
            // The same contentChildren array instance goes to 21 containers, from Apply to
            // DomainOfApplication.
            Apply.AddChildren(contentChildren);
            Reln.AddChildren(contentChildren);
            Lambda.AddChildren(contentChildren);
            Condition.AddChildren(contentChildren);
            Declare.AddChildren(contentChildren);
            // Semantics uses semanticsChildren, not contentChildren, so unlike Apply it accepts
            // presentation elements too.
            Semantics.AddChildren(semanticsChildren);
            Annotation.AddChildren(annotationChildren);
            Interval.AddChildren(contentChildren);
            Set.AddChildren(contentChildren);
            List.AddChildren(contentChildren);
            Vector.AddChildren(contentChildren);
            Matrix.AddChildren(contentChildren);
            MatrixRow.AddChildren(contentChildren);
            Piece.AddChildren(contentChildren);
            Otherwise.AddChildren(contentChildren);
            Fn.AddChildren(contentChildren);
            LowLimit.AddChildren(contentChildren);
            UpLimit.AddChildren(contentChildren);
            BVar.AddChildren(contentChildren);
            Degree.AddChildren(contentChildren);
            LogBase.AddChildren(contentChildren);
            MomentAbout.AddChildren(contentChildren);
            DomainOfApplication.AddChildren(contentChildren);
            // The 18 presentation containers from MStyle through MPadded share this one
            // layoutChildren array. MMultiScripts uses its own copy.
            MStyle.AddChildren(layoutChildren);
            MError.AddChildren(layoutChildren);
            MPhantom.AddChildren(layoutChildren);
            MRow.AddChildren(layoutChildren);
            MFrac.AddChildren(layoutChildren);
            MSqrt.AddChildren(layoutChildren);
            MEnclose.AddChildren(layoutChildren);
            MRoot.AddChildren(layoutChildren);
            MSub.AddChildren(layoutChildren);
            MSup.AddChildren(layoutChildren);
            MSubSup.AddChildren(layoutChildren);
            // The separate list keeps MMultiScripts independent of the shared layout array,
            // although the two hold the same entries, including MPrescripts.
            MMultiScripts.AddChildren(multiScriptsChildren);
            MUnder.AddChildren(layoutChildren);
            MOver.AddChildren(layoutChildren);
            MUnderOver.AddChildren(layoutChildren);
            // The table chain is MTable, then MTr or MLabeledTr, then MTd. Markup such as mtable,
            // mtr, mtd, mi nests along exactly these four links.
            MTable.AddChildren(tableRows);
            MTr.AddChildren(tableCells);
            MLabeledTr.AddChildren(tableCells);
            MTd.AddChildren(layoutChildren);
            MAction.AddChildren(layoutChildren);
            MFenced.AddChildren(layoutChildren);
            MPadded.AddChildren(layoutChildren);
            // Token elements accept text, MGlyph and MAlignMark only, so a nested MRow inside Mi
            // is not in Mi's list.
            Mi.AddChildren(new object[] { textChildren, MAlignMark });
            Mn.AddChildren(new object[] { textChildren, MAlignMark });
            Mo.AddChildren(new object[] { textChildren, MAlignMark });
            MText.AddChildren(new object[] { textChildren, MAlignMark });
            Ms.AddChildren(new object[] { textChildren, MAlignMark });
            // Math is the element MathDefinition returns. This call sets what may appear at the
            // top level.
            Math.AddChildren(mathChildren);
            AnnotationXml.AddChildren(annotationXmlChildren);
            // The one AddChildren call typed as ElementDefinition[], which shows NodeFactory
            // converts to ElementDefinition. Piecewise accepts only Piece and Otherwise.
            Piecewise.AddChildren(new ElementDefinition[] { Piece, Otherwise });
        }

        /// <summary>
        /// The public way to reach the schema: it returns the Math factory as an ElementDefinition.
        /// Callers start from it and follow each element's child lists.
        /// </summary>
        public ElementDefinition MathDefinition
        {
            get { return Math; }
        }

        /// <summary>
        /// Builds the three-part attribute list used by most content elements: the shared group,
        /// then DefinitionUrl, then Encoding. It reads those two fields when called, so it must run
        /// after they are assigned. A call before that would embed nulls. Each call returns a new
        /// object array but reuses the same common array.
        /// </summary>
        private object[] ContentAttributes(CssValueParser[] common)
        {
            return new object[] { common, DefinitionUrl, Encoding };
        }

        /// <summary>
        /// Returns a new array on each call, listing the presentation elements, MPrescripts and
        /// NoneElement. It reads factory fields, so it must run after they are all created. Because
        /// each call makes a fresh array, layoutChildren and multiScriptsChildren are separate
        /// objects with equal contents.
        /// </summary>
        private NodeFactory[] CreateLayoutChildren()
        {
            return new NodeFactory[]
            {
                MAction, MAlignGroup, MAlignMark, MEnclose, MError, MFenced, MFrac, Mi, MMultiScripts, Mn,
                Mo, MOver, MPadded, MPhantom, MPrescripts, MRoot, MRow, Ms, MSpace, MSqrt, MStyle, MSub,
                MSubSup, MSup, MTable, MText, MUnder, MUnderOver, NoneElement
            };
        }
    }
}
