/*
 * Works out vertical font metrics for Type 1 and CFF fonts from their blue-zone hint arrays and
 * font box. Both constructors load the four blue arrays and then derive cap height, x height,
 * ascent and descent. The inherited Load turns these into anchor lines by dividing them by the
 * given scale.
 */
using System.Drawing;

namespace Dalronia.Fonts
{
	internal class Type1Metrics : MetricsBase
	{
        private readonly Rectangle fontBox;
        private int[] BlueVal = null;
        private int[] OthBlues = null;
        private int[] FamiBlues = null;
        private int[] FamiOthBlues = null;

		/// <summary>
		/// Uses the parameterless base constructor, so the font's own ascent and descent are not
		/// read. Search sets every metric.
		/// </summary>
		public Type1Metrics(Type1FontFile font, Rectangle fontBox, int scale)
		{
			this.fontBox = fontBox;
			this.scale = scale;

            this.GetVal(font.GetPrivateEntry("BlueValues"), ref this.BlueVal);
            this.GetVal(font.GetPrivateEntry("OtherBlues"), ref this.OthBlues);
            this.GetVal(font.GetPrivateEntry("FamilyBlues"), ref this.FamiBlues);
            this.GetVal(font.GetPrivateEntry("FamilyOtherBlues"), ref this.FamiOthBlues);
            this.Search();
        }

		public Type1Metrics(CffFont font, Rectangle fontBox, int scale)
		{
			this.fontBox = fontBox;
			this.scale = scale;

			this.GetVal(font.BlueValues, ref this.BlueVal);
			this.GetVal(font.OtherBlues, ref this.OthBlues);
			this.GetVal(font.FamilyBlues, ref this.FamiBlues);
			this.GetVal(font.FamilyOtherBlues, ref this.FamiOthBlues);
			this.Search();
        }

        /// <summary>
        /// For example, [-15, 15, 480, 15] becomes [-15, 0, 480, 495]. A null array leaves the
        /// field null.
        /// </summary>
        private void GetVal(double[] arr, ref int[] val)
        {
            if (arr == null) return;
            val = new int[arr.Length];
            double sum = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                // CFF stores each value as its difference from the one before, so the values are
                // summed. Fractions are cut off toward zero when the sums are cast to int.
                sum += arr[i];
                val[i] = (int)sum;
            }
        }

        /// <summary>
        /// A null entry casts to null and leaves the field null. Any non-null entry must be a
        /// PsArray.
        /// </summary>
        private void GetVal(ICloneableFontItem item, ref int[] arr)
        {
            PsArray array = (PsArray)item;
            if (array != null)
                arr = array.ToIntArray();
        }

        private void Search()
        {
            // BlueValues[2] is taken as cap height and BlueValues[4] as x height, with 700 and 450
            // when the array is too short. In the [-15, 0, 480, 495] example, cap height is 480
            // and x height falls back to 450.
            if (BlueVal != null && BlueVal.Length >= 3)
                capHeight = BlueVal[2];
            else
                capHeight = 700;

            if (BlueVal != null && BlueVal.Length >= 5)
                xHeight = BlueVal[4];
            else
                xHeight = 450;

            // For a System.Drawing.Rectangle, Bottom is Y+Height and Top is Y. A box at Y=-250
            // with Height 1000 and an overshoot of 0 gives ascent 750 and descent -250.
            this.ascent = fontBox.Bottom - this.BaselineOvershoot;
            this.descent = fontBox.Top - this.BaselineOvershoot;
        }

        #region  Get

        public int[] BlueValues
        {
            get { return BlueVal; }
        }

        public int[] OtherBlues
        {
            get { return OthBlues; }
        }

        public int[] FamilyBlues
        {
            get { return FamiBlues; }
        }

        public int[] FamilyOtherBlues
        {
            get { return FamiOthBlues; }
        }

		/// <summary>
		/// The second summed BlueValues entry, or 0 when there are fewer than two. It is subtracted
		/// from both font box edges.
		/// </summary>
		public int BaselineOvershoot
		{
			get
			{
				if (BlueVal != null && BlueVal.Length >= 2) return BlueVal[1];
				return 0;
			}
		}

		/// <summary>
		/// True only when none of the four blue arrays was found.
		/// </summary>
		public bool IsEmpty
		{
			get { return BlueVal == null && OthBlues == null && FamiBlues == null && FamiOthBlues == null; }
		}
        		
        #endregion
	}
}
