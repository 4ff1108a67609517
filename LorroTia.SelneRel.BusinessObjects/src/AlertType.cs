/*
 * Alert severity levels; the explicit ordinals 0 to 3 keep stored or serialized integers tied to
 * the same member.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects
{
  public enum AlertType
  {
    //ValueName     = ordinal
    Information = 0,
    Warning     = 1,
    Success     = 2,
    Error       = 3
  }
}
