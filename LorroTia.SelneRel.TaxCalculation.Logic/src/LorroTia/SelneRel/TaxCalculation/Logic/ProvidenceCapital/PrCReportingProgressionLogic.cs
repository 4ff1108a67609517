namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital
{
   using System;
   using System.Collections.Generic;

   using LorroTia.SelneRel.BusinessObjects;

   using LorroTia.SelneRel.Reporting;
   using LorroTia.SelneRel.ReportingInterfaces.Logic;
   using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

   /// <summary>
   /// defines report logic implementation for report dataprocessors for the providence capital tax calculation
   /// </summary>
   public class PrCReportingProgressionLogic : ReportingLogic<IList<ProvidenceCapitalVariant>>
   {
      #region Fields

      /// <summary>
      /// Fixed id that identifies this reporting logic, so changing it breaks anything looking the
      /// logic up by id.
      /// </summary>
      readonly Guid _reportingLogicId = new Guid("{6904534E-0A09-4695-B0CD-082758B2E53B}");

      #endregion

      #region ReportingLogic Members

      /// <summary>
      /// Gets the report logic id
      /// </summary>
      /// <value><see cref="Guid"/></value>
      public override Guid ReportingLogicId
      {
         get { return _reportingLogicId; }
      }

      /// <summary>
      /// Gets the report logic name
      /// </summary>
      /// <value><see cref="string"/></value>
      public override string ReportingLogicName
      {
         get { return Resources.PrCReportingProgressionLogicName; }
      }


      /// <summary>
      /// returns a list of all available report dataprocessors for the current tax calculation
      /// </summary>
      /// <returns><see cref="IList{T}"/></returns>
      protected override IList<IReportDataProcessor<IList<ProvidenceCapitalVariant>>> GetAvailableDataProcessors()
      {
         // Only the progression processor is offered for this calculation.
         return new List<IReportDataProcessor<IList<ProvidenceCapitalVariant>>>
                   {
                      new ProvidenceCapitalProgressionProcessor()
                   };
      }


      /// <summary>
      /// loads a taxcalculation variant by its dossier id
      /// </summary>
      /// <param name="dossierId">id of a dossier</param>
      /// <returns>instance of TData</returns>
      protected override IList<ProvidenceCapitalVariant> LoadData(int dossierId)
      {
         // Loading by dossier id is not available here, so any call throws.
         throw new NotImplementedException("TODO: implement for service use");
      }

      #endregion
   }
}
