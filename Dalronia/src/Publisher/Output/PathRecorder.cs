/*
 * Records the drawing of one layer of a graphics context. Path calls go to an inner path builder,
 * while the base class tracks the pen. Paint calls turn the built path, images, streams, child
 * recorders or text into graphics added to the current group. Group nesting follows the owner's
 * saved-state count: PushState opens groups and PopStates closes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Publisher.Output.Graphics;

namespace Dalronia.Publisher.Output
{
	internal class PathRecorder:Dalronia.Drawing.PathBuilder
	{
	    internal GraphicsGroup activeState;
	    internal PathRecorder(GraphicsContext owner,LayerPath zIndex)
		{
			this.owner=owner;
		    this.zIndex = zIndex;
		    // This is a provisional root; the first PushState replaces it with a group based on
		    // the owner's state at depth 0.
		    activeState = new GraphicsGroup(owner.GraphicsState);
		}
	    internal readonly GraphicsContext owner;
	    /// <summary>
	    /// The first read replaces the root with its optimized form, and later reads return that
	    /// result without optimizing again.
	    /// </summary>
	    public GraphicsGroup State
	    {
	        get
	        {
	            if (!exported)
	            {
	                activeState = activeState.Optimize(owner.Document);
	                exported = true;
	            }
	            return activeState;
	        }
	    }
	    private readonly LayerPath zIndex;
		internal Dalronia.Drawing.Graphics.PathBuilder<double> currentPath=new Dalronia.Drawing.Graphics.PathBuilder<double>();
		public LayerPath DepthKey
		{
			get { return zIndex; }
		}
		private bool exported;
	    internal GraphicsGroup currentState;

		public GraphicsGroup CurrentState
		{
			get { return currentState; }
		}

		readonly Stack<GraphicsGroup> stateStack=new Stack<GraphicsGroup>();

		/// <summary>
		/// Unwinds until the stack is no deeper than the owner's saved states. Each closed group is
		/// optimized into its parent's children, and the owner is flagged for a path change. For
		/// example, a stack depth of 2 with no saved states pops twice.
		/// </summary>
		public void PopStates()
		{
			while(stateStack.Count > owner.savedStates.Count)
			{
				var previous=currentState;
				currentState=stateStack.Pop();
				previous.OptimizeInto(currentState.Children, owner.Document);
				owner.pendingChanges|=GraphicsContext.StateFlags.Path;
			}
		}

		/// <summary>
		/// Raises the nesting to the owner's saved-state depth and creates the root on first use.
		/// With two saved states and an empty stack, it pushes the root and opens a group for state
		/// 1, then pushes that and opens a group for state 2. Each new group gets AddReference.
		/// </summary>
		public void PushState()
		{
			owner.pendingChanges|=GraphicsContext.StateFlags.Path;
		    if(currentState==null)
		        CommonUtilities.AddReference(activeState=currentState=new GraphicsGroup(owner.GetStateAt(0)));
			while(stateStack.Count < owner.savedStates.Count)
			{
				stateStack.Push(currentState);
				CommonUtilities.AddReference(currentState=new GraphicsGroup(owner.GetStateAt(stateStack.Count)));
			}
		}
		
	    public override void Pie(double x,double y,double width,double height,
		                           double rx,double ry)
		{
		    currentPath.Pie(x,y,width,height,rx,ry);
			// This shape leaves no tracked current point, so pen and origin become NaN.
			OriginX=PenX=OriginY=PenY=double.NaN;
		}

	    public override void Bezier(double x1,double y1,double x2,
												 double y2,double rx,
												 double ry,double angle,
												 bool largeArc,bool sweep)
		{
			currentPath.Bezier(x1,y1,x2,y2,rx,ry,angle,largeArc,sweep);
			OriginX=PenX=OriginY=PenY=double.NaN;
		}

	    public override void MoveTo(double x,double y)
		{
			currentPath.MoveTo(x,y);
			base.MoveTo(x,y);
		}

	    public override void SetPosition(double x,double y)
		{
			currentPath.SetPosition(x,y);
			base.SetPosition(x,y);
		}

		public void ApplyMatrix(IPathBuilder<double> path)
		{
			currentPath.Add(path);
		}

		public override void Rect(double x,double y,double width,
												double height)
		{
			// The sum is NaN when any argument is NaN, so one test covers all four.
			if(double.IsNaN(x+width+y+height))
				throw new InvalidOperationException();
			currentPath.Rect(x,y,width,height);
			OriginX=PenX=OriginY=PenY=double.NaN;
		}

	    public override void Circle(double x,double y,double r)
		{
			currentPath.Circle(x,y,r);
			OriginX=PenX=OriginY=PenY=double.NaN;
		}

	    public override void Arc(double x,double y,double r,
												double startAngle,double endAngle,
												bool clockwise)
		{
			currentPath.Arc(x,y,r,startAngle,endAngle,clockwise);
			// The pen moves to the end of the arc while the origin is kept: centre (0,0), r 10 and
			// end angle 0 give (10,0).
			PenX=x+r*Math.Cos(endAngle);
			PenY=y+r*Math.Sin(endAngle);
		}

	    public override void Line(double x,double y,double rx,
					   double ry)
		{
			currentPath.Line(x,y,rx,ry);
			OriginX=PenX=OriginY=PenY=double.NaN;
		}

	    public override void Chord(double x,double y,double rx,
	                               double ry,double startAngle,
	                               double endAngle,bool clockwise)
		{
			currentPath.Chord(x,y,rx,ry,startAngle,endAngle,clockwise);
			PenX=x+rx*Math.Cos(endAngle);
			PenY=y+ry*Math.Sin(endAngle);
		}

	    public override void SetEndPoint(double x1,double y1,
				   double x2,double y2,
				   double x3,double y3)
		{
			currentPath.SetEndPoint(x1,y1,x2,y2,x3,y3);
			PenX=x3;
			PenY=y3;
		}

		public override void Ellipse(double x1,double y1,
											    double x2,double y2)
		{
			currentPath.Ellipse(x1,y1,x2,y2);
			PenX=x2;
			PenY=y2;
		}

		public override void BeginPath()
		{
			currentPath.BeginPath();
			PenX=OriginX;
			PenY=OriginY;
		}

	    public override void EndPath()
		{
			currentPath.EndPath();
		}

		public void DrawPath(Dalronia.Drawing.Graphics.PathBuilder<double> path,LineOptions mode)
		{
			// An empty path adds nothing and leaves the stack and change flags alone. Unlike
			// FlushPath, this keeps the inner path.
			if(!path.IsEmpty)
			{
				PushState();
				currentState.Children.
					Add(new Publisher.Output.Graphics.PathGraphic(path,mode,owner.GraphicsState));
			}
		}
		public void FlushPath(LineOptions mode)
		{
			if(!currentPath.IsEmpty)
			{
				PushState();
				currentState.Children.
					Add(new PathGraphic(currentPath,mode,owner.GraphicsState));
				// A fresh builder is started so that later calls don't extend the path just handed
				// to the graphic.
				currentPath=new Dalronia.Drawing.Graphics.PathBuilder<double>();
			}
		}

	    public void FlushPath(LineOptions mode,string label)
		{
			if(!currentPath.IsEmpty)
			{
				PushState();
				currentState.Children.
					Add(new PathGraphic(currentPath,mode,owner.GraphicsState));
				// The label is set on the builder just passed to the graphic, before the field is
				// replaced.
				currentPath.Label=label;
				currentPath=new Dalronia.Drawing.Graphics.PathBuilder<double>();
			}
		}
		public GraphicsContext Parent
		{
			get {return owner;}
		}

		public void FillPath()
		{
			FlushPath(LineOptions.FillFlag);
		}
		public void StrokePath()
		{
			FlushPath(LineOptions.StrokeFlag);
		}

		public void ClipPath()
		{
			FlushPath(LineOptions.NoPaint);
		}

		/// <summary>
		/// Images, streams, child recorders and text have no emptiness check, so every call brings
		/// the groups up to the current depth.
		/// </summary>
		public void DrawImage(IRasterImage img,BoundingRect bounds)
		{
			PushState();
			currentState.Children.Add(new Publisher.Output.Graphics.BitmapGraphic(img,bounds));
		}

	    public void DrawStreamContent(Stream content,BoundingRect bounds)
		{
			PushState();
			currentState.Children.Add(new Publisher.Output.Graphics.SwfGraphics(content,bounds));
		}
		public void DrawChildGraphics(PathRecorder child,BoundingRect bounds)
		{
			PushState();
			currentState.Children.Add(new Publisher.Output.Graphics.FormGraphic(child,bounds));
		}
		public void DrawText(Text.TextSpan text,AffineMatrix transform,TextAlignment alignment,
		                      LineOptions mode)
		{
			PushState();
			currentState.Children.Add(new Publisher.Output.Graphics.TextGraphic(text,mode,
																	owner.GraphicsState,
																	alignment,transform));
		}
	    public TextGraphic DrawText(Text.TextSpan text,double x,double y,
			                TextAlignment alignment)
		{
			PushState();
			// Text drawn at a point is filled and positioned by a translation, and the graphic is
			// returned so the caller can adjust it.
			var textGraphic=new TextGraphic(text,LineOptions.FillFlag,
			                    owner.GraphicsState,
			                    alignment,AffineMatrix.CreateTranslation(x,y));
			currentState.Children.Add(textGraphic);
			return textGraphic;
		}
	}
}
