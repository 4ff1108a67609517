using System;

namespace LorroTia.EvriVia.WpfControls.ViewModel
{
    /// <summary>
    /// Tags a property with a group name, so that
    /// ViewModelBasePropertyChangedGroup.RaisePropertyChangedForGroup raises its change notice
    /// together with the other properties of that group. A property may carry several groups.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public sealed class PropertyChangedGroupAttribute : Attribute
    {
        public PropertyChangedGroupAttribute(string groupname)
        {
            Groupname = groupname;
        }

        public string Groupname { get; }
    }
}
