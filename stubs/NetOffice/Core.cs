// Stand-in for the NetOffice core (NetOffice namespace): the wrapper base class and the late-bound
// invoker, as the add-in calls them. The "COM object" behind a wrapper is another stand-in object: a
// wrapper made of one shares its state, so both stand for the same object of the host.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace NetOffice
{
    /// <summary>Base of every wrapper; the state of the object it stands for is kept by name.</summary>
    public class COMObject : IDisposable
    {
        private readonly Dictionary<string, object> properties;

        public COMObject() { properties = new Dictionary<string, object>(); }

        /// <summary>Wraps an object of the host: a stand-in object shares its state with the wrapper.</summary>
        public COMObject(COMObject parentObject, object comProxy)
        {
            properties = (comProxy as COMObject)?.properties ?? new Dictionary<string, object>();
        }

        /// <summary>The object's properties by name (also read late-bound by <see cref="Invoker"/>).</summary>
        public IDictionary<string, object> LateBoundProperties => properties;

        /// <summary>The property's value, created the first time it is read.</summary>
        protected T Get<T>(Func<T> create, [CallerMemberName] string name = null)
        {
            if (!properties.TryGetValue(name, out var value))
            {
                properties[name] = value = create();
            }

            return (T)value;
        }

        protected void Set(object value, [CallerMemberName] string name = null) => properties[name] = value;

        /// <summary>An event's handlers, kept with the state so that every wrapper raises and takes the same.</summary>
        protected void AddHandler(Delegate handler, [CallerMemberName] string name = null)
            => properties["event:" + name] = Delegate.Combine(properties.TryGetValue("event:" + name, out var d) ? (Delegate)d : null, handler);

        protected void RemoveHandler(Delegate handler, [CallerMemberName] string name = null)
            => properties["event:" + name] = Delegate.Remove(properties.TryGetValue("event:" + name, out var d) ? (Delegate)d : null, handler);

        protected T Handlers<T>(string name) where T : Delegate
            => properties.TryGetValue("event:" + name, out var d) ? (T)d : null;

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
