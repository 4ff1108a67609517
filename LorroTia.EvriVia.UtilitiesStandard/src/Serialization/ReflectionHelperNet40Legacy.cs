/*
 * Extension that returns the first attribute of type T declared directly on a member, ignoring
 * inherited ones, or null if none.
 */
namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;
    using System.Linq;
    using System.Reflection;

    public static class ReflectionHelperNet40Legacy {
        public static T GetAttribute<T>(this MemberInfo meminfo) where T : Attribute {
            return meminfo.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        }
    }
}
