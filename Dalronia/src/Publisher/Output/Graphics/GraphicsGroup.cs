/*
 * A group of graphics items drawn under one transform, optional-content visibility, clip and mask,
 * all taken from a GraphicsStyle. The constructor takes a reference on the visibility, clip and
 * mask through CommonUtilities, and Dispose(bool) releases them; a second Dispose does nothing.
 * Optimize and OptimizeInto simplify the tree. When a group with no mask and no clip has a single
 * child group without a clip, that child absorbs the parent's state. When a group has two or more
 * children, runs of consecutive text items that share a style and continue one another are merged
 * into one. OptimizeInto also disposes any group it removes and appends the result to a target
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Publisher.Output.Collections;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class GraphicsGroup: GraphicsElement
    {
        private List<IGraphicsItem> children;
        private AffineMatrix transform;
        private IContentVisibility optionalContent;
        private PathCollection clip;
        private GraphicsContext mask;

        /// <summary>
        /// Each of the three shared objects gets AddReference here and ReleaseReference in
        /// Dispose(bool). Any new reference-counted field needs both calls. The transform is a
        /// plain value and is not counted.
        /// </summary>
        internal GraphicsGroup( GraphicsStyle style )
        {
            transform = style.FillTransform;
            optionalContent = style.FillContent;
            CommonUtilities.AddReference( optionalContent );
            clip = style.FillClip;
            CommonUtilities.AddReference( clip );
            mask = style.Mask;
            CommonUtilities.AddReference( mask );
            children = new List<IGraphicsItem>();
        }

        /// <summary>
        /// The getters throw ObjectDisposedException once the group is disposed, but the setters do
        /// not check.
        /// </summary>
        public AffineMatrix Transform
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrGroup");

                return transform;
            }
            internal set
            {
                transform = value;
            }
        }

        public IContentVisibility OptionalContent
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrGroup");

                return optionalContent;
            }
        }

        public PathCollection Clip
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrGroup");

                return clip;
            }
            set
            {
                clip = value;
            }
        }

        /// <summary>
        /// Unlike the other getters this one does not check disposal. The optimize methods can swap
        /// in a new list, so a list fetched earlier may no longer be the group's.
        /// </summary>
        public List<IGraphicsItem> Children
        {
            get { return children; }
        }

        public GraphicsContext Mask
        {
            get
            {
                if( disposed )
                    throw new System.ObjectDisposedException("GrGroup");

                return mask;
            }
            internal set
            {
                mask = value;
            }
        }

        /// <summary>
        /// Returns this unchanged when there are no children. In the collapse case, the child's
        /// transform becomes AffineMatrix.Multiply(transform, child transform), and its visibility
        /// goes through MixedOf: null on one side keeps the other, and two non-null values become a
        /// recorded All expression. This group is then emptied but not disposed, so its references
        /// stay held until the caller disposes it. A single child that is not a group leaves this
        /// group as it is.
        /// </summary>
        public GraphicsGroup Optimize( OutputContext context )
        {
            if( children.Count == 0 )
                return this;

            if( children.Count == 1 )
            {
                var single = children[ 0 ] as GraphicsGroup;

                if( !ReferenceEquals( single, null ) && 
                    ReferenceEquals( mask, null ) && 
                    PathCollection.IsNullOrEmpty( clip ) && 
                    PathCollection.IsNullOrEmpty( single.clip ) )
                {
                    single.transform = AffineMatrix.Multiply( transform, single.transform );
                    single.optionalContent = context.OptionalContent.MixedOf( optionalContent, single.optionalContent );
                    single.clip = PathCollection.Append( clip, single.clip );
                    children.Clear();
                    return single;
                }
            }
            else
            {
                // Walks the children once. `last` holds the text item currently absorbing
                // followers, and any non-text item ends the run by resetting it. For texts A, B, C
                // where B continues A but C does not match, B is merged into A and left out,
                // giving A, C.
                var merged = new List<IGraphicsItem>();
                TextGraphic last = null;
                foreach( var item in children )
                {
                    if( item is TextGraphic )
                    {
                        var text = (TextGraphic)item;
                        if( !ReferenceEquals( last, null ) && HaveSameStyle( last, text ) && AreAdjacent( last, text ) )
                            Merge( last, text );
                        else
                        {
                            last = text;
                            merged.Add( last);
                        }
                    }
                    else
                    {
                        merged.Add( item );
                        last = null;
                    }
                }
                children = merged;
            }

            return this;
        }

        /// <summary>
        /// Makes the same decisions as Optimize but writes the outcome into target. An empty group
        /// disposes itself and adds nothing. A collapsed group disposes itself and adds its child.
        /// Every other case adds this group. In the first two cases the group's checked getters
        /// throw afterwards.
        /// </summary>
        public void OptimizeInto( List<IGraphicsItem> target, OutputContext context )
        {
            if( children.Count == 0 )
            {
                Dispose();
                return;
            }

            if( children.Count == 1 )
            {
                var single = children[0] as GraphicsGroup;

                if( !ReferenceEquals( single, null ) && 
                    ReferenceEquals( mask, null ) && 
                    PathCollection.IsNullOrEmpty( clip ) && 
                    PathCollection.IsNullOrEmpty( single.clip ) )
                {
                    single.transform = AffineMatrix.Multiply( transform, single.transform );
                    single.optionalContent = context.OptionalContent.MixedOf( optionalContent, single.optionalContent );
                    single.clip = PathCollection.Append( clip, single.clip );
                    children.Clear();
                    // Dispose releases only this group's visibility, clip and mask references. The
                    // adopted child, about to go into target, keeps its own.
                    Dispose();
                    target.Add( single );
                    return;
                }
            }
            else
            {

                var merged = new List<IGraphicsItem>();
                TextGraphic last = null;

                foreach( var item in children )
                {
                    if( item is TextGraphic )
                    {
                        var text = (TextGraphic)item;
                        if( !ReferenceEquals( last, null ) && HaveSameStyle( last, text ) && AreAdjacent( last, text ) )
                            Merge( last, text );
                        else
                        {
                            last = text;
                            merged.Add( last );
                        }
                    }
                    else
                    {
                        merged.Add( item );
                        last = null;
                    }
                }

                children = merged;
            }

            target.Add( this );
        }

        /// <summary>
        /// Two texts match when their Style and GraphicsMode are equal, when fill options are equal
        /// if the mode fills, and when stroke options are equal if it strokes. Next must also sit
        /// where previous ends. Previous's transform is translated by the offset that DockingHelper
        /// gives for the end edge of its writing orientation at its Width. That result is then
        /// compared with next's transform under a tolerance of 0.001.
        /// </summary>
        private bool HaveSameStyle( TextGraphic previous, TextGraphic next )
        {
            if( previous.Style != next.Style || 
              previous.GraphicsMode != next.GraphicsMode )
              return false;

            if( (previous.GraphicsMode & LineOptions.FillFlag) != 0 && !previous.FillOptions.Equals( next.FillOptions ) )
              return false;

            if( (previous.GraphicsMode & LineOptions.StrokeFlag) != 0 && !previous.StrokeOptions.Equals( next.StrokeOptions ) )
              return false;

            var edge = WritingOrientation.Create(0, previous.Style).End;
            var offset = DockingHelper.GetOffset( edge, previous.Width );
            var expected = previous.Transform.Multiply( 1.0, 0.0, 0.0, 1.0, offset.X, offset.Y );

            return expected.Equals( next.Transform, 0.001 );
        }

        /// <summary>
        /// Requires previous's span to end exactly where next's begins, so only continuous source
        /// text is merged. The visual position is checked separately in HaveSameStyle.
        /// </summary>
        private bool AreAdjacent( TextGraphic previous, TextGraphic next )
        {
            var span = previous.Text;
            return span.End.Equals( next.Text.Start );
        }

        /// <summary>
        /// Stretches previous from its start node to next's end node and adds the widths. For
        /// widths 30 and 20, previous becomes 50 wide, so the next text is compared against the end
        /// of the combined run.
        /// </summary>
        private void Merge( TextGraphic previous, TextGraphic next )
        {
            var joined = new Dalronia.Text.TextSpan( previous.Text.StartNode, next.Text.EndNode );
            previous.Text = joined;
            previous.Width += next.Width;
        }

        public override GraphicsKind Kind
        {
            get { return GraphicsKind.Group; }
        }

        /// <summary>
        /// The guard makes the release happen once only. Each field is passed by ref so
        /// ReleaseReference can update it; the base call then sets the disposed flag.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && !disposed )
            {
                CommonUtilities.ReleaseReference( ref optionalContent );
                CommonUtilities.ReleaseReference( ref clip );
                CommonUtilities.ReleaseReference( ref mask );
            }

            base.Dispose(disposing);
        }
    }
}
