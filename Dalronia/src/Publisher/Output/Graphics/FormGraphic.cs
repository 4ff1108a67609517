/*
 * Places a recorded path form at a fixed bounding rectangle as one drawable graphics element,
 * taking a reference on the form's owner when built.
 */
using System;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class FormGraphic : GraphicsElement
    {
        private PathRecorder form;
        private readonly BoundingRect position;

        internal FormGraphic(PathRecorder form, BoundingRect position)
        {
            this.form = form;
            // The reference goes to the form's owner, not to the form itself; form must not be
            // null here.
            CommonUtilities.AddReference(form.owner);
            this.position = position;
        }

        public PathRecorder Form
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException("GrForm");
                return form;
            }
        }

        public BoundingRect Position
        {
            get 
            {
                if (disposed)
                    throw new ObjectDisposedException("GrForm");
                return position;
            }
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Form; }
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the form link only on the first explicit dispose; base.Dispose then handles
            // the element's own disposed state.
            if (disposing && !disposed && !ReferenceEquals(form, null))
            {
                form = null;
            }
            base.Dispose(disposing);
        }
    }
}
