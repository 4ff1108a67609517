/*
 * Draws a slide by painting each master page it links to first, then its own background and shapes
 * on top. The constructor collects the masters from the part's relationships. Render needs the
 * base Initialize to have run, because that sets the root node and shape group it reads.
 */
using System;
using System.Collections.Generic;
using Dalronia.Packaging;
using Dalronia.Publisher.Output;

namespace Dalronia.Layout
{
    class ContainerElement:ElementRenderer
    {
        private List<PageElement> elements = new List<PageElement>();

        public ContainerElement(PackagePart part, PresentationReader context)
            : base(part, context)
        {
            // Adds the reader's master page once for each slide-master relationship, so duplicate links
            // draw it again.
            foreach (var kv in part.Relationships)
            {
                if (kv.Value.Type == RelationshipType.SlideTypes.SlideMaster)
                    elements.Add(context.Master);
            }
        }

        public void Render(IOutputContext output, BoundingRect bounds, int pageIndex)
        {
            Dalronia.Publishing.DocumentElement2 content = (Dalronia.Publishing.DocumentElement2)Source.XmlContent;
            bool fillStrokedAreaWithBgColor = true;
            // When attribute 4832 is present and reads "0", the masters still paint their
            // backgrounds. The flag arrives as their drawShapes parameter, so their shapes are
            // skipped.
            if (content.Attributes[4832] != null && ((Dalronia.Xml.Attributes.IdentifierAttribute)content.Attributes[4832]).ToString().Equals("0"))
                fillStrokedAreaWithBgColor = false;
            foreach (var scr in elements)
                scr.Render(output, bounds, pageIndex, fillStrokedAreaWithBgColor);
            // This resolves to the base four-argument Render. This slide's shapes are always
            // drawn, and after the masters, so they sit on top.
            Render(output, bounds, pageIndex, true);
        }

        public List<PageElement> Elements { 
            get {return elements;}
        }
    }
}
