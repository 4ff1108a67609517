/*
 * Records a run of text to be drawn with a transform, an alignment value, line options, and the
 * fill and stroke taken from a graphics style. It holds references on its fill and stroke and on
 * the owner of the span's start node. It moves the owner reference when the span changes and
 * releases everything on the first dispose.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Text;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class TextGraphic : GraphicsElement
    {
        private readonly TextAlignment orientation;
        private TextSpan text;
        private FillOptions fill;
        private StrokeOptions stroke;
        private readonly AffineMatrix transform;
        private LineOptions options;
        /// <summary>
        /// Starts at 0 and is set by callers after construction.
        /// </summary>
        private double width;

        public TextGraphic(TextSpan text, LineOptions options, GraphicsStyle style, TextAlignment orientation, AffineMatrix transform)
        {
            // As in PathGraphic, fill and stroke are the style's shared instances, present only
            // when their flag is set in options.
            CommonUtilities.AddReference(fill = FillOptions.Create(options, style));
            CommonUtilities.AddReference(stroke = StrokeOptions.Create(options, style));
            // Keeps a reference on the owner of the span's start node until the span is replaced
            // or the element is disposed.
            CommonUtilities.AddReference(text.StartNode.Owner);
            this.text = text;
            this.orientation = orientation;
            this.transform = transform;
            this.options = options;
        }

        public double Width
        {
            get { return width; }
            set
            {
                // Only negative widths throw, and Width can be read and set even after disposal.
                if (value < 0)
                    throw new ArgumentException("Width less then zero.", "value");
                width = value;
            }
        }

        public TextAlignment Style
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrText");
                return orientation;
            }
        }

        public LineOptions GraphicsMode
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrText");
                return options;
            }
        }

        public TextSpan Text
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrText");
                return text;
            }
            // The setter moves the reference from the old span's start node data to the new one,
            // and Dispose releases the start node data of whatever span is current at that time.
            set
            {
                // Adding to the new owner before releasing the old one matters when both spans
                // share an owner: releasing first could take its count to zero before the new
                // reference is added.
                CommonUtilities.AddReference(value.StartNode.Owner);
                text.StartNode.Owner.ReleaseReference();
                text = value;
            }
        }

        public FillOptions FillOptions
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrText");
                return fill;
            }
        }

        public StrokeOptions StrokeOptions
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrText");
                return stroke;
            }
        }

        public AffineMatrix Transform
        {
            // Readable after disposal, unlike the other getters.
            get { return transform; }
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Text; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                CommonUtilities.ReleaseReference(ref fill);
                CommonUtilities.ReleaseReference(ref stroke);
                text.StartNode.Owner.ReleaseReference();
            }
            base.Dispose(disposing);
        }
    }
}
