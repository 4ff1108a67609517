// Stand-in for NetOffice.OfficeApi: the custom document properties of a workbook, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetOffice.OfficeApi.Enums;

namespace NetOffice.OfficeApi
{
    public class DocumentProperty : COMObject
    {
        internal DocumentProperties Owner { get; set; }
        public string Name { get; set; }
        public object Value { get; set; }
        public MsoDocProperties Type { get; set; }

        public void Delete() => Owner?.Remove(this);
    }

    public class DocumentProperties : COMObject, IEnumerable<DocumentProperty>
    {
        private readonly List<DocumentProperty> items = new List<DocumentProperty>();

        public int Count => items.Count;

        /// <summary>By name (an unknown name throws, as in Office) or by index from 1.</summary>
        public DocumentProperty this[object index]
            => index is string name
                ? items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("Unknown property: " + name)
                : items[Convert.ToInt32(index) - 1];

        /// <summary>
        /// linkToContent and linkSource are ignored in this stub, while in Office a linked property
        /// takes its value from linkSource.
        /// </summary>
        public DocumentProperty Add(string name, bool linkToContent, object type = null, object value = null, object linkSource = null)
        {
            var property = new DocumentProperty { Owner = this, Name = name, Value = value, Type = type is MsoDocProperties t ? t : MsoDocProperties.msoPropertyTypeString };
            items.Add(property);
            return property;
        }

        internal void Remove(DocumentProperty property) => items.Remove(property);

        public IEnumerator<DocumentProperty> GetEnumerator() => items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace NetOffice.OfficeApi.Enums
{
    public enum MsoDocProperties { msoPropertyTypeNumber = 1, msoPropertyTypeBoolean = 2, msoPropertyTypeDate = 3, msoPropertyTypeString = 4, msoPropertyTypeFloat = 5 }
}
