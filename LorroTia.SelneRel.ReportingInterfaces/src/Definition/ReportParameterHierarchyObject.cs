using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.ReportingInterfaces.Definition
{
    /// <summary>
    /// A node of a hierarchical report parameter (for example variants and their domiciles); Tag
    /// holds the value a selected node stands for.
    /// </summary>
    [Serializable]
    public class ReportParameterHierarchyObject
    {
        public ReportParameterHierarchyObject()
        {
        }

        public ReportParameterHierarchyObject(string name, bool isSelectable, object tag)
        {
            Name = name;
            IsSelectable = isSelectable;
            Tag = tag;
        }

        public string Name { get; set; }

        public object Tag { get; set; }

        public bool IsSelectable { get; set; }

        public List<ReportParameterHierarchyObject> Children { get; set; } = new List<ReportParameterHierarchyObject>();

        public List<KeyValuePair<string, object>> DependantValues { get; set; } = new List<KeyValuePair<string, object>>();
    }
}
