/*
 * Finds and creates mappers by reflection. The constructor lists candidate classes from this
 * assembly once, and GetMapper picks the first one assignable to the requested Mapper pair and
 * creates a new instance of it on every call.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LorroTia.EvriVia.UtilitiesStandard.Mapping;


    public class MapperFactory
    {
        private readonly IEnumerable<Type> types;

        private static MapperFactory instance;

        private MapperFactory()
        {
            // GetConstructor(Type.EmptyTypes) finds only a public parameterless constructor.
            // Classes with private constructors, such as the singleton mappers in this namespace,
            // are therefore never returned.
            this.types =
                this.GetType()
                    .Assembly.GetTypes()
                    .Where(
                        type =>
                        type.IsClass && !type.IsAbstract && !type.IsInterface && type.BaseType != null
                        && null != type.GetConstructor(Type.EmptyTypes));
        }

        public static MapperFactory Instance => instance ?? (instance = new MapperFactory());

        public Mapper<T1, T2> GetMapper<T1, T2>() where T1 : class, new() where T2 : class, new()
        {
            var type = this.types.FirstOrDefault(w => typeof(Mapper<T1, T2>).IsAssignableFrom(w));

            if (type == null)
            {
                // When no class matches, the result is null rather than an exception, so callers
                // have to check it.
                return null;
            }

            return (Mapper<T1, T2>)Activator.CreateInstance(type);
        }
    }
}
