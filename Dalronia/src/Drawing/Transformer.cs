/*
 * Mappers from double geometry to double geometry used when replaying paths: Identity passes every
 * value through, ReverseSweepMapper inverts only the flag, and MatrixMapper applies the scale and
 * offset of a stored AffineMatrix while negating angles. MatrixMapper's matrix can be replaced,
 * extended with further transforms, or used to rebase other matrices.
 */
namespace Dalronia.Drawing
{
	class Identity : IValueMapper<double, double>
	{
		/// <summary>
		/// Stateless shared instance; LengthConverter uses it as its default mapper.
		/// </summary>
		public static readonly Identity Instance = new Identity();
		public double TransformX(double src)
		{
			return src;
		}
		public double TransformY(double src)
		{
			return src;
		}
		public double TransformWidth(double src)
		{
			return src;
		}
		public double TransformHeight(double src)
		{
			return src;
		}
		public double TransformRadius(double src)
		{
			return src;
		}
		public double TransformAngle(double src)
		{
			return src;
		}
		public bool TransformFlag(bool src)
		{
			return src;
		}
	}
	class ReverseSweepMapper : IValueMapper<double, double>
	{
		public static readonly ReverseSweepMapper Instance = new ReverseSweepMapper();
		public double TransformX(double src)
		{
			return src;
		}
		public double TransformY(double src)
		{
			return src;
		}
		public double TransformWidth(double src)
		{
			return src;
		}
		public double TransformHeight(double src)
		{
			return src;
		}
		public double TransformRadius(double src)
		{
			return src;
		}
		public double TransformAngle(double src)
		{
			return src;
		}
		public bool TransformFlag(bool src)
		{
			// The only member that changes a value; through ArcToCommand it inverts the sweep flag
			// while largeArc is left as recorded.
			return !src;
		}
	}

	class MatrixMapper : IValueMapper<double, double>
	{
		public double TransformX(double src)
		{
			// Uses only M11 and OffsetX, so any M12 or M21 terms in YFlip do not affect points.
			// Likewise for Y: with M22 = -1 and OffsetY = 100, y = 2 maps to 98.
			return YFlip.M11 * src + YFlip.OffsetX;
		}
		public double TransformY(double src)
		{
			return YFlip.M22 * src + YFlip.OffsetY;
		}
		public double TransformWidth(double src)
		{
			return src * YFlip.M11;
		}
		public double TransformHeight(double src)
		{
			// Negated so that a flipping matrix with M22 = -1 keeps heights positive, turning 5
			// into 5 rather than -5.
			return -src * YFlip.M22;
		}
		public double TransformRadius(double src)
		{
			return YFlip.ScaleLength(src);
		}
		public double TransformAngle(double src)
		{
			// Angles are negated whatever the matrix holds.
			return -src;
		}
		public bool TransformFlag(bool src)
		{
			return src;
		}
		public double FlipHeight
		{
			// Replaces the whole matrix, discarding anything set earlier by FlipY or Append.
			set { YFlip = new AffineMatrix(1, 0, 0, -1, 0, value); }
		}
		public void FlipY(BoundingRect sceneOffset, BoundingRect size)
		{
			YFlip = AffineMatrix.CreateRectMapping(sceneOffset, size);
		}
		public void FlipY(AffineMatrix tfm)
		{
			YFlip = tfm;
		}
		public BoundingRect TransformPoint(BoundingRect src)
		{
			return (BoundingRect)YFlip.Transform((IQuadrilateral)src);
		}
		/// <summary>
		/// Starts as the identity, so until FlipY, FlipHeight or Append is called, this mapper only
		/// negates heights and angles.
		/// </summary>
		AffineMatrix YFlip = AffineMatrix.Identity;
		public AffineMatrix Rebase(AffineMatrix src)
		{
			// Multiplies YFlip, src and the inverse of YFlip in that order, expressing src in the
			// mapped coordinate space; with an identity YFlip the result equals src.
			return YFlip.Multiply(src).Multiply(YFlip.Invert());
		}
		public AffineMatrix RebaseFlipped(AffineMatrix src, double height)
		{

			AffineMatrix tmp = new AffineMatrix(1, 0, 0, -1, 0, height);
			// Same product, but the right-hand inverse comes from a fresh flip for height rather
			// than from YFlip.
			return YFlip.Multiply(src).Multiply(tmp.Invert());
		}
		public void Append(AffineMatrix pre_tfm)
		{
			// pre_tfm is multiplied onto the right of the current matrix; a later FlipHeight or
			// FlipY call discards it.
			YFlip = YFlip.Multiply(pre_tfm);
		}
		public AffineMatrix GetMatrix()
		{
			return YFlip;
		}
	}
}
