/*
 * Resolves serialized type names by finding the assembly among those already loaded in the current
 * AppDomain, matching its full name exactly. The binder does not load assemblies itself. A single
 * lazily created instance records every loaded assembly when it is constructed. It then subscribes
 * to AssemblyLoad so that later loads are added to the same dictionary. The load handler and
 * BindToType both lock on that dictionary.
 */
namespace LorroTia.EvriVia.UtilitiesStandard.Serialization {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Threading;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;

    public class LoadedAssembliesBinder : SerializationBinder {
        private readonly Dictionary<string, Assembly> loadedAssemblies;

        /// <summary>
        /// ExecutionAndPublication creates the binder only once, so only one AssemblyLoad handler
        /// is attached even under concurrent first access.
        /// </summary>
        private static readonly Lazy<LoadedAssembliesBinder> lazyInstance = new Lazy<LoadedAssembliesBinder>(() => new LoadedAssembliesBinder(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static LoadedAssembliesBinder Instance => lazyInstance.Value;

        private LoadedAssembliesBinder() {
            Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
            this.loadedAssemblies = new Dictionary<string, Assembly>();
            loaded.ForEach(assembly => {
                               // Skips a full name that is already present and keeps the first
                               // assembly seen, because Add would throw on a duplicate key.
                               if (!this.loadedAssemblies.ContainsKey(assembly.FullName)) {
                                   this.loadedAssemblies.Add(assembly.FullName, assembly);
                               }
                           });

            AppDomain.CurrentDomain.AssemblyLoad += this.CurrentDomainAssemblyLoad;
        }

        private void CurrentDomainAssemblyLoad(object sender, AssemblyLoadEventArgs args) {
            lock (this.loadedAssemblies) {
                if (!this.loadedAssemblies.ContainsKey(args.LoadedAssembly.FullName)) {
                    this.loadedAssemblies.Add(args.LoadedAssembly.FullName, args.LoadedAssembly);
                }
            }
        }

        /// <summary>
        /// Returns null when no loaded assembly has this exact full name or when that assembly has
        /// no such type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            Type typeToDeserialize = null;
            Assembly assemblyToBind;
            bool found;
            lock (this.loadedAssemblies) {
                found = this.loadedAssemblies.TryGetValue(assemblyName, out assemblyToBind);
            }

            if (found) {
                typeToDeserialize = assemblyToBind.GetType(typeName);
            }

            return typeToDeserialize;
        }
    }
}
