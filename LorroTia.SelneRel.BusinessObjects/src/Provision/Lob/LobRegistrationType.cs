using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob
{
  /// <summary>
  /// How a LOB plan was entered; migration 152 reads 1 as InsuranceCertificate.
  /// </summary>
  [Serializable]
  public enum LobRegistrationType
  {
    PlanDefinition       = 0,
    InsuranceCertificate = 1
  }
}
