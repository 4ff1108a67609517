namespace Dalronia.Xml.Css
{
  [System.Flags]
  internal enum PrintFlags
  {
    /// <summary>
    /// One bit per CSS media type. All (0x3FF) is the OR of all ten bits and must grow if a type is
    /// added.
    /// </summary>
    Aural = 0x1, Braille = 0x2, Embossed = 0x4, Handheld = 0x8, Print = 0x10,
    Projection = 0x20, Screen = 0x40, Speech = 0x80, Tty = 0x100, Tv = 0x200,
    All = 0x3FF,
    /// <summary>
    /// The medium a cascade applies when its caller names none: print, what the formatter makes.
    /// </summary>
    Default = Print
  }
}
