/*
 * Builds a ThemeColorScheme from a theme element tree, finding the font, color-scheme and style
 * sections by fixed paths of numeric name ids. Each color entry is taken from its first usable
 * child, either a direct color value or a system color, and each style list contributes its first
 * three children. A null element yields an empty scheme with no colors and null style slots.
 */
using System;

using System.Drawing;

using Dalronia.Xml;
using Dalronia.Drawing.Colors;
using Dalronia.Publishing;

namespace Dalronia.Documents.Theme
{
    internal class ThemeReader
    {
        public ThemeColorScheme ReadTheme(DocumentElement2 themeElement)
        {
            DocumentElement2 node = null;

            ThemeColorScheme result = new ThemeColorScheme();

            if (themeElement == null)
            {
                return result;
            }

            // Both font paths share their first, second and last ids and differ only in the third;
            // the attribute found there is copied as text into MajorFont and MinorFont.
            if (null != (node = themeElement.SelectSingleNode(new int[] { 620762541, 620759192, 620760213, 620759932 })))
            {
                result.MajorFont.Text = node.Attributes[5697].ToString();
            }

            if (null != (node = themeElement.SelectSingleNode(new int[] { 620762541, 620759192, 620760401, 620759932 })))
            {
                result.MinorFont.Text = node.Attributes[5697].ToString();
            }

            if (null != (node = themeElement.SelectSingleNode(new int[] { 620762541, 620757886 })))
            {
                foreach (DocumentElement2 colorElement in node.Children3)
                {
                    // Only children whose name id is one of these twelve are read, as many as the
                    // keys GetColor looks up; any other child is skipped.
                    switch (colorElement.NameId)
                    {
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 1601:
                        case 1602:
                        case 2159:
                        case 2527:
                        case 3186:
                        case 3187:
                            ColorValue color = null;

                            // The scan stops at the first child that yields a color, so later
                            // children are ignored once one succeeds.
                            for (int i = 0; i < colorElement.Children3.Count && color == null; i++)
                            {
                                DocumentElement2 child = (DocumentElement2)colorElement.Children3[i];

                                switch (child.NameId)
                                {
                                    case 5075:
                                        Dalronia.Xml.Attributes.IAttributeValue valueAttribute = child.Attributes[5856];
                                        // Only a value of type -4 is read as a ColorAttribute; any
                                        // other type leaves color null, and the scan moves on to
                                        // the next child.
                                        if (valueAttribute.Type == -4)
                                        {
                                            color = ((Dalronia.Xml.Attributes.ColorAttribute)valueAttribute).Color;
                                            break;
                                        }
                                        break;

                                    case 5296:
                                        Dalronia.Xml.Attributes.IAttributeValue systemAttribute = child.Attributes[5856];
                                        // When this attribute is present, the child is settled
                                        // here. Type 29 gives the system window-text color and
                                        // type 27 the window color; any other type leaves color
                                        // null without trying the fallback attribute below.
                                        if (systemAttribute != null)
                                        {
                                            switch (systemAttribute.Type)
                                            {
                                                case 29:
                                                    color = FromSystemColor(SystemColors.WindowText);
                                                    break;

                                                case 27:
                                                    color = FromSystemColor(SystemColors.Window);
                                                    break;
                                            }
                                            break;
                                        }

                                        // Reached only when the attribute above is absent, and the
                                        // fallback is used only if its type is -4.
                                        Dalronia.Xml.Attributes.IAttributeValue lastColorAttribute = child.Attributes[2917];
                                        if (lastColorAttribute.Type == -4)
                                        {
                                            color = ((Dalronia.Xml.Attributes.ColorAttribute)lastColorAttribute).Color;
                                        }
                                        break;
                                }
                            }

                            if (color != null)
                            {
                                // Dictionary.Add throws ArgumentException if two entries carry the
                                // same local name.
                                result.Colors.Add(colorElement.Name.LocalName.Name, color);
                            }
                            break;
                    }
                }
            }

            if (null != (node = themeElement.SelectSingleNode(new int[] { 620762541, 620759142 })))
            {
                // All four lists fill their arrays the same way, and the bound of 3 matches the
                // array length set in the ThemeColorScheme constructor.
                DocumentElement2 styles;

                if (null != (styles = node.FindChild(620759046)))
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        if (styles.Children3.Count > i)
                        {
                            // A list with fewer than three children leaves the remaining slots
                            // null, and a child that is not a DocumentElement2 stores null through
                            // the as cast.
                            result.EffectStyles[i] = styles.Children3[i] as DocumentElement2;
                        }
                    }
                }

                if (null != (styles = node.FindChild(620760133)))
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        if (styles.Children3.Count > i)
                        {
                            result.BackgroundFillStyles[i] = styles.Children3[i] as DocumentElement2;
                        }
                    }
                }

                if (null != (styles = node.FindChild(620758762)))
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        if (styles.Children3.Count > i)
                        {
                            result.LineStyles[i] = styles.Children3[i] as DocumentElement2;
                        }
                    }
                }

                if (null != (styles = node.FindChild(620757439)))
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        if (styles.Children3.Count > i)
                        {
                            result.FillStyles[i] = styles.Children3[i] as DocumentElement2;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Scales each 0–255 channel to 0–1 and builds an sRGB ColorValue with alpha first. For
        /// A=255, R=255, G=128, B=0, this gives alpha 1.0 and components 1.0, about 0.502, and 0.0.
        /// </summary>
        public static ColorValue FromSystemColor(Color color)
        {
            return new ColorValue(((double)color.A) / 255d, SRgbColorSpace.Instance, new double[] { ((double)color.R) / 255d, ((double)color.G) / 255d, ((double)color.B) / 255d });
        }
    }
}
