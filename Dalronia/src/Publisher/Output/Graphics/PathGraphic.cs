/*
 * Records one path to be drawn with optional fill and stroke settings. It holds references on the
 * path and on the FillOptions and StrokeOptions it uses, and gives all three back on the first
 * dispose; its accessors throw after disposal.
 */
using System;
using Dalronia.Drawing;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class PathGraphic : GraphicsElement
    {
        private FillOptions fill;
        private StrokeOptions stroke;
        private IPathSource<double> path;

        /// <summary>
        /// Takes the style's current fill or stroke only when the matching flag is set in options,
        /// and null otherwise. Holding a reference on the style's shared instances makes later
        /// style setters clone them instead of changing this path.
        /// </summary>
        internal PathGraphic(IPathSource<double> path, LineOptions options, GraphicsStyle style)
        {
            CommonUtilities.AddReference(this.path = path);
            CommonUtilities.AddReference(fill = FillOptions.Create(options, style));
            CommonUtilities.AddReference(stroke = StrokeOptions.Create(options, style));
        }

        /// <summary>
        /// Uses the given fill and stroke directly, adding a reference to each, for callers that
        /// already hold them.
        /// </summary>
        internal PathGraphic(IPathSource<double> path, FillOptions fill, StrokeOptions stroke)
        {
            CommonUtilities.AddReference(this.path = path);
            CommonUtilities.AddReference(this.fill = fill);
            CommonUtilities.AddReference(this.stroke = stroke);
        }

        public FillOptions FillOptions
        {
            get 
            {
                if (disposed)
                    throw new ObjectDisposedException("GrPath");
                return fill;
            }
        }

        public StrokeOptions StrokeOptions
        {
            get 
            {
                if (disposed)
                    throw new ObjectDisposedException("GrPath");
                return stroke;
            }
        }

        public IPathSource<double> Path
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrPath");
                return path;
            }
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Path; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                CommonUtilities.ReleaseReference(ref path);
                CommonUtilities.ReleaseReference(ref fill);
                CommonUtilities.ReleaseReference(ref stroke);
            }
            base.Dispose(disposing);
        }
    }
}
