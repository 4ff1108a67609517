/*
 * Immutable 2D affine transform using the row-vector convention: a point maps to (x*m11 + y*m21 +
 * offsetX, x*m12 + y*m22 + offsetY), the same element order System.Drawing's Matrix takes, which
 * the explicit conversion relies on. Factory methods build translations, rotations about a point
 * and rectangle-to-rectangle mappings. Multiply composes transforms, TryInvert and Invert undo
 * them, and the Transform overloads apply them to points, vectors, axis-aligned boxes and
 * quadrilaterals. Several shortcuts return the shared identity instance or an existing operand, so
 * callers may get back an instance they already hold instead of a new one.
 */
namespace Dalronia.Drawing {
    using System.Drawing.Drawing2D;
    using System;

    class AffineMatrix {
        /// <summary>
        /// m11 and m12 are where the x unit vector goes, m21 and m22 where the y unit vector goes.
        /// The fields are readonly, so the shared identity instance cannot be changed through them.
        /// </summary>
        private readonly Double m11;
        private readonly Double m12;
        private readonly Double m21;
        private readonly Double m22;
        private readonly Double offsetX;
        private readonly Double offsetY;

        /// <summary>
        /// Builds identity values in a new instance, separate from the shared Identity.
        /// </summary>
        public AffineMatrix() {
            m11 = m22 = 1;
            m12 = m21 = offsetX = offsetY = 0;
        }
        /// <summary>
        /// Same as the six-value constructor, with the translation taken from a Vector2D.
        /// </summary>
        public AffineMatrix(Double m11, Double m12, Double m21, Double m22, Vector2D offset) {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.offsetX = offset.X;
            this.offsetY = offset.Y;
        }

        public AffineMatrix(Double m11, Double m12, Double m21, Double m22, Double offsetX, Double offsetY) {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }
        /// <summary>
        /// A zero offset returns the shared identity instance rather than allocating.
        /// </summary>
        public static AffineMatrix CreateTranslation(Double offsetX, Double offsetY) {
            return (offsetX == 0 && offsetY == 0) ? identity : new AffineMatrix(1, 0, 0, 1, offsetX, offsetY);
        }

        /// <summary>
        /// Rotates by angle radians about (x, y), and the offsets keep that point fixed. Example:
        /// angle π/2 about (0, 0) gives m11≈0, m12=-1, m21=1, m22≈0, so (1, 0) maps to about (0,
        /// -1).
        /// </summary>
        public static AffineMatrix CreateRotation(Double angle, Double x, Double y) {
            Double cos = System.Math.Cos(angle);
            Double sin = System.Math.Sin(angle);

            return new AffineMatrix(
                cos, -sin, sin, cos,
                x * (1 - cos) - y * sin,
                y * (1 - cos) + x * sin
            );
        }

        /// <summary>
        /// Scales and translates so that src's Left/Bottom corner lands on target's Left/Bottom and
        /// the sizes match. A zero size on both sides keeps scale 1 on that axis. Example: src Left
        /// 0, Bottom 0, 10×20 and target Left 5, Bottom 5, 20×10 give w=2, h=0.5 and offsets (5,
        /// 5), so (10, 20) maps to (25, 15).
        /// </summary>
        public static AffineMatrix CreateRectMapping(BoundingRect src, BoundingRect target) {
            double w;
            if (src.Width == 0 && target.Width == 0) { w = 1.0; }
            else { w = target.Width / src.Width; }

            double h;
            if (src.Height == 0 && target.Height == 0) { h = 1.0; }
            else { h = target.Height / src.Height; }

            return new AffineMatrix(w, 0, 0, h, (target.Left - (src.Left * w)), (target.Bottom - (src.Bottom * h)));
        }

        /// <summary>
        /// Each component is narrowed to float, so precision beyond single precision is lost.
        /// </summary>
        public static explicit operator Matrix(AffineMatrix src) {
            return new Matrix((float)src.m11, (float)src.m12, (float)src.m21, (float)src.m22, (float)src.offsetX, (float)src.offsetY);
        }

        public Double M11 { get { return m11; } }
        public Double M12 { get { return m12; } }
        public Double M21 { get { return m21; } }
        public Double M22 { get { return m22; } }
        public Double OffsetX { get { return offsetX; } }
        public Double OffsetY { get { return offsetY; } }

        public static AffineMatrix Identity { get { return identity; } }

        /// <summary>
        /// Compares by value through Equals, so any matrix with exact identity components counts,
        /// not just the shared instance.
        /// </summary>
        public static Boolean IsIdentity(AffineMatrix matrix) { return identity.Equals(matrix); }

        /// <summary>
        /// Summing lets one check cover all six components: a NaN component makes the sum NaN, and
        /// an infinite one makes it infinite or NaN. Very large finite components whose sum
        /// overflows also report true.
        /// </summary>
        public static Boolean IsNaN(AffineMatrix matrix) {
            var sum = matrix.m11 + matrix.m12 + matrix.m21 + matrix.m22 + matrix.offsetX + matrix.offsetY;

            return Double.IsNaN(sum) || Double.IsInfinity(sum);
        }

        /// <summary>
        /// A null matrix is treated as identity.
        /// </summary>
        public static Boolean IsNullOrIdentity(AffineMatrix matrix) { return Object.ReferenceEquals(matrix, null) || identity.Equals(matrix); }

        /// <summary>
        /// Uses exact comparisons and ignores the offsets, so tiny rounding in the linear part
        /// makes this false.
        /// </summary>
        public static Boolean IsTranslationOnly(AffineMatrix matrix) {
            return matrix.m11 == 1 && matrix.m12 == 0 && matrix.m21 == 0 && matrix.m22 == 1;
        }

        /// <summary>
        /// Applies the full transform, offsets included, through the ref overload.
        /// </summary>
        public Vector2D Transform(Vector2D point) {
            var x = point.X;
            var y = point.Y;

            Transform(ref x, ref y);

            return new Vector2D(x, y);
        }

        /// <summary>
        /// Applies only the linear part and skips the offsets, as suits directions and
        /// displacements. newX is held in a temporary so the y line still reads the original x.
        /// </summary>
        public void TransformVector(ref Double x, ref Double y) {
            Double newX = x * m11 + y * m21;
            y = x * m12 + y * m22;
            x = newX;
        }

        /// <summary>
        /// Multiplies r by the length of the transformed (1, 1) vector divided by √2. Example: a
        /// uniform scale of 3 gives √((9+9)/2) = 3, so r becomes 3r.
        /// </summary>
        public Double ScaleLength(Double r) {
            return r * System.Math.Sqrt((((m11 + m21) * (m11 + m21))
                + ((m12 + m22) * (m12 + m22))) / 2.0);
        }

        /// <summary>
        /// Uses the same formula as Transform(Vector2D). newX is kept aside because y must be
        /// computed from the original x.
        /// </summary>
        public void Transform(ref Double x, ref Double y) {
            Double newX = x * m11 + y * m21 + offsetX;
            y = x * m12 + y * m22 + offsetY;
            x = newX;
        }

        public void Transform(Double x, Double y, out Double resultX, out Double resultY) {
            resultX = x * m11 + y * m21 + offsetX;
            resultY = x * m12 + y * m22 + offsetY;
        }

        /// <summary>
        /// Uses only m11, m22 and the offsets, so it assumes m12 and m21 are zero, and any rotation
        /// or shear terms are dropped. A negative m11 or m22 gives a negative width or height.
        /// </summary>
        public void TransformAxisAligned(ref Double x, ref Double y, ref Double width, ref Double height) {
            x = offsetX + m11 * x;
            y = offsetY + m22 * y;
            width = width * m11;
            height = height * m22;
        }

        public Vector2D Transform(Double x, Double y) {
            var resultX = x * m11 + y * m21 + offsetX;
            var resultY = x * m12 + y * m22 + offsetY;

            return new Vector2D(resultX, resultY);
        }

        /// <summary>
        /// An axis-aligned matrix hands its scales and offsets to the quadrilateral's own
        /// Transform. Otherwise each of the four corners is mapped separately and a TransformedQuad
        /// is built from them.
        /// </summary>
        public IQuadrilateral Transform(IQuadrilateral quad) {
            if (Object.ReferenceEquals(quad, null)) { throw new ArgumentNullException("quad"); }
            if (m12 == 0 && m21 == 0) {
                return quad.Transform(m11, m22, offsetX, offsetY);
            }

            Double x0;
            Double y0;
            x0 = quad.X0;
            y0 = quad.Y0;
            Transform(ref x0, ref y0);

            Double x1;
            Double y1;
            x1 = quad.X1;
            y1 = quad.Y1;
            Transform(ref x1, ref y1);

            Double x2;
            Double y2;
            x2 = quad.X2;
            y2 = quad.Y2;
            Transform(ref x2, ref y2);

            Double x3;
            Double y3;
            x3 = quad.X3;
            y3 = quad.Y3;
            Transform(ref x3, ref y3);

            return new TransformedQuad(x0, y0, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// A null current is treated as identity, and nested is returned as it is, even if it is
        /// null.
        /// </summary>
        public static AffineMatrix Multiply(AffineMatrix current, AffineMatrix nested) {
            return object.ReferenceEquals(current, null)?nested
                :current.Multiply(nested);
        }

        /// <summary>
        /// Returns the composition that applies nested first and then this matrix. Shortcuts return
        /// an existing instance: a nested identity gives this, and an identity this gives nested.
        /// </summary>
        public AffineMatrix Multiply(AffineMatrix nested) {
            if (Object.ReferenceEquals(nested, null)) { throw new ArgumentNullException("nested"); }

            if (nested.m12 == 0 && nested.m21 == 0) {
                if (Equals(nested, identity)) { return this; }

                if (m12 == 0 && m21 == 0) {
                    if (Equals(this, identity)) { return nested; }

                    // Both matrices are axis-aligned, so only the diagonals and offsets combine.
                    // Example: this = translate (4, 6) and nested = scale 2 give m11 = m22 = 2 and
                    // offsets (4, 6), so (1, 1) maps to (6, 8).
                    return new AffineMatrix(
                        nested.m11 * m11, 0, 0, nested.m22 * m22, 
                        nested.offsetX * m11 + offsetX, nested.offsetY * m22 + offsetY);
                }
            }
            else {
                if (Equals(this, identity)) { return nested; }
            }

            // General case: nested's linear part is mapped through this matrix's linear part, and
            // nested's offset through the full transform.
            return new AffineMatrix(
                nested.m11 * m11 + nested.m12 * m21, nested.m11 * m12 + nested.m12 * m22,
                nested.m21 * m11 + nested.m22 * m21, nested.m21 * m12 + nested.m22 * m22,
                nested.offsetX * m11 + nested.offsetY * m21 + offsetX, nested.offsetX * m12 + nested.offsetY * m22 + offsetY
            );
        }

        /// <summary>
        /// Computes the same product as Multiply(AffineMatrix), with nested given as six values. It
        /// has no identity shortcuts and always allocates.
        /// </summary>
        public AffineMatrix Multiply(Double m11, Double m12, Double m21, Double m22, Double offsetX, Double offsetY) {
            return new AffineMatrix(
                m11 * this.m11 + m12 * this.m21, m11 * this.m12 + m12 * this.m22,
                m21 * this.m11 + m22 * this.m21, m21 * this.m12 + m22 * this.m22,
                offsetX * this.m11 + offsetY * this.m21 + this.offsetX, offsetX * this.m12 + offsetY * this.m22 + this.offsetY
            );
        }

        /// <summary>
        /// Lists the six components, space-separated, in constructor order.
        /// </summary>
        public override String ToString() {
            var builder = new TextBuilder();
            builder.Append("{0} {1} {2} {3} {4} {5}", m11, m12, m21, m22, offsetX, offsetY);
            return builder.ToString();
        }

        /// <summary>
        /// Double.Equals makes NaN components compare equal to each other, unlike ==.
        /// </summary>
        public Boolean Equals(AffineMatrix matrix) {
            if (Object.ReferenceEquals(matrix, null)) { return false; }
            if (Object.ReferenceEquals(matrix, this)) { return true; }
            return offsetX.Equals(matrix.offsetX) && offsetY.Equals(matrix.offsetY) && m22.Equals(matrix.m22) && m11.Equals(matrix.m11) && m12.Equals(matrix.m12) && m21.Equals(matrix.m21);
        }

        /// <summary>
        /// Each component difference must be strictly below tolerance, so a tolerance of 0 matches
        /// only the same instance.
        /// </summary>
        public Boolean Equals(AffineMatrix matrix, Double tolerance) {
            if (Object.ReferenceEquals(matrix, null)) { return false; }
            if (Object.ReferenceEquals(matrix, this)) { return true; }
            return System.Math.Abs(offsetX - matrix.offsetX) < tolerance
                && System.Math.Abs(offsetY - matrix.offsetY) < tolerance
                && System.Math.Abs(m22 - matrix.m22) < tolerance
                && System.Math.Abs(m11 - matrix.m11) < tolerance
                && System.Math.Abs(m12 - matrix.m12) < tolerance
                && System.Math.Abs(m21 - matrix.m21) < tolerance;
        }

        public override Boolean Equals(Object obj) { return Equals(obj as AffineMatrix); }
        
        /// <summary>
        /// XORs the component hashes, so matrices that are equal under Equals(AffineMatrix) get
        /// equal hashes.
        /// </summary>
        public override Int32 GetHashCode() {
            return m11.GetHashCode() ^ m12.GetHashCode() ^
                m21.GetHashCode() ^ m22.GetHashCode() ^
                offsetX.GetHashCode() ^ offsetY.GetHashCode();
        }

        /// <summary>
        /// Reads six numbers from the reader's start in constructor order (m11, m12, m21, m22,
        /// offsetX, offsetY), each preceded by a TrySkipOptional call for a comma. The parse
        /// succeeds only if a final TrySkipOptional after the sixth number returns false.
        /// </summary>
        public static Boolean TryParse(NumberReader reader, out AffineMatrix result) {
            var position = 0;
            Double M00, M10, M01, M11, OffsetX, OffsetY;
            if (reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out M00)
                && reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out M10)
                && reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out M01)
                && reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out M11)
                && reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out OffsetX)
                && reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out OffsetY)
                && !reader.TrySkipOptional(',', ref position)) {
                result = new AffineMatrix(M00, M10, M01, M11, OffsetX, OffsetY);
                return true;
            }
            else {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Uses the 2×2 determinant m11·m22 − m12·m21. Only an exact zero is rejected, and then
        /// matrix stays null. Example: (2, 0, 0, 2, 4, 6) has determinant 4 and inverts to (0.5, 0,
        /// 0, 0.5, −2, −3), which maps (4, 6) back to (0, 0).
        /// </summary>
        public Boolean TryInvert(out AffineMatrix matrix) {
            matrix = null;
            var determinant = -m12 * m21 + m11 * m22;
            if (determinant == 0) { return false; }

            matrix = new AffineMatrix(
                m22 / determinant, -m12 / determinant, -m21 / determinant, m11 / determinant,
                (-m22 * offsetX + m21 * offsetY) / determinant,
                (m12 * offsetX - m11 * offsetY) / determinant
            );

            return true;
        }

        /// <summary>
        /// Throws InvalidOperationException when the determinant is zero; TryInvert reports this
        /// case with false instead.
        /// </summary>
        public AffineMatrix Invert() {
            AffineMatrix inverse;
            if (TryInvert(out inverse)) { return inverse; }
            throw new System.InvalidOperationException();
        }

        public AffineMatrix Clone() {
            return new AffineMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Shared by Identity, CreateTranslation(0, 0), the identity checks and the Multiply
        /// shortcuts.
        /// </summary>
        static readonly AffineMatrix identity = new AffineMatrix(1, 0, 0, 1, 0, 0);
    }
}
