using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LorroTia.EvriVia.WpfControls.ViewModel
{
    /// <summary>
    /// Adds change notices for every property tagged with a named group.
    /// </summary>
    public class ViewModelBasePropertyChangedGroup : ViewModelBase
    {
        /// <summary>
        /// Built lazily on first use and never rebuilt afterwards.
        /// </summary>
        private Dictionary<string, List<string>> groupNameToProperties;

        protected void RaisePropertyChangedForGroup(string groupName)
        {
            if (this.groupNameToProperties == null)
            {
                // Ordinal comparer, so group names match case-sensitively.
                this.groupNameToProperties = new Dictionary<string, List<string>>(StringComparer.Ordinal);
                var properties = this.GetType().GetProperties();

                foreach (var propertyInfo in properties)
                {
                    // Inherited attributes count too, and a property tagged with several groups is
                    // listed under each one.
                    foreach (var attribute in propertyInfo.GetCustomAttributes(typeof(PropertyChangedGroupAttribute), true).Cast<PropertyChangedGroupAttribute>())
                    {
                        List<string> properties2;
                        if (!this.groupNameToProperties.TryGetValue(attribute.Groupname, out properties2))
                        {
                            properties2 = new List<string>();
                            this.groupNameToProperties.Add(attribute.Groupname, properties2);
                        }

                        properties2.Add(propertyInfo.Name);
                    }
                }
            }

            List<string> properties3;
            // An unknown group name raises nothing.
            if (this.groupNameToProperties.TryGetValue(groupName, out properties3))
            {
                // Raises one notice per property, in the order the properties were found by
                // reflection.
                properties3.ForEach(this.OnPropertyChanged);
            }
        }
    }
}
