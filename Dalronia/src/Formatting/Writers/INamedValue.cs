/*
 * Contract for a value that exposes a name and an enabled flag.
 */
namespace Dalronia.Formatting.Writers
{
    internal interface INamedValue
    {
        string Name2 { get; }

        bool IsEnabled { get; }
    }
}
