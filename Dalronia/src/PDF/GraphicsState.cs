/*
 * Holds the current text and paint parameters plus an ExtendedGraphicsState, and can produce a
 * copy of itself. Text and Paint are created on first read. Clone builds a new state whose text
 * and paint parts are new objects with the same field values, and whose own Scaling object
 * receives the same alpha and mask values.
 */
namespace Dalronia.PDF
{
	using System;
    using Dalronia.Drawing;
    using Dalronia.Drawing.Colors;
	
    internal class GraphicsState : ICloneable<GraphicsState>, System.ICloneable
    {
        public class TextState : System.ICloneable
        {
            public double CharacterSpacing;
            public double WordSpacing;
            public AffineMatrix Matrix;
            public string FontName;
            public double Rise;
            public double HorizontalScale;
            public double Leading;
            public LineOptions RenderMode;
            public double FontSize;
            public double Angle;

            public TextState()
            {
                Reset();
            }

            /// <summary>
            /// Restores spacing, scale, rise, leading, font name, render mode and the identity
            /// matrix; FontSize and Angle keep their values, which are 0 for a new TextState.
            /// </summary>
            public void Reset()
            {
                this.CharacterSpacing = 0;
                this.HorizontalScale = 1;
                this.FontName = "";
                this.Rise = 0;
                this.Leading = 0;
                this.WordSpacing = 0;
                this.RenderMode = LineOptions.FillFlag;
				this.Matrix = new AffineMatrix(1, 0, 0, 1, 0, 0);
            }

            /// <summary>
            /// Copies every field, including FontSize and Angle, which Reset does not set.
            /// </summary>
            public object Clone()
            {
                TextState res = new TextState();

                res.Leading = this.Leading;
                res.RenderMode = this.RenderMode;
                res.HorizontalScale = this.HorizontalScale;
                res.Rise = this.Rise;
                res.FontName = this.FontName;
                res.Matrix = this.Matrix;
                res.WordSpacing = this.WordSpacing;
                res.CharacterSpacing = this.CharacterSpacing;
                res.FontSize = this.FontSize;
                res.Angle = this.Angle;

                return res;
            }
        }

        public class PaintState : System.ICloneable
        {
            public ColorValue FillColor;
            public ColorValue StrokeColor;
            public double LineWidth;
            public LineCap2 Dash;
            public LineJoin2 Pattern;
            public double MiterLimit;
            public NumberList Brush;
            public AffineMatrix Matrix;

            public PaintState()
            {
                Reset();
            }

            /// <summary>
            /// Sets a new empty Brush, miter limit 10, line width 1 and the identity matrix;
            /// colors, Dash and Pattern are not touched.
            /// </summary>
            public void Reset()
            {
                this.Brush = new NumberList();
                this.MiterLimit = 10;
                this.LineWidth = 1;
                this.Matrix = new AffineMatrix(1, 0, 0, 1, 0, 0);
            }

            public object Clone()
            {
                PaintState l = new PaintState();


                l.FillColor = this.FillColor;
                l.StrokeColor = this.StrokeColor;
                l.MiterLimit = this.MiterLimit;
                l.LineWidth = this.LineWidth;
                l.Pattern = this.Pattern;
                l.Brush = this.Brush;
                l.Dash = this.Dash;
                l.Matrix = this.Matrix;


                return l;
            }
        }

        private TextState text;
        /// <summary>
        /// Never returns null: a missing or null-assigned value is replaced by a new default
        /// TextState on read.
        /// </summary>
        public TextState Text
        {
            get { return text ?? (text = new TextState()); }
            set { text = value; }
        }

        private PaintState paint;
        public PaintState Paint
        {
            get { return paint ?? (paint = new PaintState()); }
            set { paint = value; }
        }

        /// <summary>
        /// Each instance starts with its own ExtendedGraphicsState, so Clone copies values into the
        /// clone's fresh one rather than sharing this one.
        /// </summary>
        private ExtendedGraphicsState extGState = new ExtendedGraphicsState(1, 1, null);
        public ExtendedGraphicsState Scaling {
			get { return extGState; }
			set { extGState = value; }
		}

		/// <summary>
		/// Reads Text and Paint through their getters, so cloning also creates defaults on the
		/// original if they were absent.
		/// </summary>
		public GraphicsState Clone()
		{
			GraphicsState l = new GraphicsState();
			l.Text = Text.Clone() as TextState;
			l.Paint = Paint.Clone() as PaintState;
			l.Scaling.FillAlpha = this.Scaling.FillAlpha;
			l.Scaling.StrokeAlpha = this.Scaling.StrokeAlpha;
			l.Scaling.Mask = this.Scaling.Mask;
			return l;
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}
	}
}
