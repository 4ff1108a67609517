/*
 * Represents one operand of a shape formula: either a built-in name or any other name that is
 * looked up when the formula is evaluated. ReadFunctionComponent scans one token; a plain number
 * becomes a NumberAttribute, and anything else becomes a WWSVariableAttribute. Names found in the
 * private table get their built-in kind, and all other names get kind Number with their text kept
 * in name. GetLength returns the fixed angle constants directly and resolves the other kinds from
 * a dictionary holding "w", "h" and named values, chosen from the resolver and parameters.
 */
using System;
using System.Collections.Generic;
using Dalronia.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Diagrams.Import.Attributes
{
    class WWSVariableAttribute : LengthAttribute
    {
        #region Consts
        
        /// <summary>
        /// Kind 0 means the name is looked up in the values dictionary; the other kinds are
        /// built-in names, and their codes are not in name order (HD3 is 36, SD16 is 37).
        /// </summary>
        public const int Number = 0;
        public const int _3CD4 = 3;
        public const int _3CD8 = 4;
        public const int _5CD8 = 5;
        public const int _7CD8 = 6;
        public const int B = 7;
        public const int CD2 = 8;
        public const int CD4 = 9;
        public const int CD8 = 10;
        public const int H = 11;
        public const int HC = 12;
        public const int HD2 = 13;
        public const int HD3 = 36;
        public const int HD4 = 14;
        public const int HD5 = 15;
        public const int HD6 = 16;
        public const int HD8 = 17;
        public const int L = 18;
        public const int LS = 19;
        public const int R = 20;
        public const int SS = 21;
        public const int SD2 = 22;
        public const int SD4 = 23;
        public const int SD6 = 24;
        public const int SD8 = 25;
        public const int SD16 = 37;
        public const int SD32 = 38;
        public const int T = 26;
        public const int VC = 27;
        public const int W = 28;
        public const int WD2 = 29;
        public const int WD3 = 30;
        public const int WD4 = 31;
        public const int WD5 = 32;
        public const int WD6 = 33;
        public const int WD8 = 34;
        public const int WD10 = 35;
        public const int WD32 = 39;
        
        #endregion

        #region Constructors

        //---------------------------------------------------------------------
        private WWSVariableAttribute(int kind, string name)
        {
            // Instances are created only by ReadFunctionComponent.
            this.kind = kind;
            this.name = name;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Maps lower-case built-in names to kinds; it is used only to classify tokens, not by
        /// ToString.
        /// </summary>
        private static readonly TagTable stringMapping = CreateStringMapping();
        internal readonly string name;
        internal readonly int kind;

        #endregion

        #region Functions

        private static TagTable CreateStringMapping()
        {
            TagTable merge = new TagTable(43, false);
            merge.RegisterTag("3cd4", _3CD4);
            merge.RegisterTag("3cd8", _3CD8);
            merge.RegisterTag("5cd8", _5CD8);
            merge.RegisterTag("7cd8", _7CD8);
            merge.RegisterTag("b", B);
            merge.RegisterTag("cd2", CD2);
            merge.RegisterTag("cd4", CD4);
            merge.RegisterTag("cd8", CD8);
            merge.RegisterTag("h", H);
            merge.RegisterTag("hc", HC);
            merge.RegisterTag("hd2", HD2);
            merge.RegisterTag("hd3", HD3);
            merge.RegisterTag("hd4", HD4);
            merge.RegisterTag("hd5", HD5);
            merge.RegisterTag("hd6", HD6);
            merge.RegisterTag("hd8", HD8);
            merge.RegisterTag("l", L);
            merge.RegisterTag("ls", LS);
            merge.RegisterTag("r", R);
            merge.RegisterTag("ss", SS);
            // The text "ssd2" through "ssd32" maps to the SD kinds.
            merge.RegisterTag("ssd2", SD2);
            merge.RegisterTag("ssd4", SD4);
            merge.RegisterTag("ssd6", SD6);
            merge.RegisterTag("ssd8", SD8);
            merge.RegisterTag("ssd16", SD16);
            merge.RegisterTag("ssd32", SD32);
            merge.RegisterTag("t", T);
            merge.RegisterTag("vc", VC);
            merge.RegisterTag("w", W);
            merge.RegisterTag("wd2", WD2);
            merge.RegisterTag("wd3", WD3);
            merge.RegisterTag("wd4", WD4);
            merge.RegisterTag("wd5", WD5);
            merge.RegisterTag("wd6", WD6);
            merge.RegisterTag("wd8", WD8);
            merge.RegisterTag("wd10", WD10);
            merge.RegisterTag("wd32", WD32);
            return merge;
        }
        //---------------------------------------------------------------------
        override public double GetLength(AttributeKind requestType, IAttributeResolver context, object parameters)
        {
            // Any request kind other than None gives NaN.
            if (requestType != AttributeKind.None)
                return double.NaN;

            // Angle constants and the zero-valued edges need no dictionary: cd2 is 10800000, cd4
            // and cd8 halve it in turn, and 3cd4, 3cd8, 5cd8 and 7cd8 are the matching multiples
            // (3 × 5400000 = 16200000); l and t are 0.
            switch (kind)
            {
                case _3CD4:
                    return 16200000.0;
                case _3CD8:
                    return 8100000.0;
                case _5CD8:
                    return 13500000.0;
                case _7CD8:
                    return 18900000.0;
                case CD2:
                    return 10800000.0;
                case CD4:
                    return 5400000.0;
                case CD8:
                    return 2700000.0;
                case L:
                case T:
                    return 0.0;
            }

            Dictionary<string, double> values = null;
            // With a ShapeConverter, parameters must be a boxed ShapeConverter.GradientAxis:
            // Horizontal reads NodeShape.GuideValues, Vertical reads NodeShape.AdjustValues, and
            // any other axis value throws ArgumentException. A parameters value of another type
            // throws at the unboxing cast.
            if (context is ShapeConverter)
            {
                ShapeConverter converter = context as ShapeConverter;
                switch ((ShapeConverter.GradientAxis)parameters)
                {
                    case ShapeConverter.GradientAxis.Horizontal:
                        values = converter.NodeShape.GuideValues;
                        break;
                    case ShapeConverter.GradientAxis.Vertical:
                        values = converter.NodeShape.AdjustValues;
                        break;
                    default:
                        throw new ArgumentException("arg");
                }
            }
            else
            {
                // Any other resolver expects the dictionary itself in parameters; any other
                // parameters value leaves values null.
                values = parameters as Dictionary<string, double>;
            }

            // Derived names read "w" and "h": b and h give h, r and w give w, hc and wd2 give w/2,
            // vc and hd2 give h/2, ls gives the larger and ss the smaller of the two, and ssdN
            // gives the smaller divided by N. With w = 22.5 and h = 30.375, ss is 22.5 and ssd4 is
            // 5.625. A key missing from the dictionary makes the Dictionary indexer throw
            // KeyNotFoundException.
            switch (kind)
            {
                // Names that are not built in resolve by their exact text.
                case Number:
                    return values[name];
                case B:
                case H:
                    return values["h"];
                case R:
                case W:
                    return values["w"];
                case HC:
                case WD2:
                    return values["w"] / 2.0;
                case HD2:
                case VC:
                    return values["h"] / 2.0;
                case HD3:
                    return values["h"] / 3.0;
                case HD4:
                    return values["h"] / 4.0;
                case HD5:
                    return values["h"] / 5.0;
                case HD6:
                    return values["h"] / 6.0;
                case HD8:
                    return values["h"] / 8.0;
                case WD3:
                    return values["w"] / 3.0;
                case WD4:
                    return values["w"] / 4.0;
                case WD5:
                    return values["w"] / 5.0;
                case WD6:
                    return values["w"] / 6.0;
                case WD8:
                    return values["w"] / 8.0;
                case WD10:
                    return values["w"] / 10.0;
                case WD32:
                    return values["w"] / 32.0;
                case LS:
                    return Math.Max(values["w"], values["h"]);
                case SS:
                    return Math.Min(values["w"], values["h"]);
                case SD2:
                    return Math.Min(values["w"], values["h"]) / 2.0;
                case SD4:
                    return Math.Min(values["w"], values["h"]) / 4.0;
                case SD6:
                    return Math.Min(values["w"], values["h"]) / 6.0;
                case SD8:
                    return Math.Min(values["w"], values["h"]) / 8.0;
                case SD16:
                    return Math.Min(values["w"], values["h"]) / 16.0;
                case SD32:
                    return Math.Min(values["w"], values["h"]) / 32.0;
                default:
                    return double.NaN;
            }
        }
        //---------------------------------------------------------------------
        public override double GetNumberAndUnit(out AttributeKind currentType, IAttributeResolver context, object parameters)
        {
            currentType = AttributeKind.None;
            return GetLength(currentType, context, parameters);
        }
        //---------------------------------------------------------------------
        public override bool Equals(LengthAttribute obj)
        {
            // Equal when both kind and name match; names compare by string value, so two tokens
            // with the same text are equal.
            WWSVariableAttribute other = obj as WWSVariableAttribute;
            return other != null && other.kind == kind && other.name == name;
        }
        //---------------------------------------------------------------------
        public override void ToString(TextBuilder sb)
        {
            // Only kind Number can be written back, as its stored name; a built-in kind throws
            // NotSupportedException, and so does any formula that contains one.
            switch(kind)
            {
                case Number:
                    sb.Append(name);
                    break;
                default:
                    throw new NotSupportedException();     
            }
        }
        //---------------------------------------------------------------------
        internal static LengthAttribute ReadFunctionComponent(NumberReader value, ref int index)
        {
            // A number counts as plain only when it is followed by a space or the end of the text.
            // Otherwise the parsed number's formatted length plus the identifier characters after
            // it forms a name: if "3" is read from "3cd4", the length is 1 + 3, giving the name
            // "3cd4" and kind _3CD4.
            value.SkipWhitespace(ref index);
            int start = index;
            double tmp;
            if (value.TryParseDouble(ref index, out tmp))
            {
                // 32 is the space character.
                if (index == value.Length || value[index] == 32)
                    return new NumberAttribute(tmp);
            }
            int length = 0;
            if (!Double.IsNaN(tmp))
                length = tmp.ToString().Length;
            length += value.CountIdentifierChars(index);
            if (length > 0)
            {
                string variable = value.ToString(start, length);
                // index moves past the whole token, so the next call resumes after it.
                index = (start + length);
                Tag t = stringMapping.LookupTag(variable, 0, variable.Length);
                if (t != null)
                {
                    return new WWSVariableAttribute(t.Code, variable);
                }
                else
                {
                    return new WWSVariableAttribute(0, variable);
                }
            }
            // null when neither a number nor identifier characters are found.
            return null;
        }

        #endregion
    }
}
