// Stands in for Devart.Common.DumpMode of Devart dotConnect (not served): whether a dump holds
// schema, data or both; the stand-in always writes both.
namespace Devart.Common
{
    public enum DumpMode
    {
        All
    }
}
