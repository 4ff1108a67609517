namespace LorroTia.SelneRel.Modules.BarCodeReader
{
	using System;

	/// <summary>
	/// A class which hold temporary barcode data
	/// </summary>
	public class BarcodeData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BarcodeData"/> class.
		/// </summary>
		/// <param name="taxYear">The tax year.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="data">The data.</param>
		public BarcodeData(Int32? taxYear, BarcodeDataType dataType, String data)
		{
			// Stays null when the header carries no tax year; the other two values are stored
			// exactly as given, with no validation here.
			this.TaxYear = taxYear;
			this.RawDataType = dataType;
			this.Data = data;
		}

		/// <summary>
		/// Plain mutable holder with no invariants of its own, so any consumer may overwrite its
		/// fields after extraction.
		/// </summary>
		private String data;

		private Int32? taxYear;

		private BarcodeDataType rawDataType;

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		public String Data
		{
			get { return this.data;}
			set { this.data = value;}
		}

		/// <summary>
		/// Gets or sets the tax year.
		/// </summary>
		public Int32? TaxYear
		{
			get { return this.taxYear;}
			set { this.taxYear = value;}
		}

		/// <summary>
		/// Gets or sets the type of the raw data.
		/// </summary>
		public BarcodeDataType RawDataType
		{
			get { return this.rawDataType;}
			set { this.rawDataType = value;}
		}
	}
}
