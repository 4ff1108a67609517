/*
 * Mutable pair of integer bounds.
 */
namespace VelbeVik.Interface.BusinessObjects
{
    public class MinMaxValue
    {
        /// <summary>
        /// Stored as given, and both start at 0; nothing keeps MinValue at or below MaxValue.
        /// </summary>
        private int _minValue;

        private int _maxValue;

        public int MinValue
        {
            get
            {
                return this._minValue;
            }
            set
            {
                this._minValue = value;
            }
        }

        public int MaxValue
        {
            get
            {
                return this._maxValue;
            }
            set
            {
                this._maxValue = value;
            }
        }
    }
}
