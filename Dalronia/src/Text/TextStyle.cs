/*
 * Holds the resolved formatting of a run of text and builds such values from XML attributes: a
 * font descriptor, size, line height, four direction fields, decoration, line flags, a
 * HyphenationPattern and a scalar range (Data). TextStyleBuilder derives from TextStyle and owns
 * mutable descriptor and scalar builders. Callers usually call InheritFrom on a node, then
 * ApplyAttributes, then Create. Create snapshots the current values into a TextStyle, or returns
 * an equal one already stored in the shared set, and then resets the builder to Base. Attribute
 * values of type 0 are taken from Parent, which is the override style when one is assigned and
 * Base otherwise. Field-based Equals and GetHashCode let equal styles be shared through that set.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dalronia.Fonts;
using Dalronia.Collections;
using Dalronia.Publisher;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publisher.Configuration;


namespace Dalronia.Text
{
    /// <summary>
    /// Parsed fonts settings.</summary>
    internal class TextStyle: IEquatable<TextStyle>
    {
        /// <summary>
        /// Only the builder's setters, the builder's Set and the copy constructor write these
        /// fields; the base type exposes them through read-only properties.
        /// </summary>
        BreakClass _direction;
        ScriptClass _baselineShift;
        bool _fontKerning;
        CaseMode _fontVariant;
        readonly FontDescriptor _fontDescriptor;
        private double _fontSize;
        private readonly FuzzyValue.Scalar _textIndent;
        private HyphenationPattern _partiationHyphens;
        private LineFlags _flags;
        /// <summary>
        /// NaN until a line height is set. ApplyLineHeight type 1 also stores NaN, and Equals
        /// compares this field with Double.Equals so two NaN values still match.
        /// </summary>
        private double _lineHeight = Double.NaN;
        /// <summary>
        /// Starts true; in this file only Set and the copy constructor change it, because no
        /// attribute handler writes UsesDefaultLineHeight.
        /// </summary>
        private bool _lineHeightNormal = true;
        private bool _arcScaleToHeight;

        /// <summary>
        /// Used by TextStyleBuilder, which passes builder instances here so that its FontDescriptor
        /// and Data properties can cast them back; every other field stays at its default until the
        /// builder's Reset runs.
        /// </summary>
        private TextStyle(FuzzyValue.Scalar _textIndent, FontDescriptor _fontDescriptor)
        {
            this._textIndent = _textIndent;
            this._fontDescriptor = _fontDescriptor;
        }

        /// <summary>
        /// Leaves the scalar null and all other fields at their defaults; GetHashCode checks
        /// _textIndent for null before hashing it.
        /// </summary>
        public TextStyle(FontDescriptor _fontDescriptor, double _fontSize)
        {
            this._fontDescriptor = _fontDescriptor;
            this._fontSize = _fontSize;
        }

        /// <summary>
        /// Snapshot constructor called by Create: copies every plain field from the builder but
        /// stores the descriptor and scalar objects returned by the builders' Create calls instead
        /// of the builder instances themselves.
        /// </summary>
        private TextStyle(
            TextStyle src, 
            FuzzyValue.Scalar _textIndent, 
            FontDescriptor _fontDescriptor)
        {
            _direction = src._direction;
            _baselineShift = src._baselineShift;
            _fontKerning = src._fontKerning;
            _fontVariant = src._fontVariant;
            this._fontDescriptor = _fontDescriptor;
            _fontSize = src._fontSize;
            _lineHeight = src._lineHeight;
            _lineHeightNormal = src._lineHeightNormal;
            _arcScaleToHeight = src._arcScaleToHeight;

            this._textIndent = _textIndent;
            _partiationHyphens = src._partiationHyphens;
            _flags = src._flags;
        }

        /// <summary>
        /// Compared by reference in Equals and left out of GetHashCode.
        /// </summary>
        public HyphenationPattern Shadow
        {
            get { return _partiationHyphens; }
        }

        public LineFlags Flags
        {
            get { return _flags; }
        }

        public BreakClass Justification
        {
            get { return _direction; }
        }

        public ScriptClass Spacing
        {
            get { return _baselineShift; }
        }

        public bool IsSpaced
        {
            get { return _fontKerning; }
        }

        public CaseMode Decoration
        {
            get { return _fontVariant; }
        }

        public Fonts.FontDescriptor FontDescriptor
        {
            get { return _fontDescriptor; }
        }

        /// <summary>
        /// The only property with a setter on the base type itself.
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        public bool UsesDefaultLineHeight
        {
            get { return _lineHeightNormal; }
        }

        public double LineHeight
        {
            get { return _lineHeight; }
        }

        public bool IsPositioned
        {
            get { return _arcScaleToHeight; }
        }

        public FuzzyValue.Scalar Data
        {
            get { return _textIndent; }
        }

        /// <summary>
        /// Determines whether the specified <see cref="TextStyle"/> is equal to the current <see cref="TextStyle"/>.</summary>
        /// <returns>
        /// true if the specified <see cref="T:TextStyle"/> is equal to the current <see cref="T:Object"/>; otherwise, false.</returns>
        /// <param name="other">The <see cref="TextStyle"/> to compare with the current <see cref="TextStyle"/>.</param>
        public bool Equals(TextStyle other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Compares every field, the pattern by reference only. Line height uses Double.Equals
            // so NaN equals NaN, which keeps two styles with an unset line height equal; font size
            // is compared with ==.
            return
                other._direction == _direction &&
                other._baselineShift == _baselineShift &&
                other._fontKerning == _fontKerning &&
                other._fontVariant == _fontVariant &&
                CommonUtilities.Equals<FontDescriptor>(other._fontDescriptor, _fontDescriptor) &&
                other._fontSize == _fontSize &&
                other._lineHeight.Equals(_lineHeight) &&
                other._lineHeightNormal == _lineHeightNormal &&
                other._arcScaleToHeight == _arcScaleToHeight &&
                CommonUtilities.Equals<FuzzyValue.Scalar>(other._textIndent, _textIndent) &&
                ReferenceEquals(other._partiationHyphens, _partiationHyphens) &&
                other._flags == _flags;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:Object"/> is equal to the current <see cref="TextStyle"/>.</summary>
        /// <returns>
        /// true if the specified <see cref="T:Object"/> is equal to the current <see cref="T:Object"/>; otherwise, false.</returns>
        /// <param name="obj">The <see cref="T:Object"/> to compare with the current <see cref="T:Object"/>.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An object that is not a TextStyle becomes null through the as cast and so compares
            // unequal.
            return Equals(obj as TextStyle);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:Object"/>.</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor chain wrap on overflow instead of throwing
            // inside a checked context.
            unchecked
            {
                // Each field is folded in as result*397 XOR field; for example, direction 1 and
                // baseline shift 2 give (1*397)^2 = 399 after the second step. Leaving out the
                // pattern stays consistent with Equals, since equal styles still hash equally.
                int result = (int)_direction;
                result = (result * 397) ^ (int)_baselineShift;
                result = (result * 397) ^ (_fontKerning ? 1 : 0);
                result = (result * 397) ^ (int)_fontVariant;
                result = (result * 397) ^ (_fontDescriptor != null ? _fontDescriptor.GetHashCode() : 0);
                result = (result * 397) ^ _fontSize.GetHashCode();
                result = (result * 397) ^ _lineHeight.GetHashCode();
                result = (result * 397) ^ (_lineHeightNormal ? 1 : 0);
                result = (result * 397) ^ (_arcScaleToHeight ? 1 : 0);
                result = (result * 397) ^ (_textIndent != null ? _textIndent.GetHashCode() : 0);
                result = (result * 397) ^ (int)_flags;
                return result;
            }
        }

        /// <summary>
        /// Mutable class <see cref="TextStyle"/>.</summary>
        public class TextStyleBuilder: TextStyle, IAttributeResolver
        {
            /// <summary>
            /// Shared store of created styles; each entry's value counts how often Create handed
            /// that style out. When null, Create builds a new object every time.
            /// </summary>
            readonly Collections.Set<TextStyle> set;
            TextStyle _defaultValues;
            /// <summary>
            /// Extra handlers by attribute hash. ApplyAttributes consults them only for hashes its
            /// own switch does not match.
            /// </summary>
            readonly ChainedDictionary<int, AttributeHandler> _handlers
                = new ChainedDictionary<int, AttributeHandler>();
            IAttributeResolver _resolver;
            /// <summary>
            /// When non-null this replaces Base as Parent; see the Parent property.
            /// </summary>
            internal TextStyle overrideStyle;
            /// <summary>
            /// Pixel factor: GetUnitScale returns it for pixels, and ApplyFontSize passes it to
            /// LengthResolver.
            /// </summary>
            private readonly double _fontSizeCoeif;
            private readonly FontsSettings _fontsSettings;

            /// <summary>
            /// Multiplier for normal line heights in ApplyLineHeightRange: with 1.2 and a font size
            /// of 10, the stored value is 12.
            /// </summary>
            private double _normalLineHeightCoef = 1.2;

            /// <summary>
            /// Gives the mutable descriptor and scalar builders to the base, then Reset copies Base
            /// into them so a new builder starts from the default style. With a null Base, Reset
            /// does nothing and the fields keep their type defaults.
            /// </summary>
            public TextStyleBuilder(Collections.Set<TextStyle> set, TextStyle _defaultValues,
                FuzzyValue.Scalar.ScalarBuilder _textIndent,
                FontDescriptor.FontDescriptorBuilder _fontDescriptor,
                FontsSettings _fontsSettings,
                double _fontSizeCoeif)
                : base(_textIndent, _fontDescriptor)
            {
                this.set = set;
                this._fontsSettings = _fontsSettings;
                this._fontSizeCoeif = _fontSizeCoeif;
                this._defaultValues = _defaultValues;
                Reset();
            }

            /// <summary>
            /// Resolver of attribute values.</summary>
            public IAttributeResolver Resolver
            {
                // Assigned after construction; ApplyFontSize wraps it in a LengthResolver as the
                // fallback for units that LengthResolver does not scale itself.
                get { return _resolver; }
                set { _resolver = value; }
            }

            /// <summary>
            /// Register the handler for the specified XML attribute.</summary>
            /// <param name="name">
            /// XML attribute name.</param>
            /// <param name="processing">
            /// Function to process the attribute.</param>
            public void RegisterAttributeHandler(int name, AttributeHandler processing)
            {
                AttributeHandler old;
                // A second registration for the same hash is combined into a multicast delegate,
                // so both handlers run in registration order.
                if (!_handlers.TryGetValue(name, out old)) {
                    _handlers.Add(name, processing);
                } else {
                    _handlers[name] += processing;
                }
            }

            /// <summary>
            /// Default font settings.</summary>
            public TextStyle Base
            {
                // A new Base takes effect at the next Reset, and as Parent whenever no override
                // style is assigned.
                get { return _defaultValues; }
                set { _defaultValues = value; }
            }

            /// <summary>
            /// These builder properties hide the read-only base properties of the same name and add
            /// setters over the same fields.
            /// </summary>
            public BreakClass Justification
            {
                get { return _direction; }
                set { _direction = value; }
            }

            public ScriptClass Spacing
            {
                get { return _baselineShift; }
                set { _baselineShift = value; }
            }

            public bool IsSpaced
            {
                get { return _fontKerning; }
                set { _fontKerning = value; }
            }

            public CaseMode Decoration
            {
                get { return _fontVariant; }
                set { _fontVariant = value; }
            }

            public FontDescriptor.FontDescriptorBuilder FontDescriptor
            {
                // The cast holds because the constructor passed a FontDescriptorBuilder to the
                // base, and Set copies into that object instead of replacing it.
                get { return (FontDescriptor.FontDescriptorBuilder) _fontDescriptor; }
            }

            public HyphenationPattern Shadow
            {
                get { return _partiationHyphens; }
                set { _partiationHyphens = value; }
            }

            public double FontSize
            {
                get { return _fontSize; }
                set { _fontSize = value; }
            }

            public double LineHeight
            {
                get { return _lineHeight; }
                set { _lineHeight = value; }
            }

            public bool UsesDefaultLineHeight
            {
                get { return _lineHeightNormal; }
                set { _lineHeightNormal = value; }
            }

            public bool IsPositioned
            {
                get { return _arcScaleToHeight; }
                set { _arcScaleToHeight = value; }
            }

            public LineFlags Flags
            {
                get { return _flags; }
                set { _flags = value; }
            }

            public FuzzyValue.Scalar.ScalarBuilder Data
            {
                // Same reasoning as FontDescriptor: the base received a ScalarBuilder from the
                // constructor.
                get { return (FuzzyValue.Scalar.ScalarBuilder) _textIndent; }
            }

            /// <summary>
            /// Set the values of the style object to the corresponding 
            /// fields of style parameter.</summary>
            public void Set(TextStyle src, int _zero)
            {
                // A null source leaves every field unchanged, which is why Reset does nothing when
                // Base is null.
                if (src == null) return;
                _direction = src._direction;
                _baselineShift = src._baselineShift;
                _fontKerning = src._fontKerning;
                _fontVariant = src._fontVariant;
                // The descriptor and scalar are copied into this builder's own builder objects
                // through their Set methods, not replaced, so the casts in FontDescriptor and Data
                // keep holding.
                FontDescriptor.Set(src._fontDescriptor);
                _fontSize = src._fontSize;
                _lineHeight = src._lineHeight;
                _lineHeightNormal = src._lineHeightNormal;
                _arcScaleToHeight = src._arcScaleToHeight;
                _flags = src._flags;
                Data.Set(src._textIndent, 0);
                _partiationHyphens = src._partiationHyphens;
            }

            /// <summary>
            /// Set all to default values.</summary>
            public void Reset()
            {
                Set(_defaultValues, 0);
            }

            /// <summary>
            /// Add to the set of styles a style with current values 
            /// of the parameters. Return value - created style.</summary>
            public TextStyle Create()
            {
                TextStyle result;
                // With a set, the builder itself is the lookup key: it is a TextStyle, so it is
                // matched field by field against stored styles before any snapshot is made.
                if (set != null) {
                    int hash_code = set.GetHashCode(this);
                    int position = set.FindEntry(this, hash_code);
                    // -1 means no equal style is stored, so a snapshot is built and inserted with
                    // a count of 1. Otherwise the stored instance is returned and its count
                    // raised, so equal requests share one object.
                    if (position == -1) {
                        result = new TextStyle(this,
                            Data.Create(),
                            FontDescriptor.Create());
                        set.Insert(hash_code, result, 1);
                    } else {
                        result = set.Entries[position].Key;
                        set.Entries[position].value ++;
                    }
                } else {
                    result = new TextStyle(this,
                        Data.Create(),
                        FontDescriptor.Create());
                }
                // Reset runs on both paths. After Create the builder holds Base again, and the
                // next style must be inherited and built anew.
                Reset();
                return result;
            }

            /// <summary>
            /// Takes the inherited values from the parent style.</summary>
            public void InheritFrom(IXmlNode node)
            {
                // When the node is null or the bit with value 4 of Depth is clear, everything is
                // copied from Parent, including Data and UsesDefaultLineHeight. Otherwise only the
                // subset copied by CopyInheritedSettings is taken, and the rest keeps its current
                // value.
                if (node == null || (node.Depth & 4) == 0) {
                    Set(Parent, 0);
                    return;
                }
                CopyInheritedSettings(Parent);
            }

            /// <summary>
            /// Parsing attributes</summary>
            public void ApplyAttributes(IXmlNode node)
            {
                // Same Depth test as InheritFrom: without the bit with value 4, no attribute is
                // applied at all.
                if (node == null || (node.Depth & 4) == 0) return;

                // These three collect the line-height range from several attributes. They are
                // applied only after the loop, once the font size has its final value.
                IAttributeValue Width_dependent_nested_style = null;
                IAttributeValue Height_dependent_nested_style = null;
                IAttributeValue max = null;
                // Definition of the last range attribute seen; ApplyLineHeightRange uses it to
                // resolve values of type 0.
                AttributeDefinition srct = null;

                // Attributes are applied in their enumeration order, so a later one overwrites an
                // earlier one; hash 3054 after 3057, for example, replaces the value 3057 stored.
                foreach (var i in node.Attributes) {
                    switch (i.Key.Hash) {
                        // Shorthand: it may reset the font settings and fill all three range
                        // values through the ref parameters, but it does not update srct.
                        case 2164:
                            ApplyAttributeGroup(i.Value,
                                ref Width_dependent_nested_style,
                                ref Height_dependent_nested_style,
                                ref max);
                            break;
                        // One attribute supplies the same value for all three range bounds.
                        case 3054: Width_dependent_nested_style = Height_dependent_nested_style = max = i.Value;
                            srct = i.Key; break;
                        case 3057: Width_dependent_nested_style = i.Value; srct = i.Key; break;
                        case 3058: Height_dependent_nested_style = i.Value; srct = i.Key; break;
                        case 3056: max = i.Value; srct = i.Key; break;

                        case 5478: OnAttach(i.Value); break; // parameter "FLAGS"
                        case 2213: ApplyFontStyle(i.Value); break; //параметр "font-style"
                        case 2220: ApplyFontVariant(i.Value); break; //параметр "font-variant"
                        case 2222: ApplyFontWeight(i.Value); break; //параметр "font-weight"
                        case 2203: ApplyFontSize(i.Value); break; //параметр "font-size"
                        case 2204: ApplyLineHeight(i.Value); break; //параметр "line-height"
                        case 2181: ApplyFontFamilies(i.Value); break; //параметр "font-family"
                        case 5989: ApplyDirection(i.Value); break;
                        case 5527: ApplyBaselineShift(i.Value); break; //параметр "baseline-shift"
                        // Matched and ignored, so a handler registered for this hash is never
                        // called.
                        case 4990: break;

                        default:
                            AttributeHandler handler;
                            // Any other hash goes to a registered handler; with none registered,
                            // the attribute is skipped without error.
                            if (_handlers.TryGetValue(i.Key.Hash, out handler)) {
                                handler(this, i, node);
                            }
                            break;
                    }
                }
                // Always called, even with no range attribute present, because that case stores
                // the normal line height computed from the final font size.
                ApplyLineHeightRange(
                     Width_dependent_nested_style,
                     Height_dependent_nested_style,
                     max, node, srct);
            }

            /// <summary>
            /// Replacing font settings from style <see cref="TextStyle"/> 
            /// <paramref name="src"/> in <see cref="TextStyle.TextStyleBuilder"/>.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void CopyFontSettings(TextStyle src)
            {
                // Copies only the descriptor, size and line height. Inheritance and the font
                // shorthand both use it.
                FontDescriptor.Set(src.FontDescriptor);
                FontSize = src.FontSize;
                LineHeight = src.LineHeight;
            }

            /// <summary>
            /// Replacing direction settings from a style <see cref="TextStyle"/> 
            /// <paramref name="src"/> in <see cref="Dalronia.Text.TextStyle.TextStyleBuilder"/>.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void CopyDirectionSettings(TextStyle src)
            {
                // The four direction fields are copied together, matching the way ApplyDirection
                // always sets them as a group.
                IsPositioned = src.IsPositioned;
                IsSpaced = src.IsSpaced;
                Justification = src.Justification;
                Spacing = src.Spacing;
            }

            /// <summary>
            /// Replacing flags from style <see cref="TextStyle"/> 
            /// <paramref name="src"/> in <see cref="Dalronia.Text.TextStyle.TextStyleBuilder"/>.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void CopyFlags(TextStyle src)
            {
                Flags = src.Flags;
            }

            /// <summary>
            /// Replacing parameters from style <see cref="TextStyle"/> 
            /// <paramref name="src"/> in <see cref="Dalronia.Text.TextStyle.TextStyleBuilder"/>.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void CopyInheritedSettings(TextStyle src)
            {
                // Takes the inherited subset: font settings, direction settings, flags, decoration
                // and shadow. Data and UsesDefaultLineHeight are not copied.
                CopyFontSettings(src);
                CopyDirectionSettings(src);
                CopyFlags(src);
                Decoration = src.Decoration;
                Shadow = src.Shadow;
            }

            /// <summary>
            /// Font style which sets other styles..</summary>
            public TextStyle Parent
            {
                // Falls back to Base when no override is assigned; assigning null restores that
                // fallback.
                get { return overrideStyle ?? _defaultValues; }
                set { overrideStyle = value; }
            }

            /// <summary>
            /// Processing the shorthand font attribute.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyAttributeGroup(IAttributeValue attribute, 
                        ref IAttributeValue min,
                        ref IAttributeValue mid,
                        ref IAttributeValue max)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Types 0 to 6 only reset the font settings to Parent's. Types not listed
                    // leave the style unchanged.
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        CopyFontSettings(Parent);
                        break;

                    // Type -6 is the grouped form. The font settings start from Base, not from
                    // Parent, before the six children are applied. The children must keep the
                    // order style, variant, weight, size, line-height, family.
                    case -6:
                        CopyFontSettings(_defaultValues);
                        // A null child leaves the Base value in place, because each Apply method
                        // returns on null.
                        ApplyFontStyle(((ListAttribute) attribute).Children[0]);
                        ApplyFontVariant(((ListAttribute) attribute).Children[1]);
                        ApplyFontWeight(((ListAttribute) attribute).Children[2]);
                        ApplyFontSize(((ListAttribute) attribute).Children[3]);
                        // The line-height child is not applied here. It goes back through the ref
                        // parameters so that ApplyAttributes applies it as the range after all
                        // attributes.
                        min = mid = max
                            = ((ListAttribute) attribute).Children[4];
                        ApplyFontFamilies(((ListAttribute) attribute).Children[5]);
                        break;
                }
            }

            public void OnAttach(IAttributeValue attribute)
            {
                // Only a multiple value of type -5 is read; anything else leaves Flags unchanged.
                // Children apply in order, so [type 2, type 1] ends with all four flags clear,
                // while [type 1, type 2] ends with only Flag1 set.
                if (attribute != null && attribute.Type == -5) {
                    MultipleAttribute attr = (MultipleAttribute) attribute;
                    foreach (IAttributeValue a in attr.Children) {
                        switch (a.Type) {
                            // Type 1 clears all four flags. Each even type sets one flag, and the
                            // odd type after it clears that same flag.
                            case 1: Flags &= ~(LineFlags.Flag1 | LineFlags.Flag2 | LineFlags.Flag3 | LineFlags.Flag4); break;
                            case 2: Flags |= LineFlags.Flag1; break;
                            case 3: Flags &= ~LineFlags.Flag1; break;
                            case 4: Flags |= LineFlags.Flag3; break;
                            case 5: Flags &= ~LineFlags.Flag3; break;
                            case 6: Flags |= LineFlags.Flag2; break;
                            case 7: Flags &= ~LineFlags.Flag2; break;
                            case 8: Flags |= LineFlags.Flag4; break;
                            case 9: Flags &= ~LineFlags.Flag4; break;
                        }
                    }
                }
            }

            /// <summary>
            /// Handling attribute "font-size".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyFontSize(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Types 1 to 7 step geometrically around DefaultFontSize: with size 12 and
                    // scale 1.2, type 1 gives 12/1.728 ≈ 6.94, type 4 gives 12 and type 7 gives
                    // 20.736.
                    case 1:
                        FontSize = _fontsSettings.DefaultFontSize/
                            Math.Pow(_fontsSettings.DefaultFontSizeScale, 3);
                        break;
                    case 2:
                        FontSize = _fontsSettings.DefaultFontSize/
                            Math.Pow(_fontsSettings.DefaultFontSizeScale, 2);
                        break;
                    case 3:
                        FontSize = _fontsSettings.DefaultFontSize/
                            _fontsSettings.DefaultFontSizeScale;
                        break;
                    case 4:
                        FontSize = _fontsSettings.DefaultFontSize;
                        break;
                    case 5:
                        FontSize = _fontsSettings.DefaultFontSize*
                            _fontsSettings.DefaultFontSizeScale;
                        break;
                    case 6:
                        FontSize = _fontsSettings.DefaultFontSize*
                            Math.Pow(_fontsSettings.DefaultFontSizeScale, 2);
                        break;
                    case 7:
                        FontSize = _fontsSettings.DefaultFontSize*
                            Math.Pow(_fontsSettings.DefaultFontSizeScale, 3);
                        break;
                    case 8:
                        // Types 8 and 9 scale from Parent's size instead of the default: with a
                        // parent size of 10 and scale 1.2 they give 12 and about 8.33.
                        FontSize = Parent.FontSize*
                            _fontsSettings.DefaultFontSizeScale;
                        break;
                    case 9:
                        FontSize = Parent.FontSize/
                            _fontsSettings.DefaultFontSizeScale;
                        break;
                    case 0:
                        FontSize = Parent.FontSize;
                        break;
                    case -1: {
                        // Lengths resolve through LengthResolver with Parent as context, so em and
                        // Percent2 scale by the parent's font size, and plain numbers and pixels
                        // by the pixel factor.
                        double value = ((LengthAttribute) attribute).GetLength(
                            AttributeKind.Percent, 
                            new LengthResolver(_fontSizeCoeif, _resolver), 
                            Parent);
                        // Only positive results are kept; zero, negative values and NaN leave the
                        // current size.
                        if (value > 0) FontSize = value;
                    }
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "font-style".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyFontStyle(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    case 1:
                        FontDescriptor.Style = Fonts.FontStyle.Normal;
                        break;
                    case 2:
                        FontDescriptor.Style = Fonts.FontStyle.Oblique;
                        break;
                    case 3:
                        FontDescriptor.Style = Fonts.FontStyle.Italic;
                        break;
                    case 4:
                        FontDescriptor.Style = Fonts.FontStyle.ReverseOblique;
                        break;
                    // Type 0 copies Parent's style; unlisted types leave the descriptor unchanged.
                    case 0:
                        FontDescriptor.Style = Parent.FontDescriptor.Style;
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "font-variant".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyFontVariant(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    case 1:
                        FontDescriptor.Stretch2 = Fonts.Hinting.Normal;
                        break;
                    case 2:
                        FontDescriptor.Stretch2 = Fonts.Hinting.SmallCaps;
                        break;
                    // Type 0 copies Parent's value; other unlisted types are ignored.
                    case 0:
                        FontDescriptor.Stretch2 = Parent.FontDescriptor.Stretch2;
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "font-weight".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyFontWeight(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Keywords map to 400 and 700. Types 3 and 4 step from the parent's weight,
                    // not from the current one.
                    case 2:
                        FontDescriptor.Weight = 700;
                        break;
                    case 1:
                        FontDescriptor.Weight = 400;
                        break;
                    case 4:
                        FontDescriptor.Weight = Fonts.FontWeight.Lighter(
                            Parent.FontDescriptor.Weight);
                        break;
                    case 3:
                        FontDescriptor.Weight = Fonts.FontWeight.Bolder(
                            Parent.FontDescriptor.Weight);
                        break;
                    case 0:
                        FontDescriptor.Weight = Parent.FontDescriptor.Weight;
                        break;
                    case -3:
                        int value = ((IntegerAttribute) attribute).Value;
                        // Numeric weights are accepted only as multiples of 100 from 100 to 900:
                        // 600 is stored, while 450 or 1000 leave the weight unchanged.
                        if (value % 100 == 0 && value >= 100 && value <= 900) {
                            FontDescriptor.Weight = value;
                        }
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "font-family".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public void ApplyFontFamilies(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    case -6:
                        // The families are cleared first, so the list replaces the inherited
                        // families instead of extending them, even when none of its children is
                        // recognized.
                        FontDescriptor.Families.Reset();
                        ListAttribute group = (ListAttribute) attribute;
                        foreach (IAttributeValue a in group.Children) {
                            switch (a.Type) {
                                case 1
                                    : FontDescriptor.Families.Add(FontFlags.Serif); break;
                                case 2
                                    : FontDescriptor.Families.Add(FontFlags.SansSerif); break;
                                case 5
                                    : FontDescriptor.Families.Add(FontFlags.Monospace); break;
                                case 4
                                    : FontDescriptor.Families.Add(FontFlags.Fantasy); break;
                                case 3
                                    : FontDescriptor.Families.Add(FontFlags.Cursive); break;
                                // Type -2 is a named family, added by its string form; children of
                                // any other type are skipped.
                                case -2
                                    : FontDescriptor.Families.Add(a.ToString());
                                    break;
                            }
                        }
                        break;
                    case 0:
                        // Copies Parent's families into this descriptor's own family collection.
                        FontDescriptor.Families.Set(Parent.FontDescriptor.Families);
                        break;
                }
            }

            /// <summary>
            /// Coefficient of change of line height for value "normal" (1.2 by default).</summary>
            public double LineHeightNormal
            {
                get { return _normalLineHeightCoef; }
                // A new value is used from the next ApplyAttributes on; values already stored in
                // Data are not recomputed.
                set { _normalLineHeightCoef = value; }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void ApplyLineHeightRange
                (IAttributeValue min,
                 IAttributeValue mid,
                 IAttributeValue max, 
                 IXmlNode node, AttributeDefinition definition)
            {
                // With no range value present, all three bounds get the normal line height, for
                // example 1.2 × 10 = 12.
                if (min == null && mid == null && max == null) {
                    Data.Data.Set(_normalLineHeightCoef*FontSize, true, true, true, 1);
                    return;
                }

                bool unresolved = false;

                if (min!=null)
                    switch (min.Type) {
                        case 0:
                            // A type 0 value is replaced by the value the definition yields for
                            // this node and is applied on the repeat pass below.
                            min = definition.GetAttribute(node, min);
                            unresolved = true;
                            break;

                        case 1:
                            // Type 1 uses the normal multiplier with the current font size.
                            Data.Data.SetMin(_normalLineHeightCoef*FontSize, 1);
                            break;

                        case -1:
                            // Resolved with this builder as resolver and LengthContext.Self, so
                            // Convert scales em and percent by this style's own font size. A NaN
                            // result leaves the bound unchanged.
                            double minValue = ((LengthAttribute)min).GetLength(AttributeKind.Percent,  this, LengthContext.Self);
                            if (!Double.IsNaN(minValue))
                                Data.Data.SetMin(minValue, 1);
                            break;
                    }

                if (mid != null)
                    switch (mid.Type) {
                        case 0:
                            mid = definition.GetAttribute(node, mid);
                            unresolved = true;
                            break;

                        case 1:
                            Data.Data.SetMid(_normalLineHeightCoef*FontSize, 1);
                            break;

                        case -1:
                            // Same rules as the minimum bound, applied to the middle value.
                            double defaultValue = ((LengthAttribute) mid).GetLength(AttributeKind.Percent, 
                                this, LengthContext.Self);
                            if (!Double.IsNaN(defaultValue))
                                Data.Data.SetMid(defaultValue, 1);
                            break;
                    }

                if (max != null)
                    switch (max.Type) {
                        case 0:
                            max = definition.GetAttribute(node, max);
                            unresolved = true;
                            break;

                        case 1:
                            Data.Data.SetMax(_normalLineHeightCoef*FontSize, 1);
                            break;

                        case -1:
                            // Same rules as the minimum bound, applied to the maximum.
                            double maxValue = ((LengthAttribute) max).GetLength(AttributeKind.Percent, 
                                this, LengthContext.Self);
                            if (!Double.IsNaN(maxValue))
                                Data.Data.SetMax(maxValue, 1);
                            break;
                    }

                // Repeats only when some value had type 0, now with the resolved values in their
                // place; bounds already set in this pass are simply set again.
                if (unresolved) ApplyLineHeightRange(min, mid, max, node, definition);
            }

            /// <summary>
            /// Handling the attribute line-height.</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void ApplyLineHeight(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Type 1 stores NaN, the same value a fresh style starts with. Type 0 copies
                    // Parent's value, and lengths are read with no resolver or context.
                    case 1:
                        LineHeight = Double.NaN;
                        break;
                    case 0:
                        LineHeight = Parent.LineHeight; break;
                    case -1:
                        LineHeight = ((LengthAttribute) attribute).GetLength(AttributeKind.None, null, null);
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "font-stretch".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void ApplyFontStretch(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Keywords map to fixed percentages from 50 to 200, with 100 for type 1. Types
                    // 2 and 3 step from Parent's stretch, passed as float.
                    case 4:
                        FontDescriptor.Stretch = 50;
                        break;
                    case 5:
                        FontDescriptor.Stretch = 62.5;
                        break;
                    case 6:
                        FontDescriptor.Stretch = 75;
                        break;
                    case 7:
                        FontDescriptor.Stretch = 87.5;
                        break;
                    case 1:
                        FontDescriptor.Stretch = 100;
                        break;
                    case 8:
                        FontDescriptor.Stretch = 112.5;
                        break;
                    case 9:
                        FontDescriptor.Stretch = 125;
                        break;
                    case 10:
                        FontDescriptor.Stretch = 150;
                        break;
                    case 11:
                        FontDescriptor.Stretch = 200;
                        break;
                    case 2:
                        FontDescriptor.Stretch = FontStretch.Wider(
                            (float) Parent.FontDescriptor.Stretch);
                        break;
                    case 3:
                        FontDescriptor.Stretch = FontStretch.Narrower(
                            (float) Parent.FontDescriptor.Stretch);
                        break;
                    case 0:
                        FontDescriptor.Stretch = (float) Parent.FontDescriptor.Stretch;
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "direction".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void ApplyDirection(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    case 0:
                        CopyDirectionSettings(Parent);
                        break;
                    // Each keyword sets all four direction fields at once; types 1 and 3 differ
                    // only in IsPositioned.
                    case 1:
                        Spacing = Text.ScriptClass.LeftRight;
                        IsSpaced = true;
                        Justification = Text.BreakClass.RightLeft;
                        IsPositioned = true;
                        break;
                    case 2:
                        Spacing = Text.ScriptClass.TopBottom;
                        IsSpaced = false;
                        Justification = Text.BreakClass.TopBottom;
                        IsPositioned = false;
                        break;
                    case 3:
                        Spacing = Text.ScriptClass.LeftRight;
                        IsSpaced = true;
                        Justification = Text.BreakClass.RightLeft;
                        IsPositioned = false;
                        break;
                }
            }

            /// <summary>
            /// Handling attribute "baseline-shift".</summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private void ApplyBaselineShift(IAttributeValue attribute)
            {
                if (attribute == null) return;
                switch (attribute.Type) {
                    // Type 0 copies Parent's decoration; unlisted types leave it unchanged.
                    case 1:
                        Decoration = Text.CaseMode.Sub;
                        break;
                    case 3:
                        Decoration = Text.CaseMode.Super;
                        break;
                    case 4:
                        Decoration = Text.CaseMode.None;
                        break;
                    case 2:
                        Decoration = Text.CaseMode.Baseline;
                        break;
                    case 0:
                        Decoration = Parent.Decoration;
                        break;
                }
            }

            /// <summary>
            /// Returns the scale of the unit <paramref name="unit"/> and replaces
            /// it with <see cref="Dalronia.Xml.Attributes.AttributeKind.Percent"/>.</summary>
            private double GetUnitScale(ref AttributeKind unit)
            {
                // Each handled unit is rewritten to Percent, so the final conversion in Convert
                // starts from Percent. With font size 12, Em returns 12 and Percent2 returns 0.12;
                // other units return 1 and keep their kind.
                switch (unit) {
                    case AttributeKind.Pixel:
                        unit = AttributeKind.Percent;
                        return _fontSizeCoeif;
                    case AttributeKind.None:
                    case AttributeKind.Em:
                        unit = AttributeKind.Percent;
                        return _fontSize;
                    case AttributeKind.Percent2:
                        unit = AttributeKind.Percent;
                        return _fontSize/100;
                    default: return 1;
                }
            }

            double IAttributeResolver.Convert(AttributeKind src, AttributeKind target, object context)
            {
                double scale = 1;
                // Self is this enum's only member, so any boxed LengthContext takes the scaling
                // branch.
                LengthContext lengthContext = (LengthContext) context;

                if (lengthContext == LengthContext.Self) {
                    // The scale is source units per target unit: Em to Pixel with font size 12 and
                    // pixel factor 2 gives 12/2 = 6, after which both units are Percent.
                    scale = GetUnitScale(ref src)/GetUnitScale(ref target);
                }
                return scale*UnitMath.GetConversion(src, target);
            }

            double IAttributeResolver.ResolveLengthWithFallback(AttributeKind source,
                AttributeKind fallback, Dalronia.Xml.ArithmeticOperator attributeContext, out AttributeKind target,
                object context)
            {
                // Delegates to UnitMath and passes this builder as the resolver for any
                // conversions it needs.
                return UnitMath.ResolveConversion(source, fallback, attributeContext, out target, this, context);
            }


            IAttributeValue IAttributeResolver.ResolveFunction(IAttributeValue[] arguments,
                Tag name, object context)
            {
                // The builder evaluates no functions and returns null for every call.
                return null;
            }

            /// <summary>
            /// Resolver for font-size lengths, which must use the parent style's font size rather
            /// than this builder's; the parent arrives as the context argument.
            /// </summary>
            private class LengthResolver: IAttributeResolver
            {
                private double _pixelScale;
                private IAttributeResolver _resolver;

                public LengthResolver(double pixelScale, IAttributeResolver resolver)
                {
                    this._pixelScale = pixelScale;
                    this._resolver = resolver;
                }

                public double Convert(AttributeKind src, AttributeKind target, object context)
                {
                    // Em multiplies the context style's font size by the Percent-to-target factor,
                    // and Percent2 does the same divided by 100. None and Pixel use the pixel
                    // factor, and other units fall back to UnitMath with the wrapped resolver.
                    switch (src) {
                        case AttributeKind.Em:
                            return
                                ((TextStyle) context)._fontSize
                                * UnitMath.Convert(AttributeKind.Percent, target, null, null);
                        case AttributeKind.Percent2:
                            return (((TextStyle) context)._fontSize
                                * UnitMath.Convert(AttributeKind.Percent, target, null, null)/100);
                        case AttributeKind.None:
                        case AttributeKind.Pixel:
                            return _pixelScale
                                * UnitMath.Convert(AttributeKind.Percent, target, null, null);
                        default:
                            return UnitMath.Convert(src, target, _resolver, null);
                    }
                }

                public double ResolveLengthWithFallback(AttributeKind source,
                    AttributeKind fallback, Dalronia.Xml.ArithmeticOperator attributeContext, out AttributeKind target,
                    object context)
                {
                    // Fallback resolution ignores the context and uses the wrapped resolver.
                    return UnitMath.Convert(source, fallback, attributeContext, out target,
                                   _resolver, null);
                }

                public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name,
                    object context)
                {
                    // Functions are evaluated by UnitMath with this resolver, so lengths inside
                    // them follow the same parent-based rules.
                    return UnitMath.EvaluateFunction(arguments, name, this, context);
                }
            }
            /// <summary>
            /// Marker that ApplyLineHeightRange passes as context to select the self-relative
            /// scaling in Convert.
            /// </summary>
            enum LengthContext { Self }

            /// <summary>
            /// Handler for parse the XML attributes.</summary>
            public delegate void AttributeHandler(TextStyleBuilder builder, KeyValuePair<AttributeDefinition, IAttributeValue> attribute, IXmlNode node);
        }
    }
}
