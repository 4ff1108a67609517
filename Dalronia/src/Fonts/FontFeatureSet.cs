/*
 * Scores how well a font fits each generic font family, as a weight per FontFlags value where 100
 * is a full match, smaller values a partial one and 0 none. Create derives these weights from
 * PANOSE classification data, the font's base name and its slant angle.
 */
using System;
using System.Collections.Generic;

using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Fonts
{
    internal class FontFeatureSet
    {
        private Dictionary<FontFlags, int> dictionary = new Dictionary<FontFlags, int>();

        public FontFeatureSet()
        {
            Init();
        }

        public FontFeatureSet(FontFlags genericTypeface)
        {
            Init();
            Add(genericTypeface);
        }

        public FontFeatureSet(FontFlags genericTypeface, int weight)
        {
            Init();
            Add(genericTypeface, weight);
        }

        /// <summary>
        /// Sets flag values 1 to 5 to 0, so the indexer can read them before any Add; reading any
        /// other key that was never added throws KeyNotFoundException.
        /// </summary>
        private void Init()
        {
            for (int i = 1; i <= 5; i++)
            {
                dictionary[(FontFlags)i] = 0;
            }
        }

        internal static FontFeatureSet Create(PanoseData panose, string baseName, double slantAngle)
        {
            var ft = new FontFeatureSet();
            if (panose.Serif == PanoseData.SerifStyle.Cove)
            {
                ft.Add(FontFlags.Serif);
            }
            else if (panose.Serif == PanoseData.SerifStyle.ObtuseCove || panose.Serif == PanoseData.SerifStyle.SquareCove || panose.Serif == PanoseData.SerifStyle.ObtuseSquareCove)
            {
                ft.Add(FontFlags.Serif, 50);
            }

            if (panose.Serif == PanoseData.SerifStyle.NormalSans)
            {
                ft.Add(FontFlags.SansSerif);
            }
            else if (panose.Serif == PanoseData.SerifStyle.NoFit || panose.Serif == PanoseData.SerifStyle.ObtuseSans || panose.Serif == PanoseData.SerifStyle.PerpendicularSans)
            {
                ft.Add(FontFlags.SansSerif, 50);
            }

            // A negative slant or 'italic' anywhere in the name makes the font a cursive
            // candidate: full weight for a Script family or a name containing 'times', 50
            // otherwise. Example: a non-Script font named 'Arial Italic' gets Cursive 50.
            if (slantAngle < 0 || baseName.ToLower().IndexOf("italic") != -1)
            {
                if (panose.Family == PanoseData.FamilyKind.Script)
                {
                    ft.Add(FontFlags.Cursive);
                }
                else if (baseName.ToLower().IndexOf("times") != -1)
                {
                    ft.Add(FontFlags.Cursive);
                }
                else
                {
                    ft.Add(FontFlags.Cursive, 50);
                }
            }
            if (panose.Proportion == PanoseData.ProportionKind.Monospaced)
            {
                ft.Add(FontFlags.Monospace);
            }

            // A negative slant without the Decorative family still gives Fantasy 30; 'italic' in
            // the name alone does not.
            if (panose.Family == PanoseData.FamilyKind.Decorative)
            {
                ft.Add(FontFlags.Fantasy);
            }
            else if (slantAngle < 0)
            {
                ft.Add(FontFlags.Fantasy, 30);
            }

            return ft;
        }

        /// <summary>
        /// Only nonzero weights are copied, since the others are already 0 from Init.
        /// </summary>
        public FontFeatureSet Clone()
        {
            var ft = new FontFeatureSet();
            foreach (var entry in dictionary)
            {
                if (entry.Value != 0)
                {
                    ft.Add(entry.Key, entry.Value);
                }
            }
            return ft;
        }

        /// <summary>
        /// Adding the same flag again overwrites the earlier weight rather than combining the two.
        /// </summary>
        public void Add(FontFlags family)
        {
            dictionary[family] = 100;
        }

        public void Add(FontFlags family, int weight)
        {
            dictionary[family] = weight;
        }

        public int this[FontFlags family]
        {
            get
            {
                return dictionary[family];
            }
            set
            {
                Add(family, value);
            }
        }
    }
}
