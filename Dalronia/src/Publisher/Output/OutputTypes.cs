/*
 * Declares the output-side contracts: a writer that receives streams and page view options and
 * then finishes or saves, a context that begins, ends and discards elements by an int index and
 * holds the destination, resources, log and parent document, and the enums of output item kinds
 * and graphics kinds.
 */
namespace Dalronia.Publisher.Output
{
    /// <summary>
    /// WriteStream and Save take the same arguments: a stream, a log and a double weight.
    /// </summary>
    internal interface IOutputWriter
    {
        void WriteStream(System.IO.Stream stream, Log log, double weight);

        void SetOptions(PageView view);

        void Finish();

        void Save(System.IO.Stream stream, Log log, double weight);

        bool IsComplete { get; }
    }

    internal interface IOutputContext
    {
        /// <summary>
        /// BeginElement returns an int. EndElement and Discard take an int named pageIndex, and
        /// EndElement takes the same kind of target as BeginElement.
        /// </summary>
        int BeginElement(BoundingRect bounds, Dalronia.Publisher.Input.IInputTarget target);

        void EndElement(int pageIndex, Dalronia.Publisher.Input.IInputTarget target);

        void Discard(int pageIndex);

        bool IsActive { get; }

        GraphicsContext Dest { get; }

        OutputContext Resources { get; }

        Log Log { get; }

        /// <summary>
        /// Parent has a setter, so the input document of a context can be set after creation.
        /// </summary>
        Dalronia.Publisher.Input.InputDocument Parent { get; set; }
    }

    internal enum OutputItemKind : int
    {
        /// <summary>
        /// Page is zero, so an unset item kind reads as Page.
        /// </summary>
        Page = 0,
        StateCache = 1,
        Item2 = 2,
        Item3 = 3,
        Item4 = 4,
        Path = 5,
        Text = 6,
        Form = 7,
        Mask = 8,
        Item9 = 9,
        Item10 = 10,
        Item11 = 11,
        PathData = 12,
        Item13 = 13,
        Transform = 14,
        ZIndex = 15,
        Item16 = 16,
        Item17 = 17,
        Item18 = 18,
        Item19 = 19,
        Item20 = 20,
        Item21 = 21,
        Item22 = 22,
        Item23 = 23,
        Item24 = 24,
        Item25 = 25,
        Item26 = 26,
        Item27 = 27,
        // Attribute and element kinds that SvgPageWriter writes and the page writers name.
        Stroke = 28,
        StrokeOpacity = 29,
        StrokeStartLineCap = 30,
        StrokeEndLineCap = 31,
        StrokeLineJoin = 32,
        StrokeMiterLimit = 33,
        StrokeThickness = 34,
        StrokeDashCap = 35,
        StrokeDashArray = 36,
        StrokeDashOffset = 37,
        FillRule = 38,
        FormName = 39,
        FormLabel = 40,
        FormOptions = 41,
        Group = 42,
        TransformedGroup = 43,
        Clip = 44,
        FormDefinition = 45,
        FormDefinitions = 46,
        Layer = 47,
        Layers = 48,
        Ocg = 49,
    }
}

namespace Dalronia.Publisher.Output.Graphics
{
    /// <summary>
    /// Extends IDisposable, so each graphics item should be disposed, for example through a using
    /// block, when it is no longer needed.
    /// </summary>
    internal interface IGraphicsItem : System.IDisposable
    {
        GraphicsKind Kind { get; }
    }

    internal enum GraphicsKind : int
    {
        Group = 0,
        Text = 1,
        Path = 2,
        Bitmap = 3,
        Swf = 4,
        Form = 5,
    }
}
