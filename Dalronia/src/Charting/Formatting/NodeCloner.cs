/*
 * Makes a deep copy of a document element tree, including copied style and attributes, and passes
 * the copy to a FlowContentBuilder to produce content.
 */
using System.Collections.Generic;
using Dalronia.Xml;
using Dalronia.Publishing;
using Dalronia.Publishing.Expressions.Operators;
using Dalronia.Formatting.Contents;
namespace Dalronia.Charting.Formatting {
    internal class NodeCloner {
        private readonly FlowContentBuilder builder;

        public NodeCloner( FlowContentBuilder builder ) {
            this.builder = builder;
        }

        /// <summary>
        /// Returns only the first element the builder adds; if it adds none, indexing the empty
        /// list throws ArgumentOutOfRangeException.
        /// </summary>
        public ContentElement BuildContent( DocumentElement2 src ) {
            DocumentElement2 nd = this.Clone( src );
            List<ContentElement> contents = new List<ContentElement>();
            this.builder.BuildNodes( nd, null, contents, false );

            return contents[0];
        }

        /// <summary>
        /// The root copy keeps the source's parent, while each child copy is re-pointed to its new
        /// parent. Text children go through the TextElement overload so that their text and type
        /// are kept.
        /// </summary>
        public DocumentElement2 Clone( DocumentElement2 src ) {
            DocumentElement2 dst = new DocumentElement2( src.Name, src.Parent, src.Info );
            dst.ElementStyle = src.ElementStyle.Clone();
            dst.ElementStyle.Element = dst;

            foreach (DocumentElement2 srcNodeChild in src.Children3) {
                DocumentElement2 dstNodeChild =
                       ( srcNodeChild is TextElement )
                    ? Clone( (TextElement)srcNodeChild )
                    : Clone( srcNodeChild );
                dstNodeChild.Parent = dst;
                dst.Children3.Add( dstNodeChild );
            }

            dst.Attributes = src.Attributes.Clone();

            return dst;
        }

        public TextElement Clone( TextElement src ) {
            return new TextElement( src.Name, src.Parent, src.Info, src.Text, src.type );
        }

    }
}
