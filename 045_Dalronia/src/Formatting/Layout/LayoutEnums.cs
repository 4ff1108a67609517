namespace Dalronia.Formatting.Layout
{
    /// <summary>
    /// The numbers are fixed positions; keep each value when adding kinds, since code may compare
    /// or store them.
    /// </summary>
    internal enum ElementKind : int
    {
        Text = 0,
        Image = 1,
        Root2 = 2,
        Frame = 3,
        Body = 4,
        Group = 5,
        Shapes2 = 6,
        Row = 7,
        Section = 8,
        Page = 9,
        Marker = 10,
        Field2 = 11,
        FieldEnd = 12,
        Break = 13,
    }

    internal enum BorderSide : int
    {
        Start = 0,
        End = 1,
        Both = 2,
    }

    internal enum PropertyId : int
    {
        Property0 = 0,
        Property1 = 1,
        Property2 = 2,
        Property3 = 3,
        Property4 = 4,
        Property5 = 5,
        Property6 = 6,
        Property7 = 7,
        Property8 = 8,
        Property9 = 9,
        Property10 = 10,
        Property11 = 11,
        Property12 = 12,
        Property13 = 13,
        Property14 = 14,
        Property15 = 15,
        Property16 = 16,
        Property17 = 17,
        Property18 = 18,
        Property19 = 19,
        Property20 = 20,
        Property21 = 21,
        Property22 = 22,
        Property23 = 23,
        Property24 = 24,
        Property25 = 25,
        Property26 = 26,
        Property27 = 27,
        Property28 = 28,
        Property29 = 29,
        Property30 = 30,
        Property31 = 31,
        Property32 = 32,
        Property33 = 33,
        Property34 = 34,
        Property35 = 35,
        Property36 = 36,
        Property37 = 37,
        Property38 = 38,
        Property39 = 39,
        Property40 = 40,
        Property41 = 41,
        Property42 = 42,
        Property43 = 43,
        /// <summary>
        /// Clear sits at 44, directly after the last numbered property, so a new property placed
        /// before it would shift nothing only if it takes a new value.
        /// </summary>
        Clear = 44,
    }
}
