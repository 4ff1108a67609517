/*
 * Gives names to integer constants, and several names share one value, such as four names for
 * zero.
 */
namespace Dalronia.Drawing.WMF.Options
{
    /// <summary>
    /// Windows Meta File constants
    /// </summary>
    internal enum WmfFlags : int
    {
        Filled = 0,
        /// <summary>
        /// Because four names share zero, Enum.ToString on zero may return any one of them.
        /// </summary>
        Default = 0,
        Solid = 0,
        Opaque = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Hollow = 5,
        Option6 = 6,
        Option7 = 7,
        Option8 = 8,
        Flag256 = 256,
        Flag512 = 512,
        Flag4096 = 4096,
        Flag8192 = 8192,
    }
}
