/*
 * Builds Mapper<T1, T2> instances by searching this assembly with reflection, so callers never
 * name a concrete mapper class. The type list is gathered once, when the single shared instance is
 * created.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    public class MapperFactory
    {
        private readonly IEnumerable<Type> types;
        private static MapperFactory instance = null;
        private MapperFactory()
        {
            // GetTypes runs once here. Where is deferred, so each GetMapper call re-runs this
            // filter over the stored array. Only concrete classes with a public parameterless
            // constructor qualify, because Activator.CreateInstance needs one.
            types = GetType().Assembly.GetTypes().Where(type => 
            type.IsClass && !type.IsAbstract && !type.IsInterface && type.BaseType != null && null != type.GetConstructor(Type.EmptyTypes));
        }


        public static MapperFactory Instance => instance ?? (instance = new MapperFactory());

        public Mapper<T1, T2> GetMapper<T1, T2>() where T1 : class, new() where T2 : class, new()
        {
            // Takes the first type assignable to the requested Mapper<T1, T2>. If two classes
            // matched the same pair, assembly type order would decide which one is used.
            Type m = types.FirstOrDefault(w => typeof(Mapper<T1, T2>).IsAssignableFrom(w));
            if(m == null)
            {
                // Callers must handle null when no mapper exists for the pair.
                return null;
            }

            return (Mapper<T1, T2>)Activator.CreateInstance(m);
        }
    }
}
