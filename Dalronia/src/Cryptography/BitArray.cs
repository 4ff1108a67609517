/*
 * Stores a fixed number of bits and reads or writes either a single bit or a run of up to 32 bits
 * packed into an int. Create picks the storage by size: one int for at most 32 bits, or an int
 * array holding 32 bits per element. The public indexers check indices against length and only
 * then call the abstract Internal* methods, which do no checks of their own. Bit i sits at bit i %
 * 32 of word i / 32, and in a range read bit start becomes the least significant bit of the
 * result.
 */
using System;
using System.Collections;



namespace Dalronia.Cryptography
{
    /// <summary>
    /// Подтипы позволяют использовать битовые массивы с фиксированным размером. В
    /// подтипах устанавливается контроль за правильностью индексов. 
    /// </summary>
    internal abstract class BitArray
    {
        /// <summary>
        /// Длина массива
        /// </summary>
        protected int length;

        #region Методы

        /// <summary>
        /// Возвращает целое значение из цепочки битов
        /// </summary>
        /// <param name="start">Начальный индекс</param>
        /// <param name="end">Конечный индекс</param>
        /// <returns>Целое значение</returns>
        internal abstract int InternalIntegerGetter(int start, int end);

        /// <summary>
        /// Устанавливает целое значение для диапазона битов
        /// </summary>
        /// <param name="start">Начальный индекс</param>
        /// <param name="end">Конечный индекс</param>
        /// <param name="value">Устанавливаемое значение</param>
        internal abstract void InternalIntegerSetter(int start, int end, int value);

        /// <summary>
        /// Возвращает бит в указанном индексе
        /// </summary>
        /// <param name="index">Индекс</param>
        /// <returns>Значение бита</returns>
        internal abstract bool InternalBitGetter(int index);

        /// <summary>
        /// Устанавливает значение бита в указанном индексе
        /// </summary>
        /// <param name="index">Индекс</param>
        /// <param name="value">Устанавливаемое значение</param>
        internal abstract void InternalBitSetter(int index, bool value);

        /// <summary>
        /// Устанавливает всем элементам значение false
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Создает копию текущего экземпляра
        /// </summary>
        /// <returns>Копия текущего экземпляра</returns>
        public abstract BitArray Clone();

        /// <summary>
        /// Создает экземпляр BitArray.
        /// </summary>
        /// <param name="capacity">Вместимость создаваемого массива.</param>
        /// <returns>Экземпляр BitArray.</returns>
        public static BitArray Create(int capacity)
        {
            // A negative capacity throws. Zero is accepted and gives an empty array whose indexers
            // reject every index. Capacity 32 picks the single-word type and 33 picks the array
            // type.
            if (capacity < 0)
                throw new ArgumentException("capacity must be > 0");
            else if (capacity <= 32)
                return new UIntArrayIterator(capacity);
            else
                return new BitArrayEnumerator(capacity);
        }

        #endregion


        #region Свойства

        /// <summary>
        /// Возвращает целое значение из цепочки битов, или устанавливает целое значение для диапазона битов
        /// </summary>
        /// <param name="start">Начальный индекс</param>
        /// <param name="end">Конечный индекс</param>
        /// <returns>Целое значение</returns>
        public int this[int start, int end]
        {
            get
            {
                // A range includes both ends and is at most 32 bits wide (end - start ≤ 31) so
                // that it fits an int. For example, [4, 7] covers four bits, while [0, 32] is
                // rejected as 33 bits.
                if (start < 0 || start > end || end >= length || (end - start) > 31)
                    throw new ArgumentException("invalid range");
                return this.InternalIntegerGetter(start, end);
            }
            set
            {
                if (start < 0 || start > end || end >= length || (end - start) > 31)
                    throw new ArgumentException("invalid range");
                this.InternalIntegerSetter(start, end, value);
            }
        }

        /// <summary>
        /// Возвращает бит в указанном индексе, либо устанавливает значение бита в указанном индексе
        /// </summary>
        /// <param name="index">Индекс</param>
        /// <returns>Значение бита</returns>
        public bool this[int index]
        {
            get
            {
                // The subclass accessors index storage without bounds checks, so every public bit
                // read or write must pass this test first.
                if (index < 0 || index >= this.length)
                    throw new ArgumentOutOfRangeException("index");
                return this.InternalBitGetter(index);
            }
            set
            {
                if (index < 0 || index >= this.length)
                    throw new ArgumentOutOfRangeException("index");
                this.InternalBitSetter(index, value);
            }
        }

        /// <summary>
        /// Возвращает длину массива
        /// </summary>
        public int Length
        {
            get
            {
                return length;
            }
        }

        /// <summary>
        /// Текстовое представление битового массива
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(this.length);
            for (int i = 0; i < this.length; i++)
            {
                // Bit 0 is appended first, so the leftmost character is the lowest index, the
                // reverse of ordinary binary numeral order.
                sb.Append(this.InternalBitGetter(i) ? '1' : '0');
            }
            return sb.ToString();
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Защищенный конструктор.
        /// </summary>
        protected BitArray() { }

        #endregion

        #region Реализация подтипов

        /// <summary>
        /// Keeps all bits in one int. Create uses this type only for capacities up to 32, so every
        /// valid index is a legal shift count.
        /// </summary>
        private class UIntArrayIterator : BitArray
        {
            private int data;

            public UIntArrayIterator(int capacity)
                : base()
            {
                this.length = capacity;
            }

            #region Методы

            internal override bool InternalBitGetter(int index)
            {
                if ((data & (1 << index)) != 0)
                    return true;
                else
                    return false;
            }

            internal override void InternalBitSetter(int index, bool value)
            {
                if (value)
                    this.data |= (1 << index);
                else
                    this.data &= ~(1 << index);
            }

            internal override int InternalIntegerGetter(int start, int end)
            {
                // Shifts the field down to bit 0, then masks it to end - start + 1 bits, since
                // shifting uint.MaxValue right by 31 - (end - start) leaves that many ones. For
                // start 4 and end 7 the mask is uint.MaxValue >> 28 = 0xF. Working in uint keeps
                // the right shift from copying the sign bit.
                return unchecked((int)(((uint)data >> start) & (uint.MaxValue >> (32 - end + start - 1))));
            }

            internal override void InternalIntegerSetter(int start, int end, int value)
            {
                // Clears the target field, then cuts value to the field width before OR-ing it in,
                // so surplus high bits cannot spill into neighbouring bits. For start 4, end 7 and
                // value 0x1F, only 0xF is written.
                data &= ~(unchecked((int)(uint.MaxValue >> (31 - end + start))) << start);
                value &= unchecked((int)(uint.MaxValue >> (31 - end + start)));
                this.data |= value << start;
            }

            public override void Reset()
            {
                this.data = 0;
            }

            public override BitArray Clone()
            {
                UIntArrayIterator res = new UIntArrayIterator(length);

                res.data = this.data;

                return res;
            }

            public override int GetHashCode()
            {
                return data;
            }

            /// <summary>
            /// Equality and the hash both rest on the stored word alone, which keeps them
            /// consistent.
            /// </summary>
            public override bool Equals(Object obj)
            {
                UIntArrayIterator objV = obj as UIntArrayIterator;
                if (objV == null)
                    return false;

                return this.data == objV.data;

            }

            #endregion
        }

        private class BitArrayEnumerator : BitArray
        {
            private int[] data;

            public BitArrayEnumerator(int capacity)
                : base()
            {
                this.length = capacity;
                // Rounds up to whole words: capacity 33 gives (33 + 31) / 32 = 2 ints. The upper
                // 31 bits of the second word lie beyond Length and are never reached through the
                // indexers.
                data = new int[(capacity + 31) / 32];
            }

            protected BitArrayEnumerator(BitArrayEnumerator that)
                : base()
            {
                this.length = that.Length;
                // The array is cloned so that the copy and the source can change independently.
                this.data = (int[])that.data.Clone();
            }


            #region Методы

            internal override bool InternalBitGetter(int index)
            {
                if ((this.data[index / 32] & (1 << (index % 32))) != 0)
                    return true;
                else
                    return false;
            }

            internal override void InternalBitSetter(int index, bool value)
            {
                if (value)
                    this.data[index / 32] |= (1 << (index % 32));
                else
                    this.data[index / 32] &= ~(1 << (index % 32));
            }

            internal override int InternalIntegerGetter(int start, int end)
            {
                int firstIndex = start / 32;
                int lastIndex = end / 32;
                int firstIntIndex = start % 32;
                int lastIntIndex = end % 32;

                // A run of at most 32 bits touches either one word or two neighbouring words. When
                // both ends share a word, the read is the same shift-and-mask as in the
                // single-word type, using in-word offsets.
                if (firstIndex == lastIndex)
                    return unchecked((int)((uint)data[firstIndex] >> firstIntIndex & uint.MaxValue >> firstIntIndex + 31 - lastIntIndex));
                else
                {
                    // Across a boundary, the low part is the top 32 - firstIntIndex bits of the
                    // first word, and the high part is the low lastIntIndex + 1 bits of the next
                    // word, shifted above it. The parts never overlap, so adding them equals OR.
                    // firstIntIndex is never 0 here, because a run starting at a word's bit 0 fits
                    // in that word. For start 30 and end 33, word 0's bits 30–31 become result
                    // bits 0–1, and word 1's bits 0–1 become result bits 2–3.
                    return unchecked((int)((uint)data[firstIndex] >> firstIntIndex)
                        + (int)(((uint)data[lastIndex] & uint.MaxValue >> 31 - lastIntIndex) << (32 - firstIntIndex)));
                }
            }

            internal override void InternalIntegerSetter(int start, int end, int value)
            {
                int firstIndex = start / 32;
                int lastIndex = end / 32;
                int firstIntIndex = start % 32;
                int lastIntIndex = end % 32;

                if (firstIndex == lastIndex)
                {
                    data[firstIndex] &= ~(unchecked((int)(uint.MaxValue >> (31 - lastIntIndex + firstIntIndex))) << firstIntIndex);
                    value &= unchecked((int)(uint.MaxValue >> (31 - lastIntIndex + firstIntIndex)));
                    data[firstIndex] |= value << firstIntIndex;
                }
                else
                {
                    // Cuts value to the range width first, so the pieces shifted below carry only
                    // bits belonging to the range.
                    value &= unchecked((int)(uint.MaxValue >> (31 - end + start)));
                    int firstValue = value;
                    int lastValue = value;

                    // The range runs to the top of the first word, so every bit from firstIntIndex
                    // upward is cleared. The following left shift of value drops the bits destined
                    // for the next word.
                    this.data[firstIndex] &= ~(-1 << firstIntIndex);
                    firstValue <<= firstIntIndex;

                    // The unsigned shift moves the bits that did not fit in the first word down to
                    // bit 0 of the last word. For start 30, end 33 and value 0b1011, word 0 gets
                    // 0b11 at bits 30–31 and word 1 gets 0b10 at bits 0–1.
                    lastValue = unchecked((int)((uint)lastValue >> (32 - firstIntIndex)));

                    this.data[firstIndex] |= firstValue;

                    // Clears only the low lastIntIndex + 1 bits of the last word, leaving its bits
                    // above the range untouched.
                    this.data[lastIndex] &= ~unchecked((int)(uint.MaxValue >> (31 - lastIntIndex)));
                    this.data[lastIndex] |= lastValue;
                }
            }

            public override BitArray Clone()
            {
                return new BitArrayEnumerator(this);
            }

            public override void Reset()
            {
                for (int i = 0; i < this.data.Length; i++)
                    this.data[i] = 0;
            }

            /// <summary>
            /// XOR of all words: arrays holding equal words hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                int res = 0;
                for (int i = 0; i < this.data.Length; i++)
                    res ^= data[i];
                return res;
            }

            public override bool Equals(Object obj)
            {
                BitArrayEnumerator objV = obj as BitArrayEnumerator;
                if (objV == null)
                    return false;

                // Equal lengths give data arrays of equal size, so the loop below stays in bounds
                // for both.
                if (objV.length != this.length)
                    return false;

                for (int i = 0; i < this.data.Length; i++)
                    if (objV.data[i] != this.data[i])
                        return false;

                return true;
            }

            #endregion

        }

        #endregion
    }
}
