/*
 * Builds a page from its layout parts and its own content, then draws them in that order. Build
 * walks the source's relationships and turns each layout target into a ContainerElement. It
 * initializes that container's children and then the container itself, recording every renderer in
 * Fragments and every container in Sections. Only after all layouts does this element initialize
 * itself, receiving the same sharedShapes dictionary every container got. Render draws Sections
 * and then the base element, so before Build it draws only the base.
 */
using System;
using System.Collections.Generic;
using Dalronia.Documents.Theme;
using Dalronia.Collections;
using Dalronia.Packaging;
using Dalronia.Drawing;
using Dalronia.Publisher.Output;

namespace Dalronia.Layout
{
    class ArticleLayout : ElementRenderer
    {
        public List<ContainerElement> Sections
        {
            get { return sections; }
            set { sections = value; }
        }
        private List<ContainerElement> sections = new List<ContainerElement>();

        private FlowState state;
        public FlowState State
        {
            get { return state; }
            set { state = value; }
        }

        public List<GroupShape> Fragments
        {
            get { return fragments; }
            set { fragments = value; }
        }
        private List<GroupShape> fragments = new List<GroupShape>();

        public ArticleLayout(PackagePart part, PresentationReader reader)
            : base(part, reader)
        {
            state = new FlowState(0);
        }

        public void Build()
        {
            // One dictionary shared by all layout containers and by this element's own Initialize,
            // unlike the per-container and per-page dictionaries below.
            var sharedShapes = new ChainedDictionary<ShapeIdentity, ShapeBase>();

            foreach (KeyValuePair<string, PackageRelationship> relationship in Source.Relationships)
            {
                if (relationship.Value.Type == RelationshipType.SlideLayout)
                {
                    var pageBackgroundStream = new ContainerElement(relationship.Value.GetTargetPart(), Context);
                    ChainedDictionary<ShapeIdentity, ShapeBase> containerShapes = new ChainedDictionary<ShapeIdentity, ShapeBase>();

                    Stack<TransformState> elementStates = new Stack<TransformState>();
                    // Each stack starts from the slide size and the identity matrix (1,0,0,1,0,0),
                    // so nothing is offset or scaled at the root.
                    elementStates.Push(new TransformState(Context.SlideSize, new AffineMatrix(1d, 0d, 0d, 1d, 0d, 0d)));

                    foreach (PageElement element in pageBackgroundStream.Elements)
                    {
                        element.Initialize(elementStates, containerShapes, null);
                        fragments.Add(element.Renderer);
                    }

                    Stack<TransformState> containerStates = new Stack<TransformState>();
                    containerStates.Push(new TransformState(Context.SlideSize, new AffineMatrix(1d, 0d, 0d, 1d, 0d, 0d)));

                    // The container is initialized after its children, with a fresh root stack,
                    // and gets containerShapes, the dictionary its children were just initialized
                    // with.
                    pageBackgroundStream.Initialize(containerStates, sharedShapes, containerShapes);
                    fragments.Add(pageBackgroundStream.Renderer);
                    sections.Add(pageBackgroundStream);
                }
            }

            {
                Stack<TransformState> states = new Stack<TransformState>();
                states.Push(new TransformState(Context.SlideSize, new AffineMatrix(1d, 0d, 0d, 1d, 0d, 0d)));

                ChainedDictionary<ShapeIdentity, ShapeBase> shapes = new ChainedDictionary<ShapeIdentity, ShapeBase>();
                Initialize(states, shapes, sharedShapes);
                fragments.Add(Renderer);
            }
        }

        public void Render(IOutputContext output, BoundingRect bounds, int pageNumber)
        {
            foreach (ContainerElement section in sections)
            {
                // Layout sections draw before this element's content, in the order Build found
                // them.
                section.Render(output, bounds, pageNumber);
            }

            base.Render(output, bounds, pageNumber, true);
        }
    }
}
