/*
 * Queries a fixed list of WMI classes through System.Management and reports the hardware and
 * operating-system values they return. GetSystemInfo renders every returned property of every
 * returned object as text, while GetDetailSystemInfo copies selected properties into a
 * DetailSystemInfo. Both walk the same Categories list and build each query with
 * BuildManagementObjectSearcherQuery. The text path degrades one category at a time, but the typed
 * path returns null as soon as any category fails.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;
using LorroTia.EvriVia.Logging.PerformanceLogging;

namespace LorroTia.EvriVia.Statistics.Client.Service
{
    public class SystemInfoReader
    {
        /// <summary>
        /// Pairs a WMI class name with the properties to select; a null array becomes an empty
        /// list, which makes the query select every property.
        /// </summary>
        private class CategoryToRead
        {
            public CategoryToRead(string category, string[] propertiesToRead)
            {
                Category = category;
                if (propertiesToRead == null)
                {
                    propertiesToRead = new string[0];
                }

                PerpertiesToRead = new List<string>(propertiesToRead);
            }

            public string Category { get; private set; }

            public List<string> PerpertiesToRead { get; private set; }
        }

        /// <summary>
        /// The order here is the order of sections in the text report; Win32_ComputerSystemProduct
        /// has no case in MapCategoryToSystemInfo, so its values appear only in the text report.
        /// </summary>
        private static readonly List<CategoryToRead> Categories = new List<CategoryToRead>
                                                                  {
                                                                      new CategoryToRead("Win32_ComputerSystem", new[] { "Caption", "DNSHostName", "Domain", "Manufacturer", "Model", "Name", "NumberOfLogicalProcessors", "NumberOfProcessors", "Status", "SystemType", "TotalPhysicalMemory", "UserName" }),
                                                                      new CategoryToRead("Win32_OperatingSystem", new[] { "Caption", "FreePhysicalMemory", "FreeSpaceInPagingFiles", "FreeVirtualMemory", "OSArchitecture", "OSLanguage", "TotalVirtualMemorySize", "TotalVisibleMemorySize", "Version", "WindowsDirectory" }),
                                                                      new CategoryToRead("Win32_Processor", new[] { "Name", "NumberOfCores", "NumberOfLogicalProcessors", "SystemName" }),
                                                                      new CategoryToRead("Win32_DisplayConfiguration", new[] { "Caption", "DeviceName" }),
                                                                      new CategoryToRead("Win32_ComputerSystemProduct", new[] { "Caption", "Vendor", "Version" }),
                                                                      new CategoryToRead("Win32_DiskDrive", new[] { "Caption" })
                                                                  };

        /// <summary>
        /// WQL query format: the property list first, then the class name.
        /// </summary>
        private const string QUERY = "select {0} from {1}";

        private const string SELECT_ALL = "*";

        /// <summary>
        /// One report line per property, for example "NumberOfCores: 4".
        /// </summary>
        private const string HW_INFO_STRING = "{0}: {1}";

        public static string GetSystemInfo()
        {
            try
            {
                StringBuilder hardwareInfo = new StringBuilder();

                foreach (CategoryToRead category in Categories)
                {
                    // ReadHardwareCategory catches its own failures, so a broken category adds an
                    // error line instead of ending the report.
                    string hwInfo = ReadHardwareCategory(category);
                    hardwareInfo.AppendLine(hwInfo);
                    hardwareInfo.AppendLine();
                }

                return hardwareInfo.ToString();
            }
            catch
            {
                // Any exception escaping the loop yields an empty string instead of a partial
                // report.
                return string.Empty;
            }
        }

        public static DetailSystemInfo GetDetailSystemInfo()
        {
            DetailSystemInfo detailSystemInfo = new DetailSystemInfo();
            // Created before the loop because disk captions are appended to it, one per drive
            // object returned.
            detailSystemInfo.DiskCaptions = new System.Collections.ObjectModel.Collection<string>();
            foreach (CategoryToRead category in Categories)
            {
                try
                {
                    using (ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(BuildManagementObjectSearcherQuery(category)))
                    {
                        foreach (ManagementObject managementObject in objectSearcher.Get())
                        {
                            foreach (PropertyData property in managementObject.Properties)
                            {
                                // The mapper keeps only the properties it knows; when a class
                                // returns several objects, such as two processors, the scalar
                                // fields end up with the last object's values.
                                MapCategoryToSystemInfo(category, property, detailSystemInfo);
                            }
                        }
                    }
                }
                catch
                {
                    // One failing category, including a failed numeric conversion in the mapper,
                    // discards everything gathered so far and returns null.
                    return null;
                }
            }
            return detailSystemInfo;
        }

        /// <summary>
        /// Switches on the class name, then matches property names; null values are skipped, so
        /// those fields keep their defaults.
        /// </summary>
        private static void MapCategoryToSystemInfo(CategoryToRead category, PropertyData property, DetailSystemInfo detailSystemInfo)
        {
            switch (category.Category)
            {
                case "Win32_ComputerSystem":
                    {
                        if ((property.Name == "TotalPhysicalMemory") && (property.Value != null))
                        {
                            // Convert.ToInt64 takes the boxed WMI value as returned; a value it
                            // cannot convert throws, and GetDetailSystemInfo then returns null.
                            detailSystemInfo.TotalPhysicalMemory = Convert.ToInt64(property.Value);
                        }

                        break;
                    }

                case "Win32_OperatingSystem":
                    {
                        if ((property.Name == "Caption") && (property.Value != null))
                        {
                            detailSystemInfo.OsCaption = property.Value.ToString();
                        }

                        if ((property.Name == "FreePhysicalMemory") && (property.Value != null))
                        {
                            detailSystemInfo.FreePhysicalMemory = Convert.ToInt64(property.Value);
                        }

                        if ((property.Name == "OSArchitecture") && (property.Value != null))
                        {
                            detailSystemInfo.OsArchitecture = property.Value.ToString();
                        }

                        if ((property.Name == "OSLanguage") && (property.Value != null))
                        {
                            detailSystemInfo.OsLanguage = property.Value.ToString();
                        }

                        if ((property.Name == "Version") && (property.Value != null))
                        {
                            detailSystemInfo.OsVersion = property.Value.ToString();
                        }

                        break;
                    }

                case "Win32_Processor":
                    {
                        if ((property.Name == "Name") && (property.Value != null))
                        {
                            detailSystemInfo.ProcessorName = property.Value.ToString();
                        }

                        if ((property.Name == "NumberOfCores") && (property.Value != null))
                        {
                            detailSystemInfo.NumberOfCores = Convert.ToInt32(property.Value);
                        }

                        if ((property.Name == "NumberOfLogicalProcessors") && (property.Value != null))
                        {
                            detailSystemInfo.NumberOfLogicalProcessor = Convert.ToInt32(property.Value);
                        }
                        
                        break;
                    }

                case "Win32_DisplayConfiguration":
                    {
                        if ((property.Name == "Caption") && (property.Value != null))
                        {
                            detailSystemInfo.DisplayCaption = property.Value.ToString();
                        }

                        break;
                    }

                case "Win32_DiskDrive":
                    {
                        if ((property.Name == "Caption") && (property.Value != null))
                        {
                            detailSystemInfo.DiskCaptions.Add(property.Value.ToString());
                        }
                        break;
                    }
            }
        }

        private static string ReadHardwareCategory(CategoryToRead category)
        {
            string hwInfo;
            try
            {
                string query = BuildManagementObjectSearcherQuery(category);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine(category.Category);
                using (ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(query))
                {
                    foreach (ManagementObject managementObject in objectSearcher.Get())
                    {
                        foreach (PropertyData property in managementObject.Properties)
                        {
                            // Null names or values become empty text in the report line.
                            string name = property.Name ?? string.Empty;
                            object value = property.Value ?? string.Empty;

                            // Invariant culture keeps number formatting the same whatever the
                            // machine's locale.
                            sb.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, HW_INFO_STRING, 
                                name, value));

                        }
                    }
                }

                hwInfo = sb.ToString();
            }
            catch
            {
                // This single line replaces everything already built for the category, including
                // its header.
                hwInfo = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot read category '{0}'", category.Category);
            }

            return hwInfo;
        }

        /// <summary>
        /// Example: Win32_Processor gives "select Name, NumberOfCores, NumberOfLogicalProcessors,
        /// SystemName from Win32_Processor", and a category with no properties gives "select *
        /// from" followed by the class name.
        /// </summary>
        private static string BuildManagementObjectSearcherQuery(CategoryToRead category)
        {
            string selectClause = SELECT_ALL;
            if (category.PerpertiesToRead.Count > 0)
            {
                StringBuilder selectBuilder = new StringBuilder();
                foreach (string property in category.PerpertiesToRead)
                {
                    // The separator goes before every property except the first.
                    if (selectBuilder.Length > 0)
                    {
                        selectBuilder.Append(", ");
                    }
                    selectBuilder.Append(property);
                }
                selectClause = selectBuilder.ToString();
            }

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, QUERY, selectClause, category.Category);
        }
    }
}
