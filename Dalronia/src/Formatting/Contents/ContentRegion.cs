/*
 * A named, docked region of a layout with per-side offsets, optional alternative regions and a
 * writing span; ComputeOffsets turns bounds into the region's offsets.
 */
using System;
using Dalronia.Collections;
using Side = Dalronia.Side;
using Dalronia.Annotations;
using IXmlNode = Dalronia.Xml.IXmlNode;

namespace Dalronia.Formatting.Contents
{
	internal class ContentRegion : ICloneable<ContentRegion>, System.ICloneable
	{
		public ContentRegion([Inject] Tag name, [Inject] Thickness offsets, Anchor dockingMode)
		{   
			this.name = name;
			this.offsets = offsets;
			this.dockingMode = dockingMode;
		}

		/// <summary>
		/// Clones the offsets and copies name, docking mode, span and XML source, but leaves
		/// alternatives null; ContentLayout's copy constructor rebuilds them among the copied
		/// regions.
		/// </summary>
		protected ContentRegion(ContentRegion src)
		{
			name = src.name;
			dockingMode = src.dockingMode;
			offsets = src.offsets.Clone();
			span = src.span;
			xmlSource = src.xmlSource;
		}
		#region Fields
		[Inject]
		private readonly Tag name;
		[Inject]
		private readonly Thickness offsets;
		private readonly Anchor dockingMode;
		private IXmlNode xmlSource;
		[Children]
		private Set<ContentRegion> alternatives;
		private WritingOrientation span = WritingOrientation.Default;
		#endregion
		#region Methods

		/// <summary>
		/// On sides other than the docking side the offset is subtracted; on the docking side the
		/// value becomes the negated offset minus the bound from the opposite side.
		/// </summary>
		public Thickness ComputeOffsets(Thickness bounds)
		{
			// Bounds are read from the argument, not from result, so the docking side uses the
			// opposite side's original bound even after that side is reduced in result. A side
			// with bound 100 and offset 5 becomes 95; a docking side with offset 5 whose opposite
			// bound is 50 becomes -55.
			Thickness result = bounds.Clone();
			foreach (Side r in DockingHelper.ClockwiseSides)
			{
				if(((int)r ^ 15) != (int)dockingMode)
					result[r] -= offsets[r];
				else
					result[r] = -offsets[r] - bounds[DockingHelper.Opposite(r)];
				
			}
			return result;
		}
		#endregion
		#region Properties
		public IXmlNode XmlSource
		{
			get { return xmlSource; }
			set { xmlSource = value; }
		}

		[Inject]
		public Tag Name
		{
			get { return name; }
		}

		[Inject]
		public Thickness Offsets
		{
			get { return offsets; }
		}

		public Anchor DockingModeProperty
		{
			get { return dockingMode; }
		}
		#endregion

		/// <summary>
		/// Replaces any existing set with an empty one, after which ContentLayout.HasAlternatives
		/// counts this region.
		/// </summary>
		public void CreateAlternatives()
		{
			alternatives = new Set<ContentRegion>();
		}

		[Children]
		public Set<ContentRegion> Alternatives
		{
			get { return alternatives; }
			set { alternatives = value; }
		}

		public WritingOrientation Span
		{
			get { return span; }
			set { span = value; }
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}

		public ContentRegion Clone()
		{
			return new ContentRegion(this);
		}

		public override string ToString()
		{
			return string.Format("ContentRegion: '{0}'; DockingMode: '{1}'", name, dockingMode);
		}
	}
}
