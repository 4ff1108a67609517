/*
 * Describes a pattern color space built from a GraphicsContext, a BoundingRect, a paint type and
 * an AffineMatrix, with no channels and an empty component array. It cannot convert to or from
 * RGB; both conversions throw NotSupportedException.
 */
using Dalronia.Publisher.Output;
using System;

namespace Dalronia.Drawing.Colors
{
	internal class PatternColorSpace : ColorModel
	{
		/// <summary>
		/// Paint type stored with the pattern; it takes part in equality and hashing.
		/// </summary>
		public enum PatternPaintType
		{
			Tile,
			TileX,
			TileY,
			TileXY
		}

		private readonly GraphicsContext document;
		private readonly BoundingRect resources;
		private readonly PatternColorSpace.PatternPaintType paintType;
		private readonly AffineMatrix transform;

		public PatternColorSpace(GraphicsContext document, BoundingRect resources, PatternColorSpace.PatternPaintType paintType, AffineMatrix transform)
			: base(new double[0])
		{
			this.document = document;
			this.transform = transform;
			this.resources = resources;
			this.paintType = paintType;
		}

		public GraphicsContext Document
		{
			get
			{
				return document;
			}
		}

		public BoundingRect Resources
		{
			get
			{
				return resources;
			}
		}

		public PatternColorSpace.PatternPaintType PaintType
		{
			get
			{
				return paintType;
			}
		}

		public override int ChannelCount
		{
			get
			{
				return 0;
			}
		}
		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.Pattern;
			}
		}

		public AffineMatrix Transform
		{
			get
			{
				return transform;
			}
		}

		/// <summary>
		/// Compares the document by reference, the BoundingRect by Equals and the paint type; the
		/// transform is not compared, so patterns differing only in transform are equal.
		/// </summary>
		public override bool Equals(ColorModel other)
		{
			var instance = other as PatternColorSpace;
			return instance != null &&
				ReferenceEquals(document, instance.document) &&
				resources.Equals(instance.resources) &&
				paintType == instance.paintType;
		}

		public override int GetHashCode()
		{
			// Mixes the same three fields with factor 359, leaving the transform out so the hash
			// stays consistent with Equals.
			return ((document.GetHashCode() * 359) + resources.GetHashCode()) * 359 + (int)paintType;
		}
	
		public override bool IsEmpty
		{
			get { return false; }
		}

		/// <summary>
		/// A pattern paints with its own content and has no single RGB colour.
		/// </summary>
		public override ColorValue ToRgb(ColorValue color)
		{
			throw new System.NotSupportedException();
		}

		public override ColorValue FromRgb(ColorValue color)
		{
			throw new System.NotSupportedException();
		}
	}
}
