/*
 * Builds and draws a group of shapes. The constructor reads each child element, creates a
 * connector, nested group, picture or diagram shape for it, and keeps the results in document
 * order. For diagram children, connectors from the diagram's related drawing part are added as
 * well. A shared stack of transform states is pushed while children are built, so each child sees
 * this group's transform, and every push is matched by a pop before the constructor returns. Draw
 * later replays the children inside an optional-content group under the group's transform.
 */
#region Using directives

using System.Collections.Generic;

using Dalronia.Diagrams.Import;

using Dalronia.Collections;

using Dalronia.Publisher.Output;
using Dalronia.Drawing;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

using Dalronia.Publishing;
using Dalronia.Packaging;

#endregion

namespace Dalronia.Layout
{
    class GroupShape : ShapeBase
    {
        BoundingRect groupBounds;
        List<ShapeBase> children = new List<ShapeBase>();

        /// <summary>
        /// The stack must hold at least one state on entry, because it is peeked for the parent
        /// bounds.
        /// </summary>
        public GroupShape(IXmlNode node, ElementRenderer renderer, Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> layoutShapes) : base(node, renderer, transforms, shapes, layoutShapes)
        {
            groupBounds = ComputeGroupBounds(transforms.Peek().Bounds);
            // Children are constructed while this group's transform is on the stack. The matching
            // pop is the last statement of the constructor.
            transforms.Push(new TransformState(transforms.Peek().Bounds, Transform));
            foreach (DocumentElement2 child in Element.Children3)
            {
                // Each local-name hash is tested separately. Two hashes both create connectors,
                // and elements that match no hash are skipped.
                if (child.Name.LocalNameHash == 4988 || child.Name.LocalNameHash == 1282)
                {
                    ConnectorShape lines = new ConnectorShape(child, renderer, transforms, shapes, layoutShapes);
                    children.Add(lines);
                }

                if (child.Name.LocalNameHash == 2408)
                {
                    // A nested group pushes and pops its own state inside its constructor, so the
                    // stack is balanced when it returns.
                    GroupShape group = new GroupShape(child, renderer, transforms, shapes, layoutShapes);
                    children.Add(group);
                }

                if (child.Name.LocalNameHash == 4023)
                {
                    PictureShape picture = new PictureShape(child, renderer, transforms, shapes, layoutShapes);
                    children.Add(picture);
                }

                if (child.Name.LocalNameHash == 2366)
                {
                    DiagramShape diagram = new DiagramShape(child, renderer, transforms, shapes, layoutShapes);
                    children.Add(diagram);
                    // Only a diagram with a definition pushes its own bounds and transform, and it
                    // pops them before the next child.
                    if (diagram.Definition != null)
                    {
                        transforms.Push(new TransformState(diagram.ComputeBounds(transforms.Peek().Bounds), diagram.Transform));
                        ParseContext info = child.Info;
                        // The relationship chain runs: definition attribute, then data-model part,
                        // then an extension element whose shape name is taken as a second
                        // relationship id, then the drawing part. Both ids resolve against the
                        // same package part.
                        string relationId = diagram.Definition.Attributes.Get(285214280).ToString();
                        if (relationId != null)
                        {
                            DocumentElement2 dataModel = (DocumentElement2)((PackagePart)info.UserState).Relationships[relationId].GetTargetPart().XmlContent;
                            DocumentElement2 extension = null;
                            if (dataModel != null)
                            {
                                extension = dataModel.FindChild(436209545);
                            }
                            string drawingId = ShapeHelper.GetShapeName(extension);
                            if (drawingId != null)
                            {
                                DocumentElement2 drawing = (DocumentElement2)((PackagePart)info.UserState).Relationships[drawingId].GetTargetPart().XmlContent;
                                DocumentElement2 shapeTree = null;
                                if (drawing != null)
                                {
                                    // The shape tree is looked up under a primary code, with a
                                    // second code tried only when the first is absent.
                                    shapeTree = drawing.FindChild(805311435);
                                }

                                if (drawing != null && shapeTree == null)
                                {
                                    shapeTree = drawing.FindChild(822088651);
                                }

                                if (shapeTree != null)
                                {
                                    ShapeHelper.FixPresentationNamespace(shapeTree);
                                    foreach (IXmlNode shapeNode in shapeTree.Children3)
                                    {
                                        // Only the drawing's connector elements are added,
                                        // appended right after their diagram in the child list.
                                        if (shapeNode.Name.LocalNameHash == 4988)
                                        {
                                            ConnectorShape lines = new ConnectorShape(shapeNode, renderer, transforms, shapes, layoutShapes);
                                            children.Add(lines);
                                        }
                                    }
                                }
                            }
                        }

                        transforms.Pop();
                    }
                }
            }

            transforms.Pop();
        }

        /// <summary>
        /// The setter replaces the list that Draw iterates.
        /// </summary>
        public List<ShapeBase> Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// Builds a scale-and-translate matrix from the group's extent and offset (converted from
        /// EMU to points) and the child extent and offset. Scale is childExtent / extent, and
        /// translation is childOffset − offset × scale. For example, an extent of 100, a child
        /// extent of 200, an offset of 10 and a child offset of 0 give scale 2 and translation −20.
        /// The group properties, transform, extent and offset elements must all exist, because none
        /// of them is checked for null.
        /// </summary>
        AffineMatrix ComputeChildTransform()
        {
            double extentX = 0,
                   extentY = 0,
                   offsetX = 0,
                   offsetY = 0,
                   childExtentX = 0,
                   childExtentY = 0,
                   childOffsetX = 0,
                   childOffsetY = 0;

            DocumentElement2 groupProperties = Element.FindChild(536873322);
            DocumentElement2 transform = groupProperties.FindChild(620763060);
            DocumentElement2 extent = transform.FindChild(620757830);
            extentX = ((NumberAttribute)extent.Attributes[1278]).Number / PresentationReader.EmuPerPoint;
            extentY = ((NumberAttribute)extent.Attributes[1284]).Number / PresentationReader.EmuPerPoint;

            DocumentElement2 offset = transform.FindChild(620757833);
            offsetX = ((NumberAttribute)offset.Attributes[6057]).Number / PresentationReader.EmuPerPoint;
            offsetY = ((NumberAttribute)offset.Attributes[6091]).Number / PresentationReader.EmuPerPoint;

            DocumentElement2 childExtent = transform.FindChild(620757830);
            childExtentX = ((NumberAttribute)childExtent.Attributes[1278]).Number / PresentationReader.EmuPerPoint;
            childExtentY = ((NumberAttribute)childExtent.Attributes[1284]).Number / PresentationReader.EmuPerPoint;

            DocumentElement2 childOffset = transform.FindChild(620757833);
            childOffsetX = ((NumberAttribute)childOffset.Attributes[6057]).Number / PresentationReader.EmuPerPoint;
            childOffsetY = ((NumberAttribute)childOffset.Attributes[6091]).Number / PresentationReader.EmuPerPoint;

            // Zero extents on both axes give the identity matrix.
            if (extentX == 0 && extentY == 0)
            {
                return (new AffineMatrix(1, 0, 0, 1, 0, 0));
            }


            double scaleX = childExtentX / extentX;
            double scaleY = childExtentY / extentY;
            return (new AffineMatrix(scaleX, 0, 0, scaleY, childOffsetX - offsetX*scaleX, childOffsetY - offsetY*scaleY));
        }

        /// <summary>
        /// Places the group box inside the parent box, with offsets measured right from the
        /// parent's left edge and down from its top. Parent left 0, top 800, offset (10, 20) and
        /// extent (100, 50) give left 10, bottom 730, right 110, top 780. Without group properties
        /// or a transform, all values stay 0 and the box collapses to the parent's top-left corner.
        /// </summary>
        public BoundingRect ComputeGroupBounds(BoundingRect parentBounds)
        {
            double extentX = 0,
                   extentY = 0,
                   offsetX = 0,
                   offsetY = 0;

            DocumentElement2 groupProperties = Element.FindChild(536873322);
            if (groupProperties != null)
            {
                DocumentElement2 transform = groupProperties.FindChild(620763060);
                if (transform != null)
                {
                    DocumentElement2 extent = transform.FindChild(620757830);
                    extentX = ((NumberAttribute)extent.Attributes[1278]).Number / PresentationReader.EmuPerPoint;
                    extentY = ((NumberAttribute)extent.Attributes[1284]).Number / PresentationReader.EmuPerPoint;

                    DocumentElement2 offset = transform.FindChild(620757833);
                    offsetX = ((NumberAttribute)offset.Attributes[6057]).Number / PresentationReader.EmuPerPoint;
                    offsetY = ((NumberAttribute)offset.Attributes[6091]).Number / PresentationReader.EmuPerPoint;
                }
            }

            return (new BoundingRect(offsetX + parentBounds.Left, parentBounds.Top - offsetY - extentY, parentBounds.Left + offsetX + extentX, parentBounds.Top - offsetY));
        }

        /// <summary>
        /// Draws the children in list order under the group's transform, each receiving the same
        /// depth. The optional-content depth and then the graphics state are restored afterwards.
        /// </summary>
        public override void Draw(IOutputContext context, int depth)
        {
            string name = GetName();
            int state = context.Dest.Save();
            ContentGroup group = context.Resources.OptionalContent.Add(name, name);
            context.Resources.OptionalContent.Default.DefaultVisibility = true;
            context.Resources.OptionalContent.Default.Order.Add(group, name);

            int oldContext = context.Dest.BeginOptionalContent(group);
            context.Dest.ConcatMatrix(Transform);

            foreach (var child in children)
            {
                child.Draw(context, depth);
            }

            context.Dest.RestoreToDepth(oldContext);
            context.Dest.RestoreTo(state);
        }
    }
}
