using System;

using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using OxyPlot;
using OxyPlot.Annotations;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting
{
	/// <summary>
	/// Containing the data, the annotations (rectangular ranges) and which bar (Id of bar for graphic) should have this range.
	/// The annotations are used in the graphic. The ID of the bar is used in the WaterfallBarItem to check the annotation.
	/// </summary>
	[Serializable]
	public class IGGraphicBlockData : BasicGraphicBlockData
	{
		/// <summary>
		/// The net succession
		/// </summary>
		private decimal _netSuccession;

		/// <summary>
		/// Gets or sets the net succession.
		/// </summary>
		/// <value>
		/// The net succession.
		/// </value>
		[ExportableValueAttribute("netSuccession")]
		public decimal NetSuccession
		{
			get { return _netSuccession; }
			set { _netSuccession = value; }
		}

		/// <summary>
		/// The succession tax
		/// </summary>
		private decimal _giftTax;

		/// <summary>
		/// Gets or sets the succession tax.
		/// </summary>
		/// <value>
		/// The succession tax.
		/// </value>
		[ExportableValueAttribute("successionTax")]
		public decimal SuccessionTax
		{
			get { return _giftTax; }
			set { _giftTax = value; }
		}
	}
}
