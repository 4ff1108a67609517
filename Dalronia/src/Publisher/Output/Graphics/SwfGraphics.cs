/*
 * Holds a caller-supplied SWF data stream and its position rectangle as a graphics item of kind
 * Swf. Both getters throw once the item is disposed. The shown code never closes the stream;
 * disposing only drops the reference.
 */
using System;
using System.IO;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class SwfGraphics: GraphicsElement
    {
        private Stream    stream;
        private readonly BoundingRect position;

        internal SwfGraphics( Stream stream, BoundingRect position )
        {
            this.stream = stream;
            this.position = position;
        }

        public Stream OutputStream
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrSwf");

                return stream;
            }
        }

        public BoundingRect Position
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrSwf");

                return position;
            }
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Swf; }
        }
     
     
        /// <summary>
        /// This method hides the base Dispose rather than overriding it. The stream field is
        /// cleared only when Dispose is called through a SwfGraphics reference; called through
        /// GraphicsElement or IDisposable, only the disposed flag is set.
        /// </summary>
        public new void Dispose()
        {
            stream = null;
            
            base.Dispose();
        }
    }
}
