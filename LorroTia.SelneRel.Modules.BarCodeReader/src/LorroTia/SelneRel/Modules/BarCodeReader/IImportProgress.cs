namespace LorroTia.SelneRel.Modules.BarCodeReader
{
	using System;

	/// <summary>
	/// Receives the progress of reading barcodes, one step per page
	/// </summary>
	public interface IImportProgress
	{
		/// <summary>
		/// Sets the number of steps.
		/// </summary>
		/// <param name="totalCount">The total count.</param>
		void SetTotalCount(Int32 totalCount);

		/// <summary>
		/// Advances the progress by one step.
		/// </summary>
		void Increase();
	}
}
