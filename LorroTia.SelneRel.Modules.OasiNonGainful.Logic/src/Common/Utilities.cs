/*
 * Returns the overridden nullable value when one is set, otherwise the supplied default value.
 */
namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Common;


internal static class Utilities
{

    #region public static methods
    public static T GetValueFromOverriddenOrDefaultValue<T>(T? overriddenValue, T defaultValue)
        where T : struct
    {
        return overriddenValue ?? defaultValue;
    }
    #endregion
}
