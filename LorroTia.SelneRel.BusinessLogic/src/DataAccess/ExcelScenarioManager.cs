/*
 * Loads and saves the Excel scenarios of a dossier, along with the values each scenario holds,
 * through DAOs taken from the shared unit of work. Reading fetches the scenarios by dossier id and
 * then refills each one's value list. Saving a dossier upserts every scenario it carries, writes
 * that scenario's values, and deletes stored scenarios the dossier no longer lists. Values are
 * synchronised the same way one level down: a scenario is saved before its values, so each value
 * is stamped with the scenario's id as it stands after that save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  internal class ExcelScenarioManager:ManagerBase
  {
    public ExcelScenarioManager(IUnitOfWork unitOfWork)
      :base(unitOfWork)
    {
    }


    #region public methods

    public IList<ExcelScenario> GetExcelScenariosByDossier(int dossierId)
    {
      List<ExcelScenario> list = UnitOfWork.GetExcelScenarioDao().GetItemsByDossierId(dossierId).ToList();

      foreach (ExcelScenario excelScenario in list)
        LoadExcelValues(excelScenario);

      return list;
    }

    public void SaveExcelScenarios(Dossier dossier)
    {
      //read all exisiting scenarios
      var oldExcelScenarios = UnitOfWork.GetExcelScenarioDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

      //update current and new scenarios
      if (dossier.ExcelScenarios != null)
      {
        // Each listed scenario is taken out of the stored set. An id that is absent from it, such
        // as one not yet stored, is simply ignored by Remove. Whatever remains after the loop is
        // deleted below.
        foreach (ExcelScenario excelScenario in dossier.ExcelScenarios)
        {
          //remove scenario from old scenario list
          oldExcelScenarios.Remove(excelScenario.Id);

          //save new/updated scenario in database
          excelScenario.DossierId = dossier.Id;
          SaveExcelScenario(excelScenario);
        }
      }

      //remove deleted scenarios in database
      foreach (ExcelScenario excelScenario in oldExcelScenarios.Values)
      {
        DeleteExcelScenario(excelScenario);
      }
    }


    public ExcelScenario SaveExcelScenario(ExcelScenario excelScenario)
    {
      if (excelScenario == null)
      {
        throw new ArgumentNullException(nameof(excelScenario));
      }

      UnitOfWork.GetExcelScenarioDao().SaveItem(excelScenario);
      SaveExcelValues(excelScenario);

      return excelScenario;
    }


    public void DeleteExcelScenario(ExcelScenario excelScenario)
    {
      if (excelScenario == null)
      {
        throw new ArgumentNullException(nameof(excelScenario));
      }

      UnitOfWork.GetExcelScenarioDao().DeleteItem(excelScenario);
    }

    #endregion


    #region private methods

    private void LoadExcelValues(ExcelScenario excelScenario)
    {
      IExcelValueDao excelValueDao = UnitOfWork.GetExcelValueDao();
      excelScenario.Values.Clear();
      excelScenario.Values.AddRange(excelValueDao.GetItemsByExcelScenarioId(excelScenario.Id));
    }


    private void SaveExcelValues(ExcelScenario excelScenario)
    {
      if (excelScenario.Values == null)
        return;

      IExcelValueDao excelValueDao = UnitOfWork.GetExcelValueDao();
      // Ids of the values stored now. Each id still found in the scenario's list is struck out,
      // leaving only the ones to delete. Example: stored 1, 2, 3 and a list holding 2, 3 and a new
      // value leaves 1 to delete.
      IList<int> oldValueIds = excelValueDao.GetItemsIdsByExcelScenarioId(excelScenario.Id);
      foreach (ExcelValue excelValue in excelScenario.Values)
      {
        oldValueIds.Remove(excelValue.Id);
        excelValue.ExcelScenarioId = excelScenario.Id;
      }

      // Saves first and deletes after, with every value already carrying the scenario id set in
      // the loop above.
      excelValueDao.SaveItems(excelScenario.Values);
      excelValueDao.DeleteItems(oldValueIds);
    }

    #endregion
  }
}
