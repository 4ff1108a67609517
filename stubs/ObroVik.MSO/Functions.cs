// Stand-in for ObroVik.MSO: the descriptors of the XLL module's worksheet functions (category, function,
// parameter), as the add-in's designer code sets them.
using System.Collections.Generic;
using System.ComponentModel;

namespace ObroVik.MSO
{
    public class OBDELIXExcelFunctionCategory : Component
    {
        public OBDELIXExcelFunctionCategory() { }
        public OBDELIXExcelFunctionCategory(IContainer container) { container?.Add(this); }

        public string CategoryName { get; set; }
        public List<OBDELIXExcelFunctionDescriptor> FunctionDescriptors { get; } = new List<OBDELIXExcelFunctionDescriptor>();
    }

    public class OBDELIXExcelFunctionDescriptor : Component
    {
        public OBDELIXExcelFunctionDescriptor() { }
        public OBDELIXExcelFunctionDescriptor(IContainer container) { container?.Add(this); }

        /// <summary>Name of the static method of the module's container class.</summary>
        public string FunctionName { get; set; }
        /// <summary>Name shown in Excel.</summary>
        public string UnicodeName { get; set; }
        public string Description { get; set; }
        public string HelpTopicId { get; set; }
        public bool IsHidden { get; set; }
        public bool IsVolatile { get; set; }
        public List<OBDELIXExcelParameterDescriptor> ParameterDescriptors { get; } = new List<OBDELIXExcelParameterDescriptor>();
    }

    public class OBDELIXExcelParameterDescriptor : Component
    {
        public OBDELIXExcelParameterDescriptor() { }
        public OBDELIXExcelParameterDescriptor(IContainer container) { container?.Add(this); }

        public string ParameterName { get; set; }
        public string UnicodeName { get; set; }
        public string Description { get; set; }
        public bool AcceptAsArray { get; set; }
    }
}
