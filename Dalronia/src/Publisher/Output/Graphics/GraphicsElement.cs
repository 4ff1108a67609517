/*
 * Base for items in the output graphics tree; supplies a Kind tag and a disposed flag that
 * subclasses set through Dispose(bool) and check.
 */
using System;

namespace Dalronia.Publisher.Output.Graphics
{
    internal abstract class GraphicsElement: IGraphicsItem, IDisposable
    {
        protected bool disposed;

        public abstract GraphicsKind Kind
        {
            get;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            if( disposing && !disposed )
                disposed = true;
        }
    }
}
