using System;

namespace Dalronia
{
    /// <summary>
    /// Представляет значение полей во всех направлениях.
    /// </summary>
    internal class Thickness : BoundsBase, SideMap<double>, IIndexedValue<double>, IEquatable<Thickness>
    {
        #region Поля

        /// <summary>
        /// Stored by physical side. The writing-direction-relative views come from the Side
        /// mappings of WritingOrientation.
        /// </summary>
        private double left;
        private double bottom;
        private double right;
        private double top;

        #endregion

        #region Конструкторы


        /// <summary>
        /// Конструктор
        /// </summary>
        public Thickness()
        { }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value">Значение для всех полей</param>
        public Thickness(double value)
        {
            this.left = this.bottom = this.right = this.top = value;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="left">Левое поле</param>
        /// <param name="bottom">Нижнее поле</param>
        /// <param name="right">Правое поле</param>
        /// <param name="top">Верхнее поле</param>
        public Thickness(double left, double bottom, double right, double top)
        {
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.top = top;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="xPading">Горизонтальный отступ</param>
        /// <param name="yPading">Вертикальный отступ</param>
        public Thickness(double xPading, double yPading)
        {
            this.left = this.right = xPading;
            this.bottom = this.top = yPading;
        }

        #endregion


        #region Методы

        /// <summary>
        /// Создает поля, заданные относительно направления письма.
        /// </summary>
        /// <param name="flow">Направление письма.</param>
        /// <param name="over">Поле со стороны Over.</param>
        /// <param name="under">Поле с противоположной стороны.</param>
        /// <param name="begin">Поле со стороны Begin.</param>
        /// <param name="end">Поле с противоположной стороны.</param>
        /// <returns>Поля.</returns>
        public static Thickness CreateInner(WritingOrientation flow, double over, double under, double begin, double end)
        {
            Thickness res = new Thickness();
            // flow.Over names the physical side that receives over, and under goes to the opposite
            // side. The same applies to Begin and end.
            res.SetSidePair(flow.Over, over, under);
            res.SetSidePair(flow.Begin, begin, end);
            return res;
        }

        /// <summary>
        /// Создает поля по сторонам направления письма.
        /// </summary>
        /// <param name="flow">Направление письма.</param>
        /// <param name="left">Левое поле.</param>
        /// <param name="bottom">Нижнее поле.</param>
        /// <param name="right">Правое поле.</param>
        /// <param name="top">Верхнее поле.</param>
        /// <returns>Поля.</returns>
        public static Thickness CreateOuter(WritingOrientation flow, double left, double bottom, double right, double top)
        {
            Thickness res = new Thickness();
            // The pair is passed with the flow's Left side first, so right goes to the side
            // opposite flow.Left, whichever physical side that is.
            res.SetSidePair(flow.Left, left, right);
            // Top comes first here, so bottom is written to the side opposite flow.Top.
            res.SetSidePair(flow.Top, top, bottom);
            return res;
        }

        SideMap<double> SideMap<double>.Clone(bool flag)
        {
            return Clone();
        }

        /// <summary>
        /// Задает значения полей.
        /// </summary>
        /// <param name="side">Сторона.</param>
        /// <param name="value">Значение.</param>
        /// <param name="two">Второе значение.</param>
        public void SetSidePair(Side side, double value, double two)
        {
            // Setting a side and its opposite together. For example, Side.Right with (5, 2) gives
            // right 5 and left 2, the mirror of Side.Left with (2, 5).
            switch (side)
            {
                case Side.Left:
                    this.left = value;
                    this.right = two;
                    break;
                case Side.Bottom:
                    this.bottom = value;
                    this.top = two;
                    break;
                case Side.Right:
                    this.right = value;
                    this.left = two;
                    break;
                case Side.Top:
                    this.top = value;
                    this.bottom = two;
                    break;
                default: throw new ArgumentException("Unknown side", "side");
            }
        }

        /// <summary>
        /// Возвращает дополненную фигуру. 
        /// </summary>
        /// <param name="point">ТОчка, но которую надо построить дополнение.</param>
        /// <param name="flow">Направление письма.</param>
        /// <returns>Дополненная фигура.</returns>
        [Dalronia.Annotations.Inject]
        public BoundingRect InflateRect(Vector2D point, [Dalronia.Annotations.Inject]WritingOrientation flow)
        {
            // Grows the point into a rectangle by the thickness on each flow side. For example,
            // point (10, 10) with left 2, bottom 1, right 3 and top 4 gives (8, 9, 13, 14) when
            // the flow maps each side to itself.
            return new BoundingRect(point.X - this[flow.Left], point.Y - this[flow.Bottom], point.X + this[flow.Right], point.Y + this[flow.Top]);
        }

        /// <summary>
        /// Глубокая копия.
        /// </summary>
        /// <returns>Копия.</returns>
        public virtual Thickness Clone()
        {
            return new Thickness(left, bottom, right, top);
        }

        /// <summary>
        /// Задает поле стороны по полю другого объекта со смещением.
        /// </summary>
        /// <param name="obj">Другой объект.</param>
        /// <param name="value">Смещение.</param>
        /// <param name="side">Сторона.</param>
        public virtual void SetSideFrom(Thickness obj, double value, Side side)
        {
            // Only the given side changes. obj may be this, which then offsets this object's own
            // value.
            this[side] = obj[side] + value;
        }

        /// <summary>
        /// Сумма полей по оси стороны.
        /// </summary>
        /// <param name="side">Сторона</param>
        /// <returns>Сумма полей стороны и противоположной стороны.</returns>
        public double GetSpan(Side side)
        {
            // Opposite sides share one axis, so Left and Right give the same span, and so do
            // Bottom and Top.
            switch (side)
            {
                case Side.Left:
                case Side.Right:
                    return left + right;
                case Side.Bottom:
                case Side.Top:
                    return bottom + top;
                default: throw new ArgumentException("Unknown side", "side");
            }
        }

        /// <summary>
        /// Глубокая копия.
        /// </summary>
        /// <returns>Копия.</returns>
        public Thickness Duplicate()
        {
            return Clone();
        }

        #endregion


        #region Свойства

        /// <summary>
        /// Доступ к полям выбранной стороны.
        /// </summary>
        /// <param name="side">Сторона.</param>
        /// <returns>Поля.</returns>
        public double this[Side side]
        {
            get
            {
                switch (side)
                {
                    case Side.Left:
                        return this.left;
                    case Side.Bottom:
                        return this.bottom;
                    case Side.Right:
                        return this.right;
                    case Side.Top:
                        return this.top;
                    default: throw new ArgumentException("Unknown side", "side");
                }
            }
            set
            {
                switch (side)
                {
                    case Side.Left:
                        this.left = value;
                        return;
                    case Side.Bottom:
                        this.bottom = value;
                        return;
                    case Side.Right:
                        this.right = value;
                        return;
                    case Side.Top:
                        this.top = value;
                        return;
                    default: throw new ArgumentException("Unknown side", "side");
                }
            }
        }

        #endregion

        #region IEquatable<Thickness> Members

        /// <summary>
        /// Сравнение.
        /// </summary>
        /// <param name="obj">Другой объект.</param>
        /// <returns>Результат сравнения.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Thickness);
        }

        /// <summary>
        /// Согласованный хэш.
        /// </summary>
        /// <returns>Хэш.</returns>
        public override int GetHashCode()
        {
            // Combined in the order left, bottom, right, top with multiplier 359. Swapping two
            // sides therefore usually changes the hash.
            int res = left.GetHashCode();
            res = this.bottom.GetHashCode() + res * 359;
            res = this.right.GetHashCode() + res * 359;
            res = this.top.GetHashCode() + res * 359;
            return res;
        }

        public bool Equals(Thickness other)
        {
            if (other == null)
                return false;

            unchecked
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so a thickness holding NaN
                // still equals itself and its clone.
                return left.Equals(other.left) && bottom.Equals(other.bottom)
                       && right.Equals(other.right) && top.Equals(other.top);
            }
        }

        #endregion
    }
}
