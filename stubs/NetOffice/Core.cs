// Stand-in for the NetOffice core (NetOffice namespace): the wrapper base class and the late-bound
// invoker, as the add-in calls them. No COM object is behind a wrapper.
using System;
using System.Collections.Generic;

namespace NetOffice
{
    /// <summary>Base of every wrapper; the wrapped object is kept as given.</summary>
    public class COMObject : IDisposable
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public COMObject() { }

        /// <summary>Wraps a COM object of the host (kept by nothing here).</summary>
        public COMObject(COMObject parentObject, object comProxy) { }

        /// <summary>Late-bound properties (read by <see cref="Invoker"/>).</summary>
        public IDictionary<string, object> LateBoundProperties => properties;

        public virtual void Dispose() { }
    }

    /// <summary>Late-bound access to members of a wrapper.</summary>
    public class Invoker
    {
        public static Invoker Default { get; } = new Invoker();

        public object PropertyGet(COMObject comObject, string name)
            => comObject != null && comObject.LateBoundProperties.TryGetValue(name, out var value) ? value : null;
    }
}
