namespace Dalronia.Layout.TextPaths {
	using Dalronia.Xml;
	using Dalronia.Publishing;

	/// <summary>
	/// Represents a shape that reuses the definition of another, referenced shape.
	/// </summary>
	internal class UseElement : ShapeElement {
        private ShapeElement referencedShape;

		/// <summary>
		/// Initializes a new instance of the <see cref="UseElement" /> class.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		/// <param name="parent">The parent XML element.</param>
		/// <param name="culture">The parse context.</param>
		public UseElement(ElementDefinition name, IXmlNode parent, ParseContext culture)
			: base(name, parent, culture) {
		}

		/// <summary>
		/// Creates an instance of the UseElement class.
		/// </summary>
		/// <param name="name">The name of the object.</param>
		/// <param name="parent">The parent XML element.</param>
		/// <param name="culture">The parse context.</param>
		/// <returns>The created element.</returns>
		public static DocumentElement2 Create(ElementDefinition name, IXmlNode parent, ParseContext culture) {
			return new UseElement(name, parent, culture);
		}

        /// <summary>
        /// Creates an instance of the UseElement class.
        /// </summary>
        /// <param name="name">The name of the object.</param>
        /// <param name="parent">The parent XML element.</param>
        /// <param name="culture">The parse context.</param>
        /// <returns>The created element.</returns>
        internal static UseElement CreateLabeled(ElementDefinition name, IXmlNode parent, ParseContext culture, string parentId, bool is1Based) {
            return new UseElement(name, parent, culture);
        }

		/// <summary>
		/// Actualization of a path and a transform.
		/// </summary>
        /// <param name="context">The context.</param>
		public override void Load(ElementRenderer context) {
			// Load runs once; Draw and GetBounds both call it on every pass.
			if (Loaded) {
				return;
			}
			base.Load(context);

		    var tokenName = Attributes[5695] == null ? null : Attributes[5695].ToString();
            IXmlNode value = null;
            if (tokenName != null) {
                // The first character of the token is dropped before the resource lookup, so an
                // empty token would throw here.
                context.Resources.TryGetValue(tokenName.Remove(0, 1), out value);
            }
            referencedShape = value as ShapeElement;
            // With no token or no matching shape, this element keeps only its own values.
            if (referencedShape == null) {
                return;
            }
		    // The referenced shape is loaded first so its values are filled in before they are
		    // copied.
		    referencedShape.Load(context);
            Inherit(context);
		}

        private void Inherit(ElementRenderer context) {
            UseElement shape = this;
            // The 1000 x 1000 rectangle is used only when neither this shape nor the referenced
            // one has bounds.
            shape.Bounds = Bounds ?? referencedShape.Bounds ?? new BoundingRect(0, 0, 1000, 1000);
            path = path ?? referencedShape.path;
            Limits = Limits ?? referencedShape.Limits;
            ExtraPath = ExtraPath ?? referencedShape.ExtraPath;
            // An empty guide list counts as missing, so the referenced guides are taken instead.
            Guides = (Guides == null || Guides.Children.Count == 0) ? referencedShape.Guides : Guides;

            // Each adjustment slot is filled separately; the referenced shape's array is indexed
            // with this shape's length.
            for (int i = 0; i < Adjustments.Length; i++) {
                Adjustments[i] = Adjustments[i] ?? referencedShape.Adjustments[i];
            }

            Stroke.MergeFrom(context, referencedShape.Stroke);
            Fill.MergeFrom(context, referencedShape.Fill);
            Effects.InheritFrom(context, referencedShape.Effects);
            // When both shapes have a text frame, the two are merged rather than one replacing the
            // other.
            if (TextFrame != null && referencedShape.TextFrame != null) {
                TextFrame.InheritFrom(context, referencedShape.TextFrame);
            }
            // Without its own frame this shape takes the referenced frame itself, so both share
            // one instance.
            if (TextFrame == null && referencedShape.TextFrame != null) {
                TextFrame = referencedShape.TextFrame;
            }
        }


        /// <summary>
        /// Rendering.
        /// </summary>
        /// <param name="context">Rendering context.</param>
        public override void Draw(ElementRenderer context) {
            context.Begin(this);
            context.UpdateBounds();
            // Loading happens after the bounds update and before any transform or drawing step.
            Load(context);
            context.ApplyTransformAttributes();
            context.ScaleToViewport();
            context.ApplyEffects();
            context.ApplyFillClip();
            context.ApplyStrokeClip();
            context.DrawPath();
            context.RenderContent();
            context.AddLinkAnnotations();
            context.RenderGroup();
            context.End(this);
            LogOnce(context);
		}

		/// <summary>
		/// Calculates an area.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <returns>Area.</returns>
		public override BoundingRect GetBounds(ElementRenderer context) {
			context.Begin(this);
			Load(context);
			context.UpdateBounds();
			BoundingRect bb = context.Bounds;
			context.End(this);
			return bb;
		}
	}
}
