using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting
{
   /// <summary>
   /// defines the data that shall be part of a graphic block for a single dommicile.
   /// <para>extends data from <see cref="GraphicData"/> with dommicile specific data</para>
   /// </summary>
   [Serializable]
   public class RGSingleDomicileGraphicData : GraphicData
   {
      /// <summary>
      /// Gets or sets the canton.
      /// </summary>
      /// <value>The canton.</value>
      [ExportableValue("canton",
                       ExportableEnumKey = "cantonTypeCode")]
      public CantonType Canton { get; set; }

      /// <summary>
      /// Gets or sets the canton tax.
      /// </summary>
      /// <value>The canton tax.</value>
      [ExportableValue("cantonTax")]
      public decimal CantonTax { get; set; }

      /// <summary>
      /// Gets or sets the municipality tax.
      /// </summary>
      /// <value>The municipality tax.</value>
      [ExportableValue("municipalityTax")]
      public decimal MunicipalityTax { get; set; }

      /// <summary>
      /// Gets or sets the parish tax.
      /// </summary>
      /// <value>The parish tax.</value>
      [ExportableValue("parishTaxTotal")]
      public decimal ParishTaxTotal { get; set; }

      /// <summary>
      /// Gets or sets the total tax.
      /// </summary>
      /// <value>The total tax.</value>
      [ExportableValue("totalTax")]
      public decimal TotalTax { get; set; }

      /// <summary>
      /// Gets or sets the net gain.
      /// </summary>
      /// <value>The net gain.</value>
      [ExportableValue("netGain")]
      public decimal NetGain { get; set; }

      /// <summary>
      /// Gets or sets transfer seller taxes.
      /// </summary>
      /// <value>The transfer seller tax.</value>
      [ExportableValue("transferSellerTax")]
      public decimal TransferSellerTax { get; set; }
   }
}
