// Stand-in for NetOffice.VBIDEApi: a workbook's VBA project and its code modules, held in memory.
using System.Collections.Generic;

namespace NetOffice.VBIDEApi
{
    public class VBProject : COMObject
    {
        /// <summary>
        /// This property can be set in this stub, while in the VBA extensibility library it is
        /// read-only.
        /// </summary>
        public Enums.vbext_ProjectProtection Protection { get; set; }
        public VBComponents VBComponents { get; } = new VBComponents();
    }

    public class VBComponents : COMObject, IEnumerable<VBComponent>
    {
        private readonly List<VBComponent> items = new List<VBComponent>();

        public IEnumerator<VBComponent> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class VBComponent : COMObject
    {
        public CodeModule CodeModule { get; } = new CodeModule();
    }

    /// <summary>Code lines, numbered from 1.</summary>
    public class CodeModule : COMObject
    {
        public List<string> Text { get; } = new List<string>();

        public int CountOfLines => Text.Count;

        public string Lines(int startLine, int count) => string.Join("\r\n", Text.GetRange(startLine - 1, count));

        public void DeleteLines(int startLine, int count = 1) => Text.RemoveRange(startLine - 1, count);
    }
}

namespace NetOffice.VBIDEApi.Enums
{
    public enum vbext_ProjectProtection { vbext_pp_none = 0, vbext_pp_locked = 1 }
}
