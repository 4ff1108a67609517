// Stand-in for the add-in framework's internal runtime: the task pane instances of a collection item
// (the cached list the item keeps, and the read-only view it publishes). Compile only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObroVik.XL
{
    /// <summary>The task pane instances an item created, one per Excel window.</summary>
    internal class OBDELIXExcelCachedTaskPanesCollection : IEnumerable<OBDELIXExcelTaskPane>, IDisposable
    {
        public List<OBDELIXExcelTaskPane> Instances { get; } = new List<OBDELIXExcelTaskPane>();

        public int Count => Instances.Count;

        public OBDELIXExcelTaskPane this[int index] => Instances[index];

        public void Add(OBDELIXExcelTaskPane pane) => Instances.Add(pane);

        public void RemoveAt(int index) => Instances.RemoveAt(index);

        public IEnumerator<OBDELIXExcelTaskPane> GetEnumerator() => Instances.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() => Instances.Clear();
    }

    /// <summary>The task pane instances of an item, read-only.</summary>
    public class OBDELIXExcelTaskPaneInstancesCollection : IEnumerable, IDisposable
    {
        private readonly IList<OBDELIXExcelTaskPane> instances;

        internal OBDELIXExcelTaskPaneInstancesCollection(IList<OBDELIXExcelTaskPane> instances) { this.instances = instances; }

        public int Count => instances.Count;

        public OBDELIXExcelTaskPane this[int index] => instances[index];

        public IEnumerator GetEnumerator() => instances.GetEnumerator();

        public void Dispose() { }
    }
}
