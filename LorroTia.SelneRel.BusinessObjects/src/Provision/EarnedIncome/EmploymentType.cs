using System;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome
{
  /// <summary>
  /// Kind of earned income. Mixed combines Employed and SelfEmployed, the value
  /// given when a provision has employments of both kinds; 0 means no employment.
  /// </summary>
  [Serializable]
  [Flags]
  public enum EmploymentType
  {
    Unemployed   = 0,
    Employed     = 1,
    SelfEmployed = 2,
    Mixed        = 3,
    Unknown      = 4
  }
}
