using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// Insured salary of a plan definition, numbered like the matching
  /// LobSalaryDefinitionType codes.
  /// </summary>
  [Serializable]
  public enum SalaryDefinitionType
  {
    AccordingToLob                                        = 0,
    WithoutCoordinationDeduction                          = 1,
    WithoutSalaryLimitWithCoordinationDeduction           = 2,
    WithoutSalaryLimitWithoutCoordinationDeduction        = 3,
    SalaryLimitAccidentInsuranceWithCoordinationDeduction = 4,
    IndividualSalaryLimit                                 = 5
  }
}
