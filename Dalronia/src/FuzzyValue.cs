using System;
using Dalronia.Collections;

namespace Dalronia
{
	/// <summary>
	/// Represents the sizing data of a layout block which includes
	/// the minimal, optimal and maximal size.
	/// </summary>
	internal abstract class FuzzyValue
	{
		/// <summary>
		/// Gets the priority constant of lengths that are summed instead of
		/// being stretched or shrunk.
		/// </summary>
		public const int ForcePriority = Int32.MaxValue;

		/// <summary>
		/// Gets a value indicating whether the value yields empty data for
		/// the first and final parts, while the middle part keeps its size.
		/// </summary>
		public abstract bool Inverted
		{
			get;
		}

		/// <value>
		/// Gets a value indicating wether the size of the instance is empty,
		/// that is, all its attributes are equal to zero.
		/// </value>
		public abstract bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// Gets the length data of the given part.
		/// </summary>
		public abstract Data this[bool firstPart, bool finalPart]
		{
			get;
		}

		/// <summary>
		/// Creates a new object from the minimum, optimum and maximum lengths,
		/// the priority and the inverted flag.
		/// </summary>
		public static FuzzyValue Create(double minLen, double optLen, double maxLen,
										  int force, bool inverted)
		{
			return new Scalar(new FuzzyValue.Data(minLen, optLen, maxLen, force), inverted);
		}

		/// <summary>
		/// Creates a new object from the given data which is empty at the first
		/// and/or the final part.
		/// </summary>
		public static FuzzyValue Create(Data data, bool emptyFirst, bool emptyFinal)
		{
			// When both or neither end is empty, a Scalar is enough: inverted empties first and
			// final parts together. Only a one-sided case needs a Group.
			if (emptyFirst == emptyFinal)
				return new Scalar(data, emptyFirst);
			Group result = new Group(data);
			if (emptyFirst)
				result.Corner10 = result.Corner11 = EmptyData;
			if (emptyFinal)
				result.Corner01 = result.Corner11 = EmptyData;
			return result;
		}

		/// <summary>
		/// A shortcut for the <see cref="FuzzyValue.Create(double,double,double,int,bool)"/> function. This
		/// setups the minimum, optimum and maximum to the same value.
		/// </summary>
		///
		/// <param name="length">
		///	A numeic value for a length. </param>
		public static FuzzyValue Create(double length, int force, bool inverted)
		{
			return Create(length, length, length, force, inverted);
		}

		/// <summary>
		///	Creates an empty group.
		/// </summary>
		public static FuzzyValue CreateGroup()
		{
			return new Group();
		}

		/// <summary>
		/// Joins the given values in sequence, each one appended at the right side.
		/// </summary>
		public static FuzzyValue Union(params FuzzyValue[] items)
		{
			Group result = new Group();
			foreach (FuzzyValue item in items)
				result.AddRight(item);
			return result;
		}

		/// <summary>
		/// Computes the exact length of the item for the given range value
		/// (-1..1).
		/// </summary>
		public double GetLength(bool firstPart, bool finalPart, double perc)
		{
			return this[firstPart, finalPart].GetLength(perc);
		}

		/// <summary> Computes the joint of two values. If one of them is
		/// <tt>null</tt> or the global %Empty instance, the other one is
		/// returned and no new instance is created. </summary>
		///
		/// <param name="a">
		/// The value at the left side. </param>
		///
		/// <param name="b">
		/// The value at the right side. </param>
		///
		/// <returns>
		/// A combined value. </returns>
		public static FuzzyValue Combine(FuzzyValue a, FuzzyValue b)
		{
			// Checked by reference. An unrelated Scalar that merely equals Empty is still
			// combined.
			if (a == null  ||  a == Empty)
				return b;
			if (b == null  ||  b == Empty)
				return a;

			Scalar sa = a as Scalar;
			Scalar sb = b as Scalar;
			// Two scalars of the same inversion reduce to one Scalar. Mixed inversions need a
			// Group, because the ends then differ from the middle.
			if (sa != null && sb != null && sa.Inverted == sb.Inverted)
			{
				return new Scalar(
					Data.Combine(sa.Data, sb.Data), sa.Inverted);
			}
			Group result = new Group();
			if (sa != null)
			{
				result.AddLeft(sa.Data, sa.Inverted);
			}
			else
			{
				result.AddLeft((Group)a);
			}
			if (sb != null)
			{
				result.AddRight(sb.Data, sb.Inverted);
			}
			else
			{
				result.AddRight((Group)b);
			}

			return result;
		}

		public virtual FuzzyValue Clone()
		{
			return this;
		}

		internal static void Set(ref Group dst, Group src)
		{
			if (src == null)
				dst = null;
			else if (dst == null)
				dst = new Group(src);
			else
				dst.Set(src);
		}

		#region Protected interface
		protected FuzzyValue()
		{
		}
		#endregion Protected interface

		/// <summary>
		/// Priority Int32.MinValue is below every real priority, so Data.Combine returns the other
		/// operand and Data.Reduce drops this side. Code compares EmptyData by reference, so an
		/// equal but separate instance is not treated as empty.
		/// </summary>
		public static readonly Data EmptyData = new Data( 0, 0, 0, Int32.MinValue );
		/// <summary>
		/// The shared empty value: inverted, so every part yields EmptyData. Combine, AddLeft and
		/// AddRight test for it by reference and skip it.
		/// </summary>
		public static readonly FuzzyValue Empty = new Scalar( EmptyData, true );


		/// <summary>
		/// Size data.
		/// </summary>
		public class Data : IEquatable<Data>
		{
			/// <summary> Minimum possible space. </summary>
			internal double min;

			/// <summary> Optimum space of the object. </summary>
			internal double mid;

			/// <summary> Maximum possible space. </summary>
			internal double max;

			private int priority;

			private Data()
			{
			}

			private Data(DataBuilder src)
			{
				min = src.min;
				mid = src.mid;
				max = src.max;
				priority = src.priority;
			}

			public Data(double minLen, double midLen, double maxLen, int priority)
			{
				max = maxLen;
				min = minLen;
				mid = midLen;
				this.priority = priority;
			}

			public Data(double length, int priority)
			{
				max = mid = min = length;
				this.priority = priority;
			}


			#region Properties

			public double Min
			{
				get { return min; }
			}
			public double Mid
			{
				get { return mid; }
			}

			public double Max
			{
				get { return max; }
			}

			public int Priority
			{
				get { return priority; }
			}

			/// <summary>
			/// Computes a length on the axis in the given ratio of the stretching
			/// of the gap.
			/// </summary>
			public double GetLength(double alpha)
			{
				// alpha below -1 clamps to min and above 1 clamps to max. Between them it is
				// linear on each half. Example: min 2, mid 6, max 10 gives 4 at alpha -0.5 and 8
				// at alpha 0.5.
				if (alpha <= -1.0)
				{
					return min;
				}
				else if (alpha <= 0.0)
				{
					return min + (1 + alpha) * (mid - min);
				}
				else if (alpha <= 1.0)
				{
					return mid + alpha * (max - mid);
				}
				else
				{
					return max;
				}
			}

			/// <summary>
			/// Determines whether all lenth components are zero.
			/// </summary>
			public bool IsZero()
			{
				return min == 0.0
					&& mid == 0.0
					&& max == 0.0;
			}

			/// <summary>
			/// Gets the text form of the object.
			/// </summary>
			public override string ToString()
			{
				if (Object.ReferenceEquals(this, EmptyData)) return "#empty";
				if (min == mid && mid == max)
				{
					return String.Format("{0:f2}[{1}]", min,
						priority == ForcePriority ? "force" : priority.ToString()
					);
				}
				else
				{
					return String.Format("{0:f2};{1:f2};{2:f2}[{3}]", min, mid, max,
						priority == ForcePriority ? "force" : priority.ToString()
					);
				}
			}

			#endregion


			#region IEquatable<Data> Members

			public bool Equals(Data other)
			{
				if (Object.ReferenceEquals(null, other)) return false;
				if (Object.ReferenceEquals(this, other)) return true;
				return priority == other.priority
					&& min.Equals(other.min)
					&& mid.Equals(other.mid)
					&& max.Equals(other.max);
			}

			#endregion


			public override bool Equals(object other)
			{
				if (Object.ReferenceEquals(null, other)) return false;
				if (Object.ReferenceEquals(this, other)) return true;
				return Equals(other as Data);
			}


			public override int GetHashCode()
			{
				int result = min.GetHashCode();
				result = (result * 397) ^ mid.GetHashCode();
				result = (result * 397) ^ max.GetHashCode();
				// Priority is mixed in raw, so equal lengths with different priorities hash
				// differently, which matches Equals.
				result = (result * 397) ^ priority;
				return result;
			}


			/// <summary> Reduces two adjacent length datas. </summary>
			///
			/// <remarks>
			/// <p> The one with the lower priority is replaced by %EmptyData.
			/// If the priority is the same and is not %ForcePriority, the one
			/// with the lower optimum is dropped; with equal optimums the ranges
			/// are intersected into the second one and the first becomes
			/// %EmptyData. </p>
			/// </remarks>
			public static void Reduce(ref Data first, ref Data second)
			{
				// A null or empty first side is kept and second is left unchanged. Second must not
				// be null once first is set, because its priority is read next.
				if (first == null || first == EmptyData)
				{
					return;
				}
				if (first.priority < second.priority)
				{
					first = EmptyData;
					return;
				}

				if (first.priority > second.priority)
				{
					second = EmptyData;
					return;
				}

				// Two forced values of equal priority are both kept, so their lengths can still
				// add up later.
				if (first.priority != ForcePriority)
				{
					if (first.mid > second.mid)
					{
						second = first;
						first = EmptyData;
						return;
					}
					else if (first.mid < second.mid)
					{
						first = EmptyData;
						return;
					}
					// Equal optimums: second takes the intersected range and the optimum. The
					// result can have min above max when the ranges do not overlap; no check is
					// made here.
					double newMin = Math.Max(first.min, second.min);
					double newMax = Math.Min(first.max, second.max);
					second = new Data(newMin, first.mid, newMax, first.priority);
					first = EmptyData;
				}
			}

			/// <summary> Computes the joint of two length data.</summary>
			///
			/// <remarks>
			/// <p> The one with the higher priority is taken. If both are
			/// %ForcePriority, their sum is computed. Otherwise the one with
			/// the higher optimum is taken; with equal optimums the ranges
			/// are intersected.
			/// </p>
			/// </remarks>
			public static Data Combine(Data a, Data b)
			{
				// Higher priority wins outright. Example: 5;10;15[2] combined with 8[3] gives
				// 8[3], with no blending of the ranges.
				if (a.priority < b.priority) return b;
				// Reached only with equal or lower priority on the right; an empty left operand
				// wins over another empty one, so EmptyData keeps its identity.
				if (a.priority == Int32.MinValue) return a; // empty
				if (a.priority > b.priority) return a;

				// Forced lengths are summed, not merged. Example: 3[force] with 4[force] gives
				// 7[force]. A zero side returns the other unchanged so no new instance is made.
				if (a.priority == ForcePriority)
				{
					if (a.IsZero()) return b;
					if (b.IsZero()) return a;
					return new Data(a.min + b.min, a.mid + b.mid, a.max + b.max, ForcePriority);
				}
				// With equal, non-forced priority, the larger optimum wins whole: 2;5;9[1] with
				// 1;6;7[1] gives 1;6;7[1].
				if (a.mid > b.mid) return a;
				if (a.mid < b.mid) return b;

				// Equal optimums: the ranges are intersected. Example: 2;5;9 and 3;5;8 give 3;5;8.
				// An operand that already equals the intersection is returned as is, so equal
				// inputs keep reference identity, which Group relies on when comparing corners.
				double min = Math.Max(a.min, b.min);
				double max = Math.Min(a.max, b.max);
				if (a.min == min && a.max == max) return a;
				if (b.min == min && b.max == max) return b;

				return new Data(min, a.mid, max, a.priority);
			}

			public void ApplyAlpha(double alpha)
			{
				// Collapses the range onto one point, so later GetLength calls return that length
				// for any alpha. This mutates the instance, including any instance shared through
				// the cache.
				max = mid = min = GetLength(alpha);
			}

			#region DataBuilder class

			/// <summary>
			/// Represents the structure that holds the length parameters which are
			/// mutable.
			/// </summary>
			public class DataBuilder : Data
			{
				private int minLevel;
				private int midLevel;
				private int maxLevel;
				private int priorityLevel;
				readonly Set<FuzzyValue.Data> @set;
				readonly Data original;

				public DataBuilder(Set<Data> @set, Data original)
				{
					this.@set = @set;
					this.original = original;
					// Reset applies the original at level 0, so any Set* call with priority 0 or
					// more can override it.
					Reset();
				}

				/// <summary>
				/// Setup the minimum value if the priority is
				///	higher or equal to the recent minimum assignment.
				/// </summary>
				///
				/// <param name="minLen">
				///	A new value to setup the minimum length. </param>
				///
				/// <param name="priority">
				///	The priority of the assignment. </param>
				public void SetMin(double minLen, int priority)
				{
					// Ties go to the later call, so among equal priorities the last assignment
					// wins.
					if (priority >= minLevel)
					{
						min = minLen;
						minLevel = priority;
					}
				}

				/// <summary>
				/// Setup the optimum value if the priority is
				///	higher or equal to the recent optimum assignment.
				/// </summary>
				///
				/// <param name="midLen">
				///	A new value to setup the optimum length. </param>
				///
				/// <param name="priority">
				///	The priority of the assignment. </param>
				public void SetMid(double midLen, int priority)
				{
					if (priority >= midLevel)
					{
						mid = midLen;
						midLevel = priority;
					}
				}

				/// <summary>
				/// Setup the maximum value if the priority is
				///	higher or equal to the recent maximum assignment.
				/// </summary>
				///
				/// <param name="maxLen">
				///	A new value to setup the maximum length. </param>
				///
				/// <param name="priority">
				///	The priority of the assignment. </param>
				public void SetMax(double maxLen, int priority)
				{
					if (priority >= maxLevel)
					{
						max = maxLen;
						maxLevel = priority;
					}
				}

				/// <summary>
				/// Sets the priority of the data only if the priority of the
				/// assignment is higher or equal to the recent one.
				/// </summary>
				///
				/// <param name="value">
				/// A new priority of the data. </param>
				///
				/// <param name="priority">
				/// The priority of the assignment. </param>
				public void SetPriority(int value, int priority)
				{
					if (priority >= priorityLevel)
					{
						this.priority = value;
						priorityLevel = priority;
					}
				}

				/// <summary>
				/// Gets the default value of the gap.
				/// </summary>
				public Data Original
				{
					get { return original; }
				}

				/// <summary>
				/// Assigns another length data to the one. The priority is used
				/// for all following assignments.
				/// </summary>
				///
				/// <param name="src">
				/// A object source to assign to the <em>this</em>. </param>
				///
				/// <param name="priority">
				/// A new priority to apply in following assignments. </param>
				public void Set(Data src, int priority)
				{
					min = src.min;
					mid = src.mid;
					max = src.max;
					this.priority = src.priority;
					// All levels take the given priority, so later assignments below it are
					// ignored until Reset.
					minLevel = midLevel = maxLevel = priorityLevel = priority;
				}

				/// <summary>
				/// Sets the selected bounds to the given length, each one only
				/// if its recent assignment has a lower or equal priority.
				/// </summary>
				///
				/// <param name="length">
				/// The length to assign.
				/// </param>
				///
				/// <param name="min">
				/// Use the length to setup the minimum.
				/// </param>
				///
				/// <param name="mid">
				/// Use the length to setup the optimum.
				/// </param>
				///
				/// <param name="max">
				/// Use the length to setup the maximum.
				/// </param>
				///
				/// <param name="priority">
				/// The priority of the assignment.
				/// </param>
				public void Set(double length,
						bool min, bool mid, bool max,
						int priority)
				{
					if (min) SetMin(length, priority);
					if (mid) SetMid(length, priority);
					if (max) SetMax(length, priority);
				}

				/// <summary>
				/// Reset all attributes to the default.
				/// </summary>
				public void Reset()
				{
					Set(original, 0);
				}

				/// <summary> Brings the minimum, optimum and maximum into order. </summary>
				///
				/// <remarks>
				/// <p> Bounds that were not assigned follow the optimum; on a conflict
				/// the bound assigned with the higher priority wins. </p>
				/// </remarks>
				public void Normalize()
				{
					// A bound left at level 0 while the optimum was assigned follows the optimum.
					// Example: only SetMid(5, 1) called gives min = max = 5, not the original
					// bounds.
					if (minLevel == 0 && midLevel > 0)
					{
						min = mid;
					}
					if (maxLevel == 0 && midLevel > 0)
					{
						max = mid;
					}

					// Conflicts go to the higher level; on a tie, min is kept against max and mid
					// is kept against min or max. The three checks run in this order, so a later
					// check can undo the effect of an earlier one.
					if (min > max)
					{
						if (maxLevel > minLevel)
							min = max;
						else
							max = min;
					}

					if (min > mid)
					{
						if (minLevel > midLevel)
							mid = min;
						else
							min = mid;
					}

					if (max < mid)
					{
						if (maxLevel > midLevel)
							mid = max;
						else
							max = mid;
					}
				}

				public Data Create()
				{
					// Normalize runs before hashing so that equal normalized values share one
					// cached entry.
					Normalize();
					if (@set != null)
					{
						int hashCode = @set.GetHashCode(this);
						int position = @set.FindEntry(this, hashCode);
						if (position != -1)
						{
							// A cache hit increases the entry's count and returns the shared
							// instance; callers must not mutate it, for example with ApplyAlpha.
							@set.Entries[position].value++;
							return @set.Entries[position].Key;
						}
						else
						{
							var result = new Data(this);
							@set.Insert(hashCode, result, 1);
							return result;
						}
					}
					else
					{
						// Only this branch resets the builder; after a cache lookup it keeps its
						// settings.
						var result = new Data(this);
						Reset();
						return result;
					}
				}
			}
			#endregion DataBuilder class
		}

		#region Scalar class

		/// <summary>
		/// A single length data, possibly empty at the first and final parts.
		/// </summary>
		public class Scalar : FuzzyValue, IEquatable<Scalar>
		{
			private readonly Data data;
			private bool inverted;

			public Scalar(Data data, bool inverted)
			{
				this.data = data;
				this.inverted = inverted;
			}

			public override Data this[bool firstPart, bool finalPart]
			{
				get
				{
					// An inverted scalar is empty at either end and keeps its data only in the
					// middle part (neither first nor final).
					if (inverted && (firstPart || finalPart))
						return EmptyData;
					else
						return data;
				}
			}

			public override bool Inverted
			{
				get { return inverted; }
			}

			/// <summary>
			/// Gets the available length data in the object.
			/// </summary>
			public Data Data
			{
				get { return data; }
			}

			public override bool IsEmpty
			{
				get
				{
					// Empty is always empty. EmptyData with inverted set is empty too. Any other
					// value counts as empty only if its lengths are zero, its priority is 0 and it
					// is inverted.
					if (this != Empty)
						if (data != EmptyData || !inverted)
							return data.IsZero() && data.Priority == 0 && inverted;
					return true;
				}
			}

			#region IEquatable<Scalar> Members

			public bool Equals(Scalar other)
			{
				if (Object.ReferenceEquals(null, other)) return false;
				if (Object.ReferenceEquals(this, other)) return true;
				return other.inverted == inverted
					&& CommonUtilities.Equals<Data>(other.data, data);
			}

			#endregion

			public override bool Equals(object obj)
			{
				if (Object.ReferenceEquals(null, obj)) return false;
				if (Object.ReferenceEquals(this, obj)) return true;
				return Equals(obj as Scalar);
			}

			public override int GetHashCode()
			{
				int result = 0;
				result = (result * 397) ^ data.GetHashCode();
				result = (result * 397) ^ inverted.GetHashCode();
				return result;
			}

			public override string ToString()
			{
				if (Object.ReferenceEquals(this, Empty)) return "#empty";
				if (inverted) return data + "?";
				return data.ToString();
			}

			#region ScalarBuilder class

			/// <summary>
			/// A mutable scalar which collects assignments by priority.
			/// </summary>
			public class ScalarBuilder : Scalar
			{
				private int invertedLevel;
				readonly Set<Scalar> @set;
				readonly Scalar original;

				/// <summary>
				/// Constructs the builder and resets it to the original value.
				/// </summary>
				public ScalarBuilder(Data.DataBuilder data, Set<Scalar> @set, Scalar original) : base(data, true)
				{
					this.@set = @set;
					this.original = original;
					Reset();
				}

				public void SetInverted(bool inverted, int priority)
				{
					if (priority >= invertedLevel)
					{
						this.inverted = inverted;
						invertedLevel = priority;
					}
				}

				/// <summary>
				/// Assigns the inverted flag and the lengths of the source, the
				/// lengths scaled by @multiply and shifted by @add.
				/// </summary>
				public void SetFrom(Scalar source, int priority, double add, double multiply)
				{
					SetInverted(source.inverted, priority);
					// Each bound is scaled and then shifted. Example: min 4 with multiply 2 and
					// add 1 gives 9. A negative multiply reverses the order, which Normalize
					// corrects later.
					Data.SetMin(source.data.min * multiply + add, priority);
					Data.SetMid(source.data.mid * multiply + add, priority);
					Data.SetMax(source.data.max * multiply + add, priority);
					Data.SetPriority(source.data.Priority, priority);
				}

				public new Data.DataBuilder Data
				{
					get { return (Data.DataBuilder)data; }
				}

				/// <summary>
				/// Assigns another scalar to the one. The priority is used
				/// for all following assignments.
				/// </summary>
				///
				/// <param name="src">
				/// A object source to assign to the <em>this</em>. </param>
				///
				/// <param name="priority">
				/// A new priority to apply in following assignments. </param>
				public void Set(Scalar src, int priority)
				{
					inverted = src.inverted;
					invertedLevel = priority;
					Data.Set(src.data, priority);
				}

				/// <summary>
				/// Reset all attributes to the default.
				/// </summary>
				public void Reset()
				{
					Set(original, 0);
				}

				public Scalar Create()
				{
					Data.Normalize();

					Scalar result;
					if (@set != null)
					{
						int hashCode = @set.GetHashCode(this);
						int position = @set.FindEntry(this, hashCode);
						if (position != -1)
						{
							@set.Entries[position].value++;
							result = @set.Entries[position].Key;
						}
						else
						{
							// Data.Create goes through the data builder's own cache, if any, and
							// resets it when it has none. The scalar Reset below then restores
							// both.
							result = new Scalar(Data.Create(), inverted);
							@set.Insert(hashCode, result, 1);
						}
					}
					else
					{
						result = new Scalar(Data.Create(), inverted);
					}
					// The builder is always reset after Create, so every Create starts again from
					// original.
					Reset();
					return result;
				}
			}
			#endregion ScalarBuilder class
		}
		#endregion Scalar class

		#region Group class
		/// <summary> Holds separate length data for each combination of the
		/// first and final part.</summary>
		internal class Group : FuzzyValue
		{
			/// <summary>
			/// The first digit is the first-part flag and the second the final-part flag, as read
			/// by the indexer: Corner10 is a first part that is not final, Corner00 is the middle.
			/// </summary>
			internal Data Corner11;
			internal Data Corner10;
			internal Data Corner01;
			internal Data Corner00;

			#region Constructors
			public Group(Group src)
			{
				Set(src);
			}

			/// <summary>
			/// Creates a joinable length empty of data.
			/// </summary>
			public Group()
				: this(EmptyData)
			{
			}

			public Group(Data initialData)
			{
				Corner11 =
				Corner10 =
				Corner01 =
				Corner00 = initialData;
			}
			#endregion

			internal void Clear()
			{
				Corner00 =
				Corner01 =
				Corner10 =
				Corner11 = EmptyData;
			}

			internal void AddRight(Data data, bool inverted)
			{
				if (inverted)
				{
					// Corner11 is EmptyData only for an inverted group, whose ends are all empty;
					// adding another inverted value then changes the middle alone.
					if (Corner11 == EmptyData)
					{
						Corner00 = Data.Combine(Corner00, data);
					}
					else if (Corner00 == Corner10)
					{
						Corner00
							= Corner10
							= Data.Combine(data, Corner10);
					}
					else
					{
						Corner00 = Data.Combine(data, Corner00);
						Corner10 = Data.Combine(data, Corner10);
					}
				}
				else
				{
					// Non-inverted data reaches the final part, so the final corners are computed
					// from the non-final ones. Those are then copied back, because the appended
					// data now ends every part.
					if (Corner10 == Corner00)
					{
						Corner11 = Corner01
							= Data.Combine(data, Corner10);
					}
					else
					{
						Corner11 = Data.Combine(data, Corner10);
						Corner01 = Data.Combine(data, Corner00);
					}
					Corner00 = Corner01;
					Corner10 = Corner11;
				}
			}

			internal void AddLeft(Data data, bool inverted)
			{
				if (inverted)
				{
					if (Corner00 == Corner01)
					{
						Corner00
							= Corner01
							= Data.Combine(data, Corner01);
					}
					else
					{
						Corner00 = Data.Combine(data, Corner00);
						Corner01 = Data.Combine(data, Corner01);
					}
				}
				else
				{
					if (Corner01 == Corner00)
					{
						Corner11 = Corner10
							= Data.Combine(data, Corner00);
					}
					else
					{
						Corner11 = Data.Combine(data, Corner01);
						Corner10 = Data.Combine(data, Corner00);
					}
					Corner00 = Corner10;
					Corner01 = Corner11;
				}
			}

			/// <summary>
			/// Assigns another group to the given one.
			/// </summary>
			internal void Set(Group other)
			{
				Corner11 = other.Corner11;
				Corner10 = other.Corner10;
				Corner01 = other.Corner01;
				Corner00 = other.Corner00;
			}

			/// <summary>
			/// Creates a copy of the object.
			/// </summary>
			public override FuzzyValue Clone()
			{
				return new Group(this);
			}

			/// <summary>
			/// Gets a value indicating wether the object is empty.
			/// </summary>
			public override bool IsEmpty
			{
				// Only the middle corner is tested. A group with EmptyData in the middle but data
				// at the ends still counts as empty and is skipped by AddLeft and AddRight.
				get { return Corner00 == EmptyData; }
			}

			/// <summary> Adds another group at the left side. </summary>
			///
			/// <param name="other">
			/// A group to add to the current object.
			/// </param>
			internal void AddLeft(Group other)
			{
				if (other == null)
					return;
				if (other.IsEmpty)
					return;
				if (IsEmpty)
				{
					Set(other);
					return;
				}
				// An inverted other adds only its middle, since its ends are empty and this group
				// keeps its own ends.
				if (other.Inverted)
				{
					AddLeft(other.Corner00, true);
				}
				else if (Inverted)
				{
					Corner11 = other.Corner11;
					Corner01 = other.Corner01;
					// Shared corners are combined once, so equal corners stay one instance and the
					// equality tests further on take their shorter branch.
					if (other.Corner10 == other.Corner00)
					{
						Corner10 = Corner00 = Data.Combine(other.Corner00, Corner00);
					}
					else
					{
						Corner10 = Data.Combine(other.Corner10, Corner00);
						Corner00 = Data.Combine(other.Corner00, Corner00);
					}
				}
				else
				{
					if (Corner01 == Corner00)
					{
						if (other.Corner10 == other.Corner00)
						{
							Corner00 =
							Corner01 =
							Corner10 =
							Corner11 =
								Data.Combine(other.Corner00, Corner00);
						}
						else
						{
							Corner00 =
							Corner01 =
								Data.Combine(other.Corner00, Corner00);
							Corner10 =
							Corner11 =
								Data.Combine(other.Corner10, Corner00);
						}
					}
					else
					{
						if (other.Corner10 == other.Corner00)
						{
							Corner10 = Corner00
								= Data.Combine(other.Corner00, Corner00);
							Corner11 = Corner01
								= Data.Combine(other.Corner00, Corner01);
						}
						else
						{
							Corner11 = Data.Combine(other.Corner10, Corner01);
							Corner10 = Data.Combine(other.Corner10, Corner00);
							Corner01 = Data.Combine(other.Corner00, Corner01);
							Corner00 = Data.Combine(other.Corner00, Corner00);
						}
					}
				}
			}

			/// <summary>
			/// Adds a single value at the left side.
			/// </summary>
			///
			/// <param name="value">
			/// A value to add.
			/// </param>
			internal void AddLeft(FuzzyValue value)
			{
				if (Object.ReferenceEquals(value, Empty)) return;
				Scalar sp = value as Scalar;
				if (sp != null) AddLeft(sp.Data, sp.Inverted);
				else AddLeft((Group)value);
			}

			internal void AddRight(FuzzyValue value)
			{
				if (Object.ReferenceEquals(value, Empty)) return;
				Scalar sp = value as Scalar;
				if (sp != null) AddRight(sp.Data, sp.Inverted);
				else AddRight((Group)value);
			}

			/// <summary>
			/// Adds the other group at the right side of the <em>this</em> object.
			/// </summary>
			internal void AddRight(Group other)
			{
				if (other == null)
					return;
				if (other.IsEmpty)
					return;
				if (IsEmpty)
				{
					Set(other);
					return;
				}
				if (Inverted)
				{
					Corner11 = other.Corner11;
					Corner10 = other.Corner10;
					if (other.Corner01 == other.Corner00)
					{
						Corner01 = Corner00 = Data.Combine(Corner00, other.Corner00);
					}
					else
					{
						Corner01 = Data.Combine(Corner00, other.Corner01);
						Corner00 = Data.Combine(Corner00, other.Corner00);
					}
				}
				else
				{
					if (Corner01 == Corner00)
					{
						if (other.Corner01 == other.Corner00)
						{
							Corner00 =
							Corner01 =
							Corner10 =
							Corner11 =
								Data.Combine(Corner00, other.Corner00);
						}
						else
						{
							Corner00 =
							Corner10 =
								Data.Combine(Corner00, other.Corner00);
							Corner01 =
							Corner11 =
								Data.Combine(Corner00, other.Corner01);
						}
					}
					else
					{
						if (other.Corner01 == other.Corner00)
						{
							Corner01 = Corner00
								= Data.Combine(Corner00, other.Corner00);
							Corner11 = Corner10
								= Data.Combine(Corner10, other.Corner00);
						}
						else
						{
							Corner11 = Data.Combine(Corner10, other.Corner01);
							Corner10 = Data.Combine(Corner10, other.Corner00);
							Corner01 = Data.Combine(Corner00, other.Corner01);
							Corner00 = Data.Combine(Corner00, other.Corner00);
						}
					}
				}
			}

			/// <summary>
			/// Gets a data on the specified position.
			/// </summary>
			///
			/// <param name="firstPart">
			/// Whether the first part is requested. </param>
			///
			/// <param name="finalPart">
			/// Whether the final part is requested. </param>
			public override Data this[bool firstPart, bool finalPart]
			{
				get
				{
					if (!firstPart)
					{
						return finalPart ? Corner01 : Corner00;
					}
					else
					{
						return finalPart ? Corner11 : Corner10;
					}
				}
			}

			public override bool Inverted
			{
				// A group counts as inverted when its first-and-final corner is the shared
				// EmptyData instance; an equal copy does not count.
				get { return Object.ReferenceEquals(Corner11, EmptyData); }
			}
		}
		#endregion Group class
	}
}
