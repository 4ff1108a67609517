namespace Dalronia {

	/// <summary>
	/// Implementation of the <see cref="Dalronia.SideMap"/>
	/// </summary>
	internal class SideSet<T> : SideMap<T>, IIndexedValue<T> {
		#region Private fields of the class

		/// <summary>
		/// Left side
		/// </summary>
		private T left;

		/// <summary>
		/// Bottom side
		/// </summary>
		private T bottom;

		/// <summary>
		/// Right side
		/// </summary>
		private T right;

		/// <summary>
		/// Top side
		/// </summary>
		private T top;

		#endregion

		#region Constructors of the class

		/// <summary>
		/// Creates empty instance of the class
		/// </summary>
		public SideSet() {
		}

		/// <summary>
		/// Cretes instance of the class with respective filling of all sides
		/// </summary>
		/// <param name="left">Left side value</param>
		/// <param name="bottom">Bottom side value</param>
		/// <param name="right">Right side value</param>
		/// <param name="top">Top side value</param>
		public SideSet(
			T left, 
			T bottom, 
			T right, 
			T top
			) {

			this.left = left;
			this.bottom = bottom;
			this.right = right;
			this.top = top;
		}

		/// <summary>
		/// Cretes instance of the class with respective filling of plain sides
		/// </summary>
		/// <param name="horizontal">Plain value along X axis</param>
		/// <param name="vertical">Plain value along Y axis</param>
		public SideSet(T horizontal, T vertical) {
			// For a reference type T, left and right share one object, as do top and bottom, so a
			// change made through one side's reference shows on its opposite.
			left = right = horizontal;
			bottom = top = vertical;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Makes instance of the class with respective filling of the sides
		/// from input parameters
		/// </summary>
		/// <param name="orientation"><see cref="Dalronia.WritingOrientation"/></param>
		/// <param name="overValue">Corner value for horizontal direction</param>
		/// <param name="overOpposite">Corner value for vertical direction</param>
		/// <param name="beginValue">Opposite corner value for horizontal direction</param>
		/// <param name="beginOpposite">Opposite corner value for vertical direction</param>
		public static SideSet<T> FromPairs(WritingOrientation orientation, T overValue, T overOpposite, T beginValue, T beginOpposite) {
			SideSet<T> result = new SideSet<T>();
			// Over is filled before Begin. When both name sides of the same axis, the second call
			// replaces the first pair.
			result.SetPair(orientation.Over, overValue, overOpposite);
			result.SetPair(orientation.Begin, beginValue, beginOpposite);
			return result;
		}

		/// <summary>
		/// Makes instance of the class with respective filling of the sides
		/// from input parameters
		/// </summary>
		/// <param name="orientation"><see cref="Dalronia.WritingOrientation"/></param>
		/// <param name="leftValue">Corner value for left side</param>
		/// <param name="topValue">Corner value for top side</param>
		/// <param name="rightValue">Opposite corner value for right side</param>
		/// <param name="bottomValue">Opposite corner value for bottom side</param>
		public static SideSet<T> FromLeftAndTop(WritingOrientation orientation, T leftValue, T topValue, T rightValue, T bottomValue) {
			SideSet<T> result = new SideSet<T>();
			// The side that orientation.Left names gets leftValue, and its opposite gets
			// rightValue.
			result.SetPair(orientation.Left, leftValue, rightValue);
			result.SetPair(orientation.Top, topValue, bottomValue);
			return result;
		}

		#endregion

		#region Implementation of the interface, IIndexedValue

		/// <summary>
		/// Indexer-property defines value from tow single values
		/// for both directions
		/// </summary>
		/// <param name="side">
		/// Index value for determination of metrical direction
		/// </param>
		/// <returns>
		/// Defined value
		/// </returns>
		public T this[Side side] {
			get {
				switch (side) {
					case Side.Left:
						return this.left;
					case Side.Bottom:
						return this.bottom;
					case Side.Right:
						return this.right;
					case Side.Top:
						return this.top;
					default:
						// Any value outside the four named sides throws, for reads and writes
						// alike.
						throw new System.ArgumentException("Unknown side", "side");
				}
			}
			set {
				switch (side) {
					case Side.Left:
						this.left = value;
						break;
					case Side.Bottom:
						this.bottom = value;
						break;
					case Side.Right:
						this.right = value;
						break;
					case Side.Top:
						this.top = value;
						break;
					default:
						throw new System.ArgumentException("Unknown side", "side");
				}
			}
		}

		/// <summary>
		/// Indexer-member defines pair of the sides for two single values:
		/// value <c>value</c> for singale side
		/// and value <c>opposite</c> for respective opposite side
		/// </summary>
		/// <param name="side">
		/// Index value for determination of metrical direction
		/// </param>
		/// <param name="value">
		/// Value <c>value</c> for metrical direction
		/// represented by <c>side</c> arguemnt
		/// </param>
		/// <param name="opposite">
		/// Value <c>opposite</c> for respective opposite direction
		/// </param>
		public void SetPair(Side side, T value, T opposite) {
			// Each call writes both sides of one axis and leaves the other axis untouched.
			// Example: SetPair(Side.Right, a, b) stores right = a and left = b.
			switch (side) {
				case Side.Left:
					this.left = value;
					this.right = opposite;
					break;
				case Side.Bottom:
					this.bottom = value;
					this.top = opposite;
					break;
				case Side.Right:
					this.right = value;
					this.left = opposite;
					break;
				case Side.Top:
					this.top = value;
					this.bottom = opposite;
					break;
				default:
					throw new System.ArgumentException("Unknown side", "side");
			}
		}
		#endregion

		#region Implementation of the interface, SideMap
		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <param name="deep">
		/// A flag defines whether to clone object of type <c>T</c>
		/// in <c>true</c> state, or just copy reference in <c>false</c> state
		/// </param>
		/// <returns>Cloned or/and copied instance</returns>
		public SideMap<T> Clone(bool deep) {
			
			// A deep clone needs every non-null side to implement ICloneable, or the cast throws
			// InvalidCastException. A shallow clone copies values or references as they are.
			if (deep) {
				return new SideSet<T>(
					SideSet<T>.Clone(this.left), 
					SideSet<T>.Clone(this.bottom), 
					SideSet<T>.Clone(this.right), 
					SideSet<T>.Clone(this.top)
					);
			}
			return new SideSet<T>(
				this.left,
				this.bottom,
				this.right,
				this.top
				);
		}

		/// <summary>
		/// Special cloning type parameter depended procedure
		/// </summary>
		/// <param name="value">Value to clone</param>
		/// <returns>Cloned value or default value for <c>null</c></returns>
		internal static T Clone(T value) {
			// Null sides stay default(T). For a value type T the boxed value is never null, so it
			// too must implement ICloneable.
			if (object.ReferenceEquals(value, null)) {
				return default(T);
			}
			return (T)(((System.ICloneable) value).Clone());
		}
		#endregion
	}
}
