/*
 * Holds a master page's data for the rest of layout. That data is a named-colour table built from
 * the reader's colour scheme, plus header, body and footer style maps parsed from the part's style
 * list. Element renderers resolve colours through the master's NamedColors, and ContainerElement
 * adds the reader's master to its draw list. The parameterless constructor builds an instance with
 * no part or reader, so nothing is loaded.
 */
using System;
using System.Collections.Generic;
using Dalronia.Packaging;
using Dalronia.Documents.Theme;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Drawing.Colors;


namespace Dalronia.Layout
{
    class PageElement : ElementRenderer
    {
        private ChainedDictionary<String, ContainerElement> containers = new ChainedDictionary<string, ContainerElement>();

        private Dictionary<Int32, Style> bodyStyles = new Dictionary<int, Style>();
        private Dictionary<Int32, Style> headerStyles = new Dictionary<int, Style>();
        private Dictionary<Int32, Style> footerStyles = new Dictionary<int, Style>();
        public Dictionary<String, ColorValue> NamedColors = new Dictionary<String, ColorValue>();

        public PageElement(PackagePart part, PresentationReader context)
            : base(part, context)
        {
            Dalronia.Publishing.DocumentElement2 content = (Dalronia.Publishing.DocumentElement2)part.XmlContent;
            content.FindChild(536875822);
            LoadColors();
            var styleList = content.FindChild(536876604);
            if (styleList != null)
                LoadStyles(styleList);
        }

        public PageElement():
            base(null, null)
        { }

        /// <summary>
        /// Scheme colours are copied first. Then each attribute of the colour table maps its name
        /// to the scheme colour named by its value, overwriting any copy. For example, attribute
        /// x="y" sets NamedColors["x"] to the scheme's "y".
        /// </summary>
        private void LoadColors() 
        {
            var colorTable = ((Dalronia.Publishing.DocumentElement2)Source.XmlContent).FindChild(536871801);
            foreach (var kv in Context.ColorScheme.Colors)
                NamedColors[kv.Key] = kv.Value;
            if (colorTable != null)
                foreach (var kv in colorTable.Attributes)
                    NamedColors[kv.Key.ToString()] = Context.ColorScheme.Colors[kv.Value.ToString()];
        }

        private void LoadStyles(Dalronia.Publishing.DocumentElement2 styleList) 
        {
            // This is set before the loop, so every ParseStyles call below runs with this page as
            // the formatter's LocalColors.
            Context.Builder.Formatter.LocalColors = this;
            foreach (Dalronia.Publishing.DocumentElement2 child in styleList.Children3)
            {
                var sheetStyles = Context.Builder.Formatter.ParseStyles(child);
                // Every child is parsed, but only hashes 515, 5596 and 3842 keep their result, as
                // header, body and footer styles. A repeated hash replaces the earlier map.
                switch (child.Name.LocalNameHash)
                { 
                    case 515:
                        headerStyles = sheetStyles; 
                        break;
                    case 5596:
                        bodyStyles = sheetStyles; 
                        break;
                    case 3842:
                        footerStyles = sheetStyles; 
                        break;
                    default:
                        continue;
                }
            }
        }

        public Dictionary<int, Style> BodyStyles { 
            get {return bodyStyles;}
            set {bodyStyles = value;}
        }

        public Dictionary<int, Style> HeaderStyles
        {
            get { return headerStyles; }
            set { headerStyles = value; }
        }

        public Dictionary<int, Style> FooterStyles
        {
            get { return footerStyles; }
            set { footerStyles = value; }
        }

        public ChainedDictionary<String, ContainerElement> Containers {
            get { return containers; }
        }
    };
}
