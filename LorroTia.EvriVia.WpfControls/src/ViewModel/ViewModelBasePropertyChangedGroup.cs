/*
 * Raises PropertyChanged for every property tagged with a given group name. The first call builds
 * a map from group names to property names by reflection, and later calls reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LorroTia.EvriVia.WpfControls.ViewModel
{
    public class ViewModelBasePropertyChangedGroup : ViewModelBase
    {
        /// <summary>
        /// Null until the first RaisePropertyChangedForGroup call builds it; after that it is never
        /// rebuilt.
        /// </summary>
        private Dictionary<string, List<string>> groupNameToProperties;

        protected void RaisePropertyChangedForGroup(string groupName)
        {
            if (this.groupNameToProperties == null)
            {
                // Ordinal comparison makes group names case-sensitive, so "Totals" and "totals"
                // are separate groups.
                this.groupNameToProperties = new Dictionary<string, List<string>>(StringComparer.Ordinal);
                var properties = this.GetType().GetProperties();

                foreach (var propertyInfo in properties)
                {
                    // Inherited attributes count too; a property with two attributes naming the
                    // same group is listed twice and so raised twice.
                    foreach (var attribute in propertyInfo.GetCustomAttributes(typeof(PropertyChangedGroupAttribute), true).Cast<PropertyChangedGroupAttribute>())
                    {
                        List<string> groupProperties;
                        if (!this.groupNameToProperties.TryGetValue(attribute.Groupname, out groupProperties))
                        {
                            groupProperties = new List<string>();
                            this.groupNameToProperties.Add(attribute.Groupname, groupProperties);
                        }

                        groupProperties.Add(propertyInfo.Name);
                    }
                }
            }

            List<string> propertyNames;
            // An unknown group name raises nothing; each listed name goes through the virtual
            // OnPropertyChanged in order.
            if (this.groupNameToProperties.TryGetValue(groupName, out propertyNames))
            {
                propertyNames.ForEach(this.OnPropertyChanged);
            }
        }
    }
}
