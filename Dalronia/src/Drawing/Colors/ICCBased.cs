/*
 * Describes a color space defined by an ICC profile source and a caller-supplied channel count; it
 * passes an empty component array to its base and reports itself non-empty.
 */
using Dalronia.IO;
using System;

namespace Dalronia.Drawing.Colors
{
	internal class ICCBased : ColorSpaceBase
	{
		private readonly InputSource profile;
		private readonly int channelCount;

		public ICCBased(InputSource profile, int channelCount) : base(new double[0])
		{
		    this.profile = profile;
		    this.channelCount = channelCount;
		}

		public override ColorSpaceKind Type
		{
			get
			{
				return ColorSpaceKind.ICCBased;
			}
		}

		public override int ChannelCount
		{
			get
			{
				return channelCount;
			}
		}

		public InputSource Profile
		{
			get
			{
				return profile;
			}
		}

		public override bool IsEmpty
		{
			get { return false; }
		}

		/// <summary>
		/// Equality and hashing depend on the profile alone, so two instances with the same profile
		/// but different channel counts compare equal.
		/// </summary>
		public override bool Equals(ColorModel other)
		{
			var instance = other as ICCBased;
			if (ReferenceEquals(instance, null))
			{
				return false;
			}
			if (ReferenceEquals(instance, this))
			{
				return true;
			}
			return profile.Equals(instance.profile);
		}

		public override int GetHashCode()
		{
			return profile.GetHashCode();
		}
	}
}
