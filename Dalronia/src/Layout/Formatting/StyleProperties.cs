/*
 * Stores and reads per-element layout values in each element's ExtraData, under one small integer
 * key per kind of value. Each getter returns a default when the element is null or the key was
 * never set. The defaults differ: null for objects, String.Empty for the name, 0 for sizes, false
 * for printable and true for enabled.
 */
using System;
using Dalronia.Formatting.Contents;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using ThemeStyle = Dalronia.Documents.Theme.Style;

namespace Dalronia.Layout.Formatting
{
    static class StyleProperties
    {
        /// <summary>
        /// The keys must stay distinct, because two accessors sharing a key would overwrite each
        /// other and a getter's cast could fail.
        /// </summary>
        private const Int32 Style = 1;
        private const int Border = 2;
        private const int Margins = 3;
        private const int Printable = 4;
        private const int Kind = 5;
        private const int Name = 6;
        private const int Width = 7;
        private const int Height = 8;
        private const int Flag = 9;
        private const int Enabled = 10;

        public static ThemeStyle GetStyle(ContentElement element)
        {
            if (element == null)
                return null;
            if (element.ExtraData.ContainsKey(Style))
                return (ThemeStyle)element.ExtraData.Get(Style);
            else
                return null;
        }
       
        /// <summary>
        /// Only SetPrintable and SetValueType check element for null; this setter and the others
        /// expect a non-null element.
        /// </summary>
        public static void SetStyle(ContentElement element, ThemeStyle style) { 
            element.ExtraData.Set(Style,style);
        }

        public static ComputedStyle GetBorder(ContentElement element)
        {
            if (element == null)
                return null;
            if (element.ExtraData.ContainsKey(Border))
                return (ComputedStyle)element.ExtraData.Get(Border);
            else
                return null;
        }

        public static void SetBorder(ContentElement element, ComputedStyle border)
        {
            element.ExtraData.Set(Border, border);
        }

        /// <summary>
        /// Overlays the margins saved by SetMargins onto margins, one side at a time. It does
        /// nothing when element is null or no margins were saved.
        /// </summary>
        public static void ApplyMargins(ContentElement element, SideMap<FuzzyNumber> margins, WritingOrientation flow)
        {
            if (element == null)
                return;
            if (element.ExtraData.ContainsKey(Margins))
            {
                var stored = (SideMap<FuzzyNumber>)element.ExtraData.Get(Margins);
                MergeMargin(margins[Side.Left], stored[Side.Left]);
                MergeMargin(margins[Side.Right], stored[Side.Right]);
                MergeMargin(margins[Side.Bottom], stored[Side.Bottom]);
                MergeMargin(margins[Side.Top], stored[Side.Top]);
            }
        }

        /// <summary>
        /// Copies only values that are set. With source Middle 5 and min NaN, the target's Middle
        /// becomes 5 and its min keeps its old value.
        /// </summary>
        private static void MergeMargin(FuzzyNumber target, FuzzyNumber source)
        {
            if (!double.IsNaN(source.Middle))
                target.Middle = source.Middle;
            if (!double.IsNaN(source.min))
                target.min = source.min;
        }

        public static void SetMargins(ContentElement element, SideMap<FuzzyNumber> margins)
        {
            element.ExtraData.Set(Margins, margins);
        }

        public static bool IsPrintable(ContentElement element)
        {
            // An element counts as printable only after SetPrintable(true); a missing key reads
            // false.
            return element != null && element.ExtraData.ContainsKey(Printable) && (bool)element.ExtraData.Get(Printable);
        }

        public static void SetPrintable(ContentElement element, bool value)
        {
            if (element != null)
                element.ExtraData.Set(Printable, value);
        }

        public static IdentifierAttribute GetValueType(ContentElement element)
        {
            if (element != null && element.ExtraData.ContainsKey(Kind))
                return (IdentifierAttribute)element.ExtraData.Get(Kind);
            return null;
        }

        public static void SetValueType(ContentElement element, IdentifierAttribute type)
        {
            if (element != null)
                element.ExtraData.Set(Kind, type);
        }

        public static void SetName(ContentElement element, String id)
        {
            element.ExtraData.Set(Name, id);
        }

        public static String GetName(ContentElement element)
        {
            if (element != null && element.ExtraData.ContainsKey(Name))
                return (string)element.ExtraData[Name];
            // An unnamed or null element gives String.Empty, not null.
            return String.Empty;
        }

        public static void SetSize(ContentElement element, Double width, Double height)
        {
            element.ExtraData.Set(Width, width);
            element.ExtraData.Set(Height, height);
        }

        public static Double GetWidth(ContentElement element)
        {
            if (element != null && element.ExtraData.ContainsKey(Width))
                return (double)element.ExtraData[Width];
            // Unset sizes read as 0, so a missing width looks the same as a zero width.
            return 0;
        }

        public static Double GetHeight(ContentElement element)
        {
            if (element != null && element.ExtraData.ContainsKey(Height))
                return (double)element.ExtraData[Height];
            return 0;
        }

        public static void SetFlag(ContentElement element, Boolean? flag)
        {
            element.ExtraData.Set(Flag, flag);
        }

        /// <summary>
        /// Has three states: the stored true or false, or null when nothing was set. A stored null
        /// also reads as null.
        /// </summary>
        public static Boolean? GetFlag(ContentElement element)
        {
            if (element != null && element.ExtraData.ContainsKey(Flag))
                return (bool?)element.ExtraData.Get(Flag);
            return null;
        }

        public static void SetEnabled(ContentElement element, Boolean enabled)
        {
            element.ExtraData.Set(Enabled, enabled);
        }

        public static bool IsEnabled(ContentElement element)
        {
            // Defaults to enabled. A null element or a missing key both give true, so only an
            // explicit SetEnabled(false) disables an element.
            return element == null || !element.ExtraData.ContainsKey(Enabled) || (bool)element.ExtraData.Get(Enabled);
        }
    }
}
